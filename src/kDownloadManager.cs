using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using UnityScript.Lang;

[System.Serializable]
public class EditorProxySettingsStruct
{
public string server;
public string username;
public string password;

public EditorProxySettingsStruct() {
	server = string.Empty;
	username = string.Empty;
	password = string.Empty;
}
}

[System.Serializable]
public class DownloadStruct
{
[HideInInspector]
public string name;
public AssetBundle assetBundle;
public AudioClip audioClip;
[HideInInspector]
public byte[] bytes;
public string error;
public bool isDone;
public System.Object movie;
public float progress;
[HideInInspector]
public string text;
public Texture2D texture;
public string url;
protected WWWType wwwType;
protected WWW www;
protected WebClient client;
protected kDownloadManager downloadManager;
protected string localFilePath;

protected bool readOnly;
protected bool fileDownloaded;
protected bool useCache;
protected bool useSpecialAccount;
protected int cacheVersion;
protected int cacheCrc;

public DownloadStruct(string _url) {
	wwwType = WWWType.Text;
	localFilePath = string.Empty;
	
	Initialize(_url, 0, 0, false);
}

public DownloadStruct(string _url, int _version, int _crc) {
	wwwType = WWWType.Text;
	localFilePath = string.Empty;
	
	Initialize(_url, _version, _crc, true);
}

public virtual void Initialize(string _url, int _version, int _crc, bool _fromCache) {
	// The postfix is appended only to addresses with no '?', '#' or text2speech in them, and only
	// when k.dataSource is set.
	if (_url.IndexOf("?PHPSESSID=") == -1 &&
		_url.IndexOf("?") == -1 &&
		_url.IndexOf("#") == -1 &&
		_url.IndexOf("text2speech") == -1 &&
		k.dataSource)
		_url += k.dataSource.GetBundleUrlPostFix();
		
	useCache = _fromCache;
	cacheVersion = _version;
	cacheCrc = _crc;
			
	string directory = kUtils.ExtractDirectory(kUtils.ClearUrlParameterListFromEnd(_url));
	string filename = kUtils.ExtractFileName(kUtils.ClearUrlParameterListFromEnd(_url));
	// Built before the download is registered, so an address Uri cannot parse throws before
	// anything is added to the manager.
	Uri uri = new Uri(_url);
	
	name = filename;
		
	SetWWWType(_url);
	
	if (k.downloadManager)
		downloadManager = k.downloadManager;
		
	// Registering is what makes the manager's Update poll this download; a second AddDownload of
	// the same object does nothing.
	downloadManager.AddDownload(this);
	
	if (downloadManager.UseProxy()) {
		url = _url;		
		client = new WebClient();
		client.Encoding = Encoding.UTF8;
		client.Proxy = downloadManager.GetProxy();
		
		// Text is fetched synchronously, and the frame blocks until it arrives. Any exception is
		// recorded as a 404 error, and isDone is set so later polling skips this entry.
		if (wwwType == WWWType.Text) {
		
			try {
				text = client.DownloadString(_url);
			}
			catch (Exception) {
				Debug.LogError("404 - Not found: " + _url);
				error = "404 - Not found: " + _url;
			}
			
			isDone = true;
			progress = 1.0f;
		}
		else {
			
			// Relies on the manager's Start having set the download directory.
			if (!Directory.Exists(downloadManager.GetDownloadDirectory()))
				Directory.CreateDirectory(downloadManager.GetDownloadDirectory());
				
			try {
				localFilePath = downloadManager.GetDownloadDirectory() + filename;
				
				// Avoids overwriting an earlier file: if song.ogg exists, the loop tries
				// song_1.ogg, song_2.ogg and so on until it finds a free name.
				if (File.Exists(localFilePath)) {
					string tmpName = downloadManager.GetDownloadDirectory() + kUtils.ExtractName(filename);
					string tmpExtension = kUtils.ExtractExtension(filename);
					
					int i = 1;
					while (File.Exists(localFilePath)) {
						localFilePath = tmpName + "_" + i + "." + tmpExtension;
						i++;
					}
				}

				client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);
				client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCallback);
				// The transfer continues in the background; the completion callback only raises
				// fileDownloaded, and UpdateFromWWW picks the file up on a later poll.
				client.DownloadFileAsync(uri, localFilePath);
			}
			catch (Exception) {
				Debug.LogError("404 - Not found.");
				error = "404 - Not found.";
				isDone = true;
				progress = 1.0f;
			}
		}
	}
	else {
		// The cache is used only for bundles created through the version and crc constructor.
		if (useCache && wwwType == WWWType.Bundle)
			www = WWW.LoadFromCacheOrDownload(_url, _version, (uint)_crc);
		else
			www = new WWW(_url);
			
		UpdateFromWWW();
	}
}

