/*
 * Turns the scene into a quit screen. DoQuitScreen deactivates every active root object, turns
 * this object, its camera and its direct children on, schedules the other roots for destruction
 * and starts a countdown. When timeout runs out, Update calls DoQuitScreenAction with "timeOut".
 * That method and every other action end in Application.Quit; the named actions first open a store
 * or web link.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class QuitScreenCleaner : MonoBehaviour
{
	private bool countdown;

	public string androidRateappPath;
		

	public string androidMoreappsPath;
	

	public string iosRateappPath;
	

	public string iosMoreappsPath;
	

	public string visitusPath;
	

	/// <summary>
	/// Seconds counted down after DoQuitScreen. It is decremented in place, so a second quit screen
	/// starts from whatever time is left.
	/// </summary>
	public float timeout;

	public QuitScreenCleaner()
	{
		androidRateappPath = string.Empty;
		androidMoreappsPath = "market://details?id=com.quanovex.elnono3dviewer";
		iosRateappPath = string.Empty;
		iosMoreappsPath = string.Empty;
		visitusPath = string.Empty;
		timeout = 5f;
	}

	public virtual void DoQuitScreen()
	{
		// FindObjectsOfType returns only active objects, so roots that are already inactive are
		// neither collected nor destroyed.
		Transform[] transforms = (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform));
		GameObject[] roots = new GameObject[0];
		int i = 0;
		while (i < transforms.Length)
		{
			if (!transforms[i].parent)
			{
				roots = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), roots, new GameObject[1] { transforms[i].gameObject });
				// When this object is itself a root it is switched off here too, and it is turned
				// back on after the loop.
				transforms[i].gameObject.SetActive(false);
			}
			i++;
		}
		gameObject.SetActive(true);
		camera.enabled = true;
		// Only direct children are activated; deeper descendants keep their own active flags.
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(transform);
		Transform child;
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is Transform))
			{
				current = RuntimeServices.Coerce(current, typeof(Transform));
			}
			child = (Transform)current;
			child.gameObject.SetActive(true);
			UnityRuntimeServices.Update(enumerator, child);
		}
		int j = 0;
		while (j < roots.Length)
		{
			// Every collected root except this object is destroyed after a 0.1 second delay.
			if (roots[j].gameObject != gameObject)
			{
				UnityEngine.Object.Destroy(roots[j], 0.1f);
			}
			j++;
		}
		countdown = true;
	}

	public void Update()
	{
		if (countdown)
		{
			timeout -= Time.deltaTime;
			if (timeout <= 0f)
			{
				countdown = false;
				DoQuitScreenAction("timeOut");
			}
		}
	}




	public virtual void DoQuitScreenAction(string action)
	{
		if (action == "rate_app")
		{
			Debug.Log("rate_app");
			// Splits the persistent data path on '/' and opens androidRateappPath followed by
			// every segment starting with "com.". A segment "com.a.b" opens androidRateappPath +
			// "com.a.b".
			string[] segments = Application.persistentDataPath.Split("/"[0]);
			int i = 0;
			while (i < segments.Length)
			{
				if (segments[i].StartsWith("com."))
				{
					Application.OpenURL(RuntimeServices.op_Addition(androidRateappPath, segments[i]));
				}
				i++;
			}
		}
		else
		{
			if (action == "see_more")
			{
				Application.OpenURL("market://details?id=com.quanovex.elnono3dviewer");
			}
			else
			{
				if (action == "visit_us")
				{
					Application.OpenURL(visitusPath);
				}
			}
		}
		// Every action, including an unrecognised one, ends by quitting.
		Debug.Log("I guess i die");
		Application.Quit();
	}

	
}
