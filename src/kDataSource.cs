/*
 * Loads the three JSON data files in a fixed order into kData's statics. LoadData is a coroutine
 * that runs LoadJson for dbinit, then service, then the language file, setting loadingState before
 * each step so others can poll progress. Each LoadJson downloads through k.downloadManager, parses
 * into the shared loadedData field and removes the download. A failed file is logged and sets
 * loadingErrors, but loading goes on and still ends in Done.
 */
using System;
using System.Collections;
using System.Linq;
using LitJson;
using UnityEngine;

[Serializable]
public enum DataAccessMode
{
	External,
	Internal,
}

[Serializable]
public enum DataLoadingState
{
	None,
	DbInit,
	Service,
	Language,
	Done,
}

/// <summary>
/// Images built into the player, by name, for one language (or none).
/// </summary>
[Serializable]
public class InternalFileLanguageStruct
{
	public string languageId = string.Empty;
	public Texture2D[] images = new Texture2D[0];

	public virtual Texture2D GetImage(string name)
	{
		// The Unity truth test skips null or destroyed entries; the first name match wins and no
		// match gives null.
		return images.FirstOrDefault(image => image && image.name == name);
	}
}

/// <summary>
/// Where the data lives: baseUrl is an http(s):// or file:// address ending in '/'. LoadData reads
/// dbinit, service and the language file into kData through the download manager.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Data/DataSource")]
public class kDataSource : kAsset
{
	public string baseUrl = string.Empty;
	public string bundleUrlPostFix = string.Empty;
	public string projectPath = string.Empty;
	public DataAccessMode accessMode = DataAccessMode.External;
	public InternalFileLanguageStruct internalFiles = new InternalFileLanguageStruct();
	public InternalFileLanguageStruct[] internalLanguageFiles = new InternalFileLanguageStruct[0];
	private DataLoadingState loadingState = DataLoadingState.None;
	private bool loadingErrors;
	private JsonData loadedData;

	public virtual string GetBaseUrl()
	{
		return baseUrl;
	}

	public virtual string GetBundleUrlPostFix()
	{
		return bundleUrlPostFix;
	}

	/// <summary>
	/// Plain concatenation adds no separator, so baseUrl needs its trailing '/'.
	/// </summary>
	public virtual string GetFileUrl(string path)
	{
		return GetBaseUrl() + path;
	}

	public virtual string GetProjectRelativePath(string path)
	{
		return projectPath + path;
	}

	public virtual DataLoadingState GetLoadingState()
	{
		return loadingState;
	}

	public virtual bool HasLoadingErrors()
	{
		return loadingErrors;
	}

	public virtual InternalFileLanguageStruct GetInternalLanguageFiles(string language)
	{
		return internalLanguageFiles.FirstOrDefault(files => files.languageId == language);
	}

	public virtual IEnumerator LoadData()
	{
		// Cleared on each run, so HasLoadingErrors reports only the latest load.
		loadingErrors = false;
		loadingState = DataLoadingState.DbInit;
		yield return StartCoroutine(LoadJson(kConstants.DATA_FILE_DBINIT));
		// loadedData is overwritten by the next LoadJson, so it is copied out right after each
		// step. If dbinit failed it is null, and sceneId becomes empty because JsonGetData and
		// JsonToString pass null through as empty.
		kData.dbinit = loadedData;
		kData.sceneId = kJson.JsonToString(kJson.JsonGetData(kData.dbinit, "id"));

		loadingState = DataLoadingState.Service;
		yield return StartCoroutine(LoadJson(kConstants.DATA_FILE_SERVICE));
		kData.service = loadedData;

		// The language named in dbinit, else the current one
		string languageId = kJson.JsonContainsKey(kData.dbinit, "language") ? kJson.JsonToString(kJson.JsonGetData(kData.dbinit, "language")) : kGlobals.languageId;
		loadingState = DataLoadingState.Language;
		yield return StartCoroutine(LoadJson("languages/" + languageId + "/" + kConstants.DATA_FILE_LANGUAGE));
		// Set even when the language file failed to load.
		kGlobals.languageId = languageId;
		kData.language.SetData(languageId, loadedData);

		loadingState = DataLoadingState.Done;
	}

	private IEnumerator LoadJson(string path)
	{
		// Reset first, so a failed load leaves null rather than the previous file.
		loadedData = null;
		DownloadStruct download = k.downloadManager.CreateDownload(GetFileUrl(path), false);
		yield return StartCoroutine(download.WaitForDownload());
		if (!string.IsNullOrEmpty(download.error))
		{
			Debug.LogError(kLogMessages.ERR_DATA_DOWNLOAD_ERROR + path + " (" + download.error + ")", this);
			loadingErrors = true;
		}
		else
		{
			try
			{
				loadedData = JsonMapper.ToObject(kJson.CleanJsonDataString(download.text));
			}
			catch (Exception exception)
			{
				Debug.LogError(kLogMessages.ERR_DATA_DOWNLOAD_ERROR + path + " (" + exception.Message + ")", this);
				loadingErrors = true;
			}
		}
		// Reached on both the error and success paths, so each download is removed once.
		k.downloadManager.RemoveDownload(download);
	}
}