public virtual void SetWWWType(string _url) {
	// Unlisted extensions leave wwwType at its previous value, which is Text from the
	// constructors; "photo.JPG" becomes "jpg" and is treated as Image.
	string ext = kUtils.ExtractExtension(kUtils.ClearUrlParameterListFromEnd(_url)).ToLower();
	if (ext == "txt" || ext == "xml" || ext == "php" || ext == string.Empty) {
		wwwType = WWWType.Text;
	}
	else if (ext == "png" || ext == "jpg" || ext == "jpeg") {
		wwwType = WWWType.Image;
	}
	else if (ext == "mpg" || ext == "mpeg") {
		wwwType = WWWType.Movie;
	}
	else if (ext == "ogg" || ext == "mp3") {
		wwwType = WWWType.Audio;
	}
	else if (ext == "zip") {
	    wwwType = WWWType.Raw;		
	}
	else if (ext == "d3d" || ext == "a3d" || ext == "i3d" || ext == "w3d") {
		wwwType = WWWType.Bundle;
	}
}

public virtual void DownloadProgressChanged(System.Object sender, DownloadProgressChangedEventArgs e) {
    float progressF = 0.0f, totalF = 0.0f;
    float.TryParse(e.BytesReceived.ToString(), out progressF);
    float.TryParse(e.TotalBytesToReceive.ToString(), out totalF);
	// Gives the fraction received, e.g. 512 of 2048 bytes is 0.25.
	progress =  progressF / totalF;
}

public virtual void DownloadFileCallback(System.Object sender, AsyncCompletedEventArgs e) {
	fileDownloaded = true;
}

/// <summary>
/// A coroutine that yields once per frame until the manager's polling sets isDone, then removes the
/// temp file the proxy path created for non-text types.
/// </summary>
public virtual IEnumerator WaitForDownload() {
	while (!isDone)
		yield return null;
		
	if (downloadManager.UseProxy() && wwwType != WWWType.Text)
		DeleteLocalFile();
}

public virtual void DeleteLocalFile() {
	if (!kUtils.StringEmpty(localFilePath) && File.Exists(localFilePath))
		File.Delete(localFilePath);
}

/// <summary>
/// Unregistering stops the manager from polling this entry.
/// </summary>
public virtual void Dispose() {
	if (k.downloadManager)
		k.downloadManager.RemoveDownload(this);
		
	if (www != null) {
		www.Dispose();
	}
}

/// <summary>
/// These overloads need www, which stays null on the proxy text path.
/// </summary>
public virtual AudioClip GetAudioClip(bool _threeD) {
	return www.GetAudioClip(_threeD);
}

public virtual AudioClip GetAudioClip(bool _threeD, bool _stream) {
	return www.GetAudioClip(_threeD, _stream);
}

public virtual AudioClip GetAudioClip(bool _threeD, bool _stream, AudioType _audioType) {
	return www.GetAudioClip(_threeD, _stream, _audioType);
}

public virtual void LoadImageIntoTexture(Texture2D _texture) {
	// bytes is filled for every successful type except Bundle.
	_texture.LoadImage(bytes);
}

public virtual Texture2D GetTexture() {
	return texture;
}

public virtual void UpdateFromWWW() {
	// The www null check makes the saved file open only once.
	if (fileDownloaded && www == null) {
		
		if (useCache && wwwType == WWWType.Bundle)
			www = WWW.LoadFromCacheOrDownload(kConstants.PROTOCOL_FILE + "/" + WWW.UnEscapeURL(localFilePath), cacheVersion, (uint)cacheCrc);			
		else
			www = new WWW(kConstants.PROTOCOL_FILE + "/" + WWW.UnEscapeURL(localFilePath));
	}
		
	// Once isDone is true, this block is skipped, so the results are copied a single time.
	if (www != null && !isDone) {
		if (www.isDone) {
			url = www.url;
			error = www.error;

			if (string.IsNullOrEmpty(www.error)) {
			    
				if (wwwType != WWWType.Bundle) {
				    bytes = www.bytes;
				}
				if (wwwType == WWWType.Bundle) {
					assetBundle = www.assetBundle;
				}
				if (wwwType == WWWType.Text) {
					text = www.text;
				}
				if (wwwType == WWWType.Image) {
					texture = www.texture;
				}
				if (wwwType == WWWType.Audio) {
					audioClip = www.GetAudioClip(false);
				}
			}
		}
		
		// On the proxy path, progress comes from the WebClient events instead.
		if (!downloadManager.UseProxy())
			progress = www.progress;
		isDone = www.isDone;
	}
}

