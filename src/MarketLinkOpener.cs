/*
 * Opens a store details page for a package id, taken either from the first element of an argument
 * array or from a string, and logs before each attempt.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class MarketLinkOpener : MonoBehaviour
{
	public void Start()
	{
		// empty
	}

	public void Update()
	{
		// empty
	}

	public virtual void OpenPlay(object[] @params)
	{
		Debug.Log("OpenPlay");
		// Only the first element of params is used.
		Application.OpenURL(RuntimeServices.op_Addition("market://details?id=", @params[0]));
	}

	public virtual void OpenPlayFromString(string id)
	{
		Debug.Log("OpenPlay");
		Application.OpenURL(RuntimeServices.op_Addition("market://details?id=", id));
	}
}
