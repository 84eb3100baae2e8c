using System;

/// <summary>
/// The access service's reply; every field keeps its default when the reply lacks it.
/// </summary>
[Serializable]
public class GalvoDexSceneAccessDataStruct
{
	public bool valid;
	public bool showDialog;
	public string accessReason;
	public int limitRemaining;
	public string limitResetDate;
	public string shopUrl;
	public string username;

	public GalvoDexSceneAccessDataStruct()
	{
		accessReason = string.Empty;
		limitResetDate = string.Empty;
		shopUrl = string.Empty;
		username = string.Empty;
	}
}
