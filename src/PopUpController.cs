/*
 * Runs a rotating sequence of three prompts (rating, an app and a media library), timed in
 * FixedUpdate, with answers and the rotation position stored in PlayerPrefs. DoPopUp asks the
 * PopupInterface component to show the prompt for the current index, marks an answer as pending
 * and advances the index. An outside caller passes the user's choice to SetAnswer, and the next
 * FixedUpdate hands it to ProcessAnswer, which stores it and may open a store or web page. Prompt
 * texts come from the language service, and a missing text halts all further handling by clearing
 * languageSet.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PopUpController : MonoBehaviour
{
	private bool waitForAnswer;

	/// <summary>
	/// An empty string means no answer has arrived yet.
	/// </summary>
	private string answer;

	private PopupInterface popInterface;

	/// <summary>
	/// Once set, no further prompt is shown until DeleteplayerPrefs clears it.
	/// </summary>
	private bool thereWasPop;

	private string popUpType;

	public int secondsTreshold;

	public int laterTreshold;

	/// <summary>
	/// Cycles through 0, 1 and 2 and is persisted under "index", so the rotation continues across
	/// sessions.
	/// </summary>
	private int index;

	private bool languageSet;
	
	public string playId;

	public PopUpController()
	{
		answer = string.Empty;
		popUpType = string.Empty;
		// Starts true; only GetLanguageTextFromService sets it false.
		languageSet = true;
	}

	public virtual void SetAnswer(string _answer)
	{
		answer = _answer;
	}

	public void Start()
	{
		popInterface = GetComponent<PopupInterface>();
		if (PlayerPrefs.HasKey("index"))
		{
			index = PlayerPrefs.GetInt("index");
		}
	}

	public void FixedUpdate()
	{
		if (languageSet)
		{
			// Each answer is consumed once: it and the prompt type are cleared right after
			// processing.
			if (waitForAnswer && answer != string.Empty)
			{
				ProcessAnswer(answer);
				waitForAnswer = false;
				answer = string.Empty;
				popUpType = string.Empty;
			}
			// Fires when Time.time, other than zero, is an exact multiple of secondsTreshold, no
			// prompt has been shown yet and none is pending.
			if (Time.time != 0f && Time.time % (float)secondsTreshold == 0f && !thereWasPop && !waitForAnswer)
			{
				DoPopUp();
			}
		}
	}

	public virtual void DoPopUp()
	{
		thereWasPop = true;
		if (index == 0)
		{
			// The rating prompt appears if no answer is stored, or if the stored answer is "later"
			// and a count below laterTreshold exists. Accept or cancel stop it for good.
			if (!PlayerPrefs.HasKey("RateUs")||(PlayerPrefs.HasKey("RateUs")&& PlayerPrefs.GetString("RateUs") == "later" && PlayerPrefs.HasKey("RateLaterCount") && PlayerPrefs.GetInt("RateLaterCount") < laterTreshold))
			{
				bool maxLater = false;
				if (PlayerPrefs.HasKey("RateLaterCount")&& PlayerPrefs.GetInt("RateLaterCount") > laterTreshold)
				{
					maxLater = true;
				}
				popInterface.RateUsPopup(GetLanguageTextFromService("standalone_android/rate_us_title"), GetLanguageTextFromService("standalone_android/rate_us_desc"), GetLanguageTextFromService("standalone_android/rate_us_accept"), GetLanguageTextFromService("standalone_android/rate_us_later"), GetLanguageTextFromService("standalone_android/rate_us_cancel"), maxLater);
				waitForAnswer = true;
				popUpType = "rate";
			}
		}
		else
		{
			if (index == 1)
			{
				// Once an accept or cancel is stored under this key, the app prompt is never shown
				// again.
				if (!PlayerPrefs.HasKey("ShowGalvoDexApp"))
				{
					popInterface.ShowGalvoDexApp(GetLanguageTextFromService("standalone_android/show_galvodex_app_title"), GetLanguageTextFromService("standalone_android/show_galvodex_app_desc"), GetLanguageTextFromService("standalone_android/show_galvodex_app_accept"), GetLanguageTextFromService("standalone_android/show_galvodex_app_cancel"));
					waitForAnswer = true;
					popUpType = "app";
				}
			} else if (index == 2 && !PlayerPrefs.HasKey("ShowGalvoDexMediaLibrary")) {
				popInterface.ShowGalvoDexMedialibrary(GetLanguageTextFromService("standalone_android/show_galvodex_library_title"), GetLanguageTextFromService("standalone_android/show_galvodex_library_desc"), GetLanguageTextFromService("standalone_android/show_galvodex_library_accept"), GetLanguageTextFromService("standalone_android/show_galvodex_library_cancel"));
				waitForAnswer = true;
				popUpType = "library";
			}
		}
		// The index advances even when the chosen prompt was skipped, so a skipped slot still uses
		// up the trigger.
		index++;
		if (index >= 3) index = 0;
		PlayerPrefs.SetInt("index", index);
	}

	public virtual void ProcessAnswer(object _answer)
	{
		if (popUpType == "rate")
		{
			// Answers are matched as the strings "accept", "neutral" and "cancel"; any other value
			// stores nothing.
			if (RuntimeServices.EqualityOperator(_answer, "accept"))
			{
				 PlayerPrefs.SetString("RateUs", "accept");
				OpenPlay(playId);
			}
			else
			{
				if (RuntimeServices.EqualityOperator(_answer, "neutral"))
				{
					PlayerPrefs.SetString("RateUs", "later");
					// The first "later" stores 1, and each later one adds 1 while the count is at
					// most laterTreshold. With a threshold of 2 the count goes 1, 2, 3 and then
					// stops.
					if (PlayerPrefs.HasKey("RateLaterCount") && PlayerPrefs.GetInt("RateLaterCount") <= laterTreshold)
					{
						PlayerPrefs.SetInt("RateLaterCount", PlayerPrefs.GetInt("RateLaterCount") + 1);
					}
					else
					{
						if (!PlayerPrefs.HasKey("RateLaterCount"))
						{
							PlayerPrefs.SetInt("RateLaterCount", 1);
						}
						else
						{
							Debug.Log("Nincs több Later");
						}
					}
				}
				else
				{
					if (RuntimeServices.EqualityOperator(_answer, "cancel"))
					{
						PlayerPrefs.SetString("RateUs", "cancel");
					}
				}
			}
		}
		else
		{
			if (popUpType == "library")
			{
				if (RuntimeServices.EqualityOperator(_answer, "accept"))
				{
					PlayerPrefs.SetString("ShowGalvoDexMediaLibrary", "accept");
					OpenWeb("http://www.galvodex.example/lexikon.php?cmd=getlist&let=7");
				}
				else
				{
					if (RuntimeServices.EqualityOperator(_answer, "cancel"))
					{
						PlayerPrefs.SetString("ShowGalvoDexMediaLibrary", "cancel");
					}
				}
			} else if (popUpType == "app") {
				if (RuntimeServices.EqualityOperator(_answer, "accept"))
				{
					PlayerPrefs.SetString("ShowGalvoDexApp", "accept");
					OpenPlay("com.quanovex.elnono3dviewer");
				}
				else
				{
					if (RuntimeServices.EqualityOperator(_answer, "cancel"))
					{
						PlayerPrefs.SetString("ShowGalvoDexApp", "cancel");
					}
				}
			}
		}
	}

	/// <summary>
	/// Deletes every PlayerPrefs key, not only this class's keys, and allows a new prompt in this
	/// run; the in-memory index is kept.
	/// </summary>
	public virtual void DeleteplayerPrefs()
	{
		thereWasPop = false;
		PlayerPrefs.DeleteAll();
	}

	public virtual void OpenPlay(string id)
	{
		Application.OpenURL(RuntimeServices.op_Addition("market://details?id=", id));
	}

	public virtual void OpenWeb(string id)
	{
		Application.OpenURL(id);
	}

	/// <summary>
	/// Looks up textId in the language service data. An absent or empty entry is logged, returned
	/// as an empty string and clears languageSet, which stops FixedUpdate from showing prompts or
	/// handling answers.
	/// </summary>
	public virtual string GetLanguageTextFromService(string textId)
	{
		string text = string.Empty;
		if (kJson.JsonContainsKey(kData.language.service, textId))
		{
			text = kJson.JsonToString(kJson.JsonGetData(kData.language.service, textId));
		}
		string result;
		if (text != string.Empty)
		{
			result = text;
		}
		else
		{
			Debug.Log(RuntimeServices.op_Addition("Language set fail:", textId));
			languageSet = false;
			result = text;
		}
		return result;
	}
}
