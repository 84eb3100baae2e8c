/*
 * Error and warning texts for the log; kDataSource.LoadJson uses ERR_DATA_DOWNLOAD_ERROR.
 */
using System;

[Serializable]
public class kLogMessages
{
	public const string ERR_DATA_MISSINGKEY_DBINIT = "Data error: dbinit has no id.";
	public const string ERR_DATA_MISSINGKEY_SERVICE = "Data error: no related address in dbinit or service settings.";
	/// <summary>
	/// Ends with a space: callers append the file path and the error in parentheses.
	/// </summary>
	public const string ERR_DATA_DOWNLOAD_ERROR = "Data error: could not load ";
	public const string ERR_RELATED_DOWNLOAD_ERROR = "Related error: the related list could not be downloaded.";
	public const string ERR_RELATED_FORMAT_ERROR = "Related error: an entry of the related list is malformed.";
	public const string WRN_TEXTGAME_NO_GAME_ITEMS = "Text game: there is no label to play with.";
}
