using System;
using UnityEngine;

/// <summary>
/// One ImageLoader entry: a path, the language it was loaded for (empty when it has none), its
/// image and its loading state.
/// </summary>
[Serializable]
public class ImagesLoaderData
{
	public string path;
	public string language;
	public bool multiLanguage;
	public Texture image;
	public ImageLoadingState loadingState;
	[NonSerialized]
	public WWW www;

	/// <summary>
	/// A queued entry, loaded later.
	/// </summary>
	public ImagesLoaderData(string _path, string _language)
	{
		path = _path;
		language = _language;
		multiLanguage = !string.IsNullOrEmpty(_language);
		loadingState = ImageLoadingState.None;
	}

	/// <summary>
	/// A built-in image, ready at once.
	/// </summary>
	public ImagesLoaderData(string _path, Texture _image) : this(_path, string.Empty)
	{
		image = _image;
		loadingState = ImageLoadingState.Done;
	}

	public ImagesLoaderData(string _path, Texture2D _image, string _language) : this(_path, _language)
	{
		image = _image;
	}

	public virtual void AddImage(string _path, Texture _image)
	{
		path = _path;
		image = _image;
	}
}
