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

	/// <summary>
	/// Deactivates every root object and keeps only this one and its children active; the others
	/// are destroyed 0.1 s later.
	/// </summary>
	public virtual void DoQuitScreen()
	{
		Transform[] array = (Transform[])(object)UnityEngine.Object.FindObjectsOfType(typeof(Transform));
		GameObject[] array2 = new GameObject[0];
		Transform[] array3 = array;
		int num = 0;
		int length = array3.Length;
		while (num < length)
		{
			if (!array3[num].parent)
			{
				array2 = (GameObject[])(object)RuntimeServices.AddArrays(typeof(GameObject), (Array)array2, (Array)new GameObject[1] { array3[num].gameObject });
				array3[num].gameObject.SetActive(false);
			}
			num++;
		}
		// Reactivated explicitly, because this object may be a root that the loop just switched
		// off.
		gameObject.SetActive(true);
		camera.enabled = true;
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
		int num2 = 0;
		GameObject[] array4 = array2;
		int length2 = array4.Length;
		while (num2 < length2)
		{
			if (array4[num2].gameObject != gameObject)
			{
				UnityEngine.Object.Destroy(array4[num2], 0.1f);
			}
			num2++;
		}
		countdown = true;
	}

	/// <summary>
	/// After the quit screen appears, timeout counts down and then quits with the "timeOut" action.
	/// </summary>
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




	/// <summary>
	/// Every action quits the app, whether or not it matched; an unknown action such as "timeOut"
	/// just quits.
	/// </summary>
	public virtual void DoQuitScreenAction(string action)
	{
		string uri = action;
		string[] array;
		
		
		if (uri == "rate_app")
		{
			Debug.Log("rate_app");
			// Opens the rate link once for each path segment that starts with "com.".
			array = Application.persistentDataPath.Split("/"[0]);
			int num = 0;
			string[] array2 = array;
			int length = array2.Length;
			while (num < length)
			{
				if (array2[num].StartsWith("com."))
				{
					Application.OpenURL(RuntimeServices.op_Addition(androidRateappPath, array2[num]));
				}
				num++;
			}
		}
		else
		{
			if (uri == "see_more")
			{
				Application.OpenURL("market://details?id=com.quanovex.elnono3dviewer");
			}
			else
			{
				if (uri == "visit_us")
				{
					Application.OpenURL(visitusPath);
				}
			}
		}
		Debug.Log("I guess i die");
		Application.Quit();
	}

	
}
