/*
 * One dialog is open at a time, named by a string that is empty when none is open, with the
 * request's arguments and mode kept until the user answers. OnGUI draws a fixed 400 by 200 box at
 * the centre and chooses the text and buttons by that name; every button closes the dialog.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The scene access dialogs. Each Show*Dialog makes its dialog the open one, with its arguments,
/// and OnGUI draws it. Accepting premium content logs the open and goes on with the open that its
/// SceneOpenMode names; the limit dialog's shop button opens the shop.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/WindowDialogManager")]
public class kWindowDialogManager : kAsset
{
	public string openDialog = string.Empty;
	public object[] dialogParams = new object[0];
	public SceneOpenMode sceneOpenMode = SceneOpenMode.Default;
	public int limitRemaining;
	public string limitResetDate = string.Empty;
	public string shopUrl = string.Empty;

	private void Open(string dialog, object[] _params, SceneOpenMode mode)
	{
		openDialog = dialog;
		// A null list is stored as empty, so ContinueOpen's Length test never sees null.
		dialogParams = _params ?? new object[0];
		sceneOpenMode = mode;
	}

	public virtual void ShowAccessForbiddenDialog()
	{
		Open("AccessForbidden", null, SceneOpenMode.Default);
	}

	public virtual void ShowGalvodexFreeLimitReachedDialog(string _limitResetDate, string _shopUrl)
	{
		Open("FreeLimitReached", null, SceneOpenMode.Default);
		limitResetDate = _limitResetDate;
		shopUrl = _shopUrl;
	}

	public virtual void ShowGalvodexOpenPremiumContentDialog(object[] _params, int _limitRemaining, string _shopUrl, SceneOpenMode _sceneOpenMode)
	{
		Open("OpenPremiumContent", _params, _sceneOpenMode);
		limitRemaining = _limitRemaining;
		shopUrl = _shopUrl;
	}

	public virtual void ShowGalvodexRegisterNewAccountDialog(object[] _params, SceneOpenMode _sceneOpenMode)
	{
		Open("RegisterNewAccount", _params, _sceneOpenMode);
	}

	public virtual void ShowNavigateToMenu3DDialog()
	{
		Open("NavigateToMenu3D", null, SceneOpenMode.Menu3D);
	}

	public virtual void Close()
	{
		openDialog = string.Empty;
	}

	public virtual void AcceptPremiumContent()
	{
		// Copied out first because ContinueOpen can open another dialog, which overwrites
		// dialogParams and sceneOpenMode.
		object[] _params = dialogParams;
		SceneOpenMode mode = sceneOpenMode;
		Close();
		// The logging coroutine runs on this component, so the open below goes on without waiting
		// for it to finish.
		StartCoroutine(k.galvoDexSceneAccessManager.LogOpenEvent());
		ContinueOpen(_params, mode);
	}

	/// <summary>
	/// What each request does once the scene may be opened.
	/// </summary>
	public virtual void ContinueOpen(object[] _params, SceneOpenMode mode)
	{
		// Related with two or more arguments passes the second as text, so [related, "x"] raises
		// DoExecuteRelated(related, "x") and [related] the one-argument form; Menu3D asks for
		// confirmation first, and any mode not named raises the custom event with a one-element
		// array holding null.
		if (mode == SceneOpenMode.Default)
			k.service.SendMessageToRenderPlayer("LoadBundle", _params);
		else if (mode == SceneOpenMode.Related && _params.Length > 1)
			k.events.DoExecuteRelated((RelatedStruct)_params[0], (string)_params[1]);
		else if (mode == SceneOpenMode.Related)
			k.events.DoExecuteRelated((RelatedStruct)_params[0]);
		else if (mode == SceneOpenMode.Menu3D)
			ShowNavigateToMenu3DDialog();
		else
			k.events.DoCustomEvent("OnHasAccessToScene", new object[1]);
	}

	public override void OnGUI()
	{
		if (kUtils.StringEmpty(openDialog))
			return;
		// Integer halves centre the box: on an 800 by 600 screen it spans x 200 to 600 and y 200
		// to 400.
		Rect rect = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 100, 400, 200);
		GUI.Box(rect, openDialog);
		Rect buttonRect = new Rect(rect.x + 20, rect.yMax - 50, 170, 35);
		Rect secondButtonRect = new Rect(rect.x + 210, rect.yMax - 50, 170, 35);
		Rect labelRect = new Rect(rect.x + 20, rect.y + 40, rect.width - 40, 60);
		switch (openDialog)
		{
			case "OpenPremiumContent":
				GUI.Label(labelRect, "Remaining this week: " + limitRemaining);
				if (GUI.Button(buttonRect, "Open"))
					AcceptPremiumContent();
				else if (GUI.Button(secondButtonRect, "Cancel"))
					Close();
				break;
			case "FreeLimitReached":
				GUI.Label(labelRect, "The weekly limit is reached until " + limitResetDate);
				if (GUI.Button(buttonRect, "Shop"))
				{
					Application.OpenURL(shopUrl);
					Close();
				}
				else if (GUI.Button(secondButtonRect, "Close"))
					Close();
				break;
			case "NavigateToMenu3D":
				if (GUI.Button(buttonRect, "OK"))
				{
					Close();
					k.events.DoExecuteMenu3D();
				}
				else if (GUI.Button(secondButtonRect, "Cancel"))
					Close();
				break;
			// AccessForbidden and RegisterNewAccount land here and offer only Close.
			default:
				if (GUI.Button(buttonRect, "Close"))
					Close();
				break;
		}
	}
}