// ReadOnly stuff, so cache can stay intact.
public virtual void SetReadOnly(bool _state) {
	readOnly = _state;
}

public virtual bool IsReadOnly() {
	return readOnly;
}
}

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Utils/DownloadManager")]
public class kDownloadManager : kAsset
{
/// <summary>
/// Each addition or removal builds a new array instead of changing this one in place.
/// </summary>
public DownloadStruct[] downloads;

public bool useProxy;
public EditorProxySettingsStruct editorProxySettings;
private string downloadDirectory;
private ICredentials credentials;
private WebProxy proxy;

public kDownloadManager() {
	downloads = new DownloadStruct[0];
	editorProxySettings = new EditorProxySettingsStruct();
	downloadDirectory = string.Empty;
}

public override void Start() {
	// Until Start runs, the directory is empty, and proxy file downloads would use bare file
	// names.
	downloadDirectory = Application.persistentDataPath + "/TempDownloadFiles/";
}

public virtual string GetDownloadDirectory() {
	return downloadDirectory;
}

public virtual bool UseProxy() {
	return useProxy;
}

public virtual WebProxy GetProxy() {
	return proxy;
}

/// <summary>
/// Affects only downloads created afterwards, since Initialize reads the proxy when it starts.
/// </summary>
public virtual void SetProxySettings(string _server, string _username, string _password) {
	credentials = new NetworkCredential(_username, _password);
	proxy = new WebProxy(_server, true, null, credentials);
	useProxy = true;
}

public virtual DownloadStruct CreateDownload(string _url) {
	return CreateDownload(_url, true);
}

/// <summary>
/// The address is normalized with AddHttpProtocol and ForceSecureProtocol before lookup, so matches
/// compare normalized forms. On the WWW path an entry's url is filled only once its request is
/// done.
/// </summary>
public virtual DownloadStruct CreateDownload(string _url, bool _useExisting) {
	int i;
	
	_url = kUtils.AddHttpProtocol(_url);
	_url = kUtils.ForceSecureProtocol(_url);
	
	if (_useExisting) {
		i = 0;
		for(; i < downloads.Length; i++) {
			if (downloads[i].url == _url)
				return downloads[i];
		}
	}
	
	return new DownloadStruct(_url);
}

/// <summary>
/// Always reuses a matching entry, even if it was started with another version or crc.
/// </summary>
public virtual DownloadStruct CreateDownload(string _url, int _version, int _crc) {
	int i;
	
	_url = kUtils.AddHttpProtocol(_url);
	_url = kUtils.ForceSecureProtocol(_url);
	
	i = 0;
	for(; i < downloads.Length; i++) {
		if (downloads[i].url == _url) {
			return downloads[i];
		}
	}
	return new DownloadStruct(_url, _version, _crc);
}

public virtual void AddDownload(DownloadStruct _download) {
	bool found = false;
	
	foreach (DownloadStruct download in downloads) {
		if (download == _download)
			found = true;
	}
	
	if (!found)
		downloads = (DownloadStruct[])RuntimeServices.AddArrays(typeof(DownloadStruct), downloads, new DownloadStruct[] {_download});
}

public virtual void RemoveDownload(DownloadStruct _download) {
	DownloadStruct[] newItemArray = new DownloadStruct[0];
	
	foreach (DownloadStruct download in downloads) {
		if (download != _download)
			newItemArray = (DownloadStruct[])RuntimeServices.AddArrays(typeof(DownloadStruct), newItemArray, new DownloadStruct[] {download});
	}
	
	downloads = newItemArray;
}

/// <summary>
/// Keeps only entries marked read-only and drops the rest without disposing them.
/// </summary>
public virtual void ClearDownloads() {
	DownloadStruct[] newItemArray = new DownloadStruct[0];
	
	for(int i = 0; i < downloads.Length; i++) {
		if (downloads[i].IsReadOnly())
			newItemArray = (DownloadStruct[])RuntimeServices.AddArrays(typeof(DownloadStruct), newItemArray, new DownloadStruct[] {downloads[i]});
	}
	
	downloads = newItemArray;
}

public virtual void DeleteDownloadedFiles() {
	// Deletes only files directly in the temp directory, not those in subdirectories.
	if (Directory.Exists(downloadDirectory)) {
		var fileEntries = Directory.GetFiles(downloadDirectory);
		
		foreach (var file in fileEntries) {
			if (File.Exists(file))
				File.Delete(file);
		}
	}
}

public override void Update() {
	// Dispose during this loop is harmless, because RemoveDownload replaces the array and foreach
	// keeps iterating the old one.
	foreach(DownloadStruct download in downloads) {
		download.UpdateFromWWW();
	}
}

public override void Main() {
}

}
