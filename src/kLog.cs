using System;
using UnityEngine;

/// <summary>
/// Takes every Debug message through the engine's log callback, keeps it and raises
/// OnLogChanged with the message, its stack trace and its type.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/Log")]
public class kLog : kAsset
{
	public string log = string.Empty;
	private bool raising;

	public override void Awake()
	{
		Application.logMessageReceived += HandleLog;
	}

	public virtual void OnDestroy()
	{
		Application.logMessageReceived -= HandleLog;
	}

	public virtual void HandleLog(string condition, string stackTrace, LogType type)
	{
		log += condition + "\n";
		// A message logged while the event runs is kept but not raised again.
		if (raising || !k.events)
			return;
		raising = true;
		k.events.DoLogChanged(condition, stackTrace, type);
		raising = false;
	}

	public virtual void Clear()
	{
		log = string.Empty;
	}
}
