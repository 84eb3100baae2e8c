using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Loads external files by id and raises OnExternalLoaded with (id, url, file type, file) once
/// each is loaded.
/// </summary>
[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/External")]
public class kExternal : kAsset
{
	public ExternalFileStruct[] loads = new ExternalFileStruct[0];

	public virtual ExternalFileStruct GetLoadById(string id)
	{
		return loads.FirstOrDefault(load => load.id == id);
	}

	/// <summary>
	/// An id loaded before is not downloaded again; its texture is announced again.
	/// </summary>
	public virtual void LoadTexture(string id, string url)
	{
		ExternalFileStruct file = GetLoadById(id);
		if (file != null)
		{
			if (file.type == FileType.Texture)
				k.events.DoExternalLoaded(file.id, file.url, FileType.Texture, file);
			return;
		}
		file = new ExternalFileStruct();
		file.id = id;
		file.url = url;
		file.SetDownload(k.downloadManager.CreateDownload(url));
		loads = loads.Concat(new ExternalFileStruct[] { file }).ToArray();
		StartCoroutine(WaitForTexture(file));
	}

	private IEnumerator WaitForTexture(ExternalFileStruct file)
	{
		yield return StartCoroutine(file.GetDownload().WaitForDownload());
		if (string.IsNullOrEmpty(file.GetDownload().error))
		{
			file.SetContent(file.GetDownload().texture);
			k.events.DoExternalLoaded(file.id, file.url, FileType.Texture, file);
		}
	}
}
