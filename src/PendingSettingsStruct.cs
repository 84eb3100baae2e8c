/*
 * Carries one boolean setting addressed by group id and id; the constructor leaves hasBeenSet
 * false.
 */
using UnityEngine;

using LitJson;

[System.Serializable]
public class PendingSettingsStruct
{
	public string groupId;
	public string id;
	public bool state;
	public bool hasBeenSet;

	public PendingSettingsStruct(string _groupId, string _id, bool _state)
	{
		groupId = _groupId;
		id = _id;
		state = _state;
	}
}
