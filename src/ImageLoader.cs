/*
 * Caches textures as entries keyed by path and language. GetImage answers from the cache, or on a
 * miss queues a new unloaded entry and returns null. Update then picks queued entries, and
 * LoadImage starts a coroutine that fetches the file either by URL or from the data source's
 * internal files. Every finished or failed fetch goes through AddImage, which stores the texture
 * and lets language entries fall back on the default-language image. The shared loadingStateGlobal
 * field gates DoLoadImage, which fetches only while it is None, and AddImage resets it.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;


[Serializable]
public class ImageLoader : MonoBehaviour
{
	/// <summary>
	/// Grown only by appending, so existing entries keep their indexes and new ones go to the end.
	/// </summary>
	public ImagesLoaderData[] data = new ImagesLoaderData[0];
	/// <summary>
	/// Each texture here is registered under its own name, and render-texture slots are rewritten
	/// by OnSkinChanged.
	/// </summary>
	public Texture[] internalImages = new Texture[0];
	private ImageLoaderRenderTextureData[] renderTextureData = new ImageLoaderRenderTextureData[0];
	private Texture2D imageGlobal;
	/// <summary>
	/// None lets DoLoadImage start a fetch; a fetch sets it to Started, and AddImage puts it back
	/// to None.
	/// </summary>
	private ImageLoadingState loadingStateGlobal = ImageLoadingState.None;
	private string filePathGlobal;
	private string defaultLanguage = "en";
	public virtual Texture GetImage ( string imagePath ) {
		return GetImage( imagePath, false );
	}
	/// <summary>
	/// An entry matches when its path is equal and it is either not multi-language or its language
	/// is the current kGlobals.languageId. A miss with a non-empty path appends an entry for Update
	/// to load, so the first call returns null and a later call returns the texture.
	/// </summary>
	public virtual Texture GetImage ( string imagePath, bool multiLanguage ) {
		int i;
		for( i = 0; i < data.Length; ++i ) {
			bool conditionPath = data[i].path == imagePath;
			bool conditionLanguage = !data[i].multiLanguage || data[i].language == kGlobals.languageId;
			if ( conditionPath && conditionLanguage ) {
				return data[i].image;
			}
		}
		if ( IsPathValid(imagePath) ) {
			data = data.Concat(new ImagesLoaderData[]{ new ImagesLoaderData(imagePath, (!multiLanguage) ? string.Empty : kGlobals.languageId) }).ToArray();
		}
		return null;
	}
	public virtual void Awake () {
		InitInternalImages();
	}
	public virtual void InitInternalImages () {
		// Collected once so each render texture can be paired with the camera that draws into it.
		Camera[] cameras = (Camera[])FindObjectsOfType(typeof(Camera));
		int i;
		for( i = 0; i < internalImages.Length; ++i ) {
			data = data.Concat(new ImagesLoaderData[]{ new ImagesLoaderData(internalImages[i].name, internalImages[i]) }).ToArray();
			if ( internalImages[i].GetType() == typeof(RenderTexture) ) {
				Camera camera = null;
				// If several cameras target the same texture, the last one found is kept; if none
				// does, camera stays null.
				for(int i2 = 0; i2 < cameras.Length; ++i2){
					if ( cameras[i2].targetTexture == internalImages[i] ) {
						camera = cameras[i2];
					}
				}
				// The index i lets OnSkinChanged write the resized texture back into
				// internalImages.
				renderTextureData = renderTextureData.Concat(new ImageLoaderRenderTextureData[]{ new ImageLoaderRenderTextureData(internalImages[i], camera, i) }).ToArray();
			}
		}
	}
	public virtual void Update () {
		int i;
		for( i = 0; i < data.Length; ++i ) {
			// Entries after one that is still loading wait for a later frame.
			if ( data[i].loadingState == ImageLoadingState.Started ) {
				break;
			}
			// Done and Error entries are skipped, so a failed load is not retried here.
			if ( data[i].loadingState == ImageLoadingState.None && loadingStateGlobal == ImageLoadingState.None && IsPathValid(data[i].path) ) {
				data[i].loadingState = ImageLoadingState.Started;
				LoadImage(data[i].path, (!data[i].multiLanguage) ? string.Empty : data[i].language);
			}
		}
	}
	public virtual void AddImage ( string imagePath, Texture2D image, string languageId ) {
		loadingStateGlobal = ImageLoadingState.None;
		int index = -1;
		int i;
		for( i = 0; i < data.Length; ++i ) {
			if ( data[i].path == imagePath && data[i].language == languageId ) {
				index = i;
				break;
			}
		}
		if ( index == -1 ) {
			data = data.Concat(new ImagesLoaderData[]{ new ImagesLoaderData(imagePath, image, languageId) }).ToArray();
			index = data.Length - 1;
		}
		if ( image ) {
			data[index].loadingState = ImageLoadingState.Done;
			data[index].AddImage(imagePath, image);
			// A default-language image also reaches the same path's entries that failed first.
			for( i = 0; i < data.Length; ++i ) {
				if ( languageId == defaultLanguage && data[i].path == imagePath && data[i].loadingState == ImageLoadingState.Error ) {
					data[i].image = image;
				}
			}
		} else {
			// On failure the entry takes the image of the same path's default-language entry; if
			// that one has not arrived yet, the entry gets it when it does.
			for( i = 0; i < data.Length; ++i ) {
				if ( data[i].path == imagePath && data[i].language == defaultLanguage ) {
					data[index].image = data[i].image;
					break;
				}
			}
			data[index].loadingState = ImageLoadingState.Error;
		}
	}
	public virtual void LoadImage ( string _filePath ) {
		LoadImage( _filePath, string.Empty );
	}
	public virtual void LoadImage ( string _filePath, string language ) {
		// For a language load, the default-language entry is queued and started first as the
		// fallback, and the state is reset so the language fetch is not turned away by that one.
		if ( language != string.Empty ) {
			ImagesLoaderData defaultData = GetData(_filePath, defaultLanguage);
			if ( defaultData == null ) {
				data = data.Concat(new ImagesLoaderData[]{ new ImagesLoaderData(_filePath, defaultLanguage) }).ToArray();
				StartCoroutine(DoLoadImage(_filePath, defaultLanguage));
			}
			loadingStateGlobal = ImageLoadingState.None;
		}
		StartCoroutine(DoLoadImage(_filePath, language));
	}
	public virtual IEnumerator DoLoadImage ( string _filePath, string language ) {
		if ( IsPathValid(_filePath) ) {
			ImagesLoaderData usedData = GetData(_filePath, language);
			if ( language != string.Empty ) {
				// With language "fr", "ui/logo.png" is requested as "languages/fr/ui/logo.png".
				filePathGlobal = GetLanguagePath(language) + _filePath;
			} else {
				filePathGlobal = _filePath;
			}
			// While another fetch holds the state, this call ends without loading and the entry
			// keeps its state.
			if ( loadingStateGlobal == ImageLoadingState.None ) {
				imageGlobal = null;
				loadingStateGlobal = ImageLoadingState.Started;
				if ( k.dataSource.accessMode == DataAccessMode.External ) {
					usedData.www = new WWW(k.dataSource.GetFileUrl(k.dataSource.GetProjectRelativePath(filePathGlobal)));
					yield return usedData.www;
					if ( string.IsNullOrEmpty(usedData.www.error) ) {
						imageGlobal = usedData.www.texture;
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage(_filePath, imageGlobal, language);
					} else {
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage(_filePath, (Texture2D)null, language);
					}
				} else if ( k.dataSource.accessMode == DataAccessMode.Internal ) {
					InternalFileLanguageStruct languageFiles = null;
					Texture2D image = null;
					string[] split = _filePath.Split(new char[]{ "/"[0] });
					// The lookup name is the last path segment up to its first dot: "ui/logo.png"
					// gives "logo", "a/b.c.png" gives "b".
					string imageName = split[split.Length - 1].Split(new char[]{ "."[0] })[0];
					// Images without a language come from the shared internal files, and the rest
					// from that language's set; a missing set counts as a failure.
					if ( language == string.Empty ) {
						image = k.dataSource.internalFiles.GetImage(imageName);
					} else {
						languageFiles = k.dataSource.GetInternalLanguageFiles(language);
						if ( languageFiles != null ) {
							image = languageFiles.GetImage(imageName);
						}
					}
					if ( image ) {
						loadingStateGlobal = ImageLoadingState.Done;
						AddImage(_filePath, image, language);
					} else {
						loadingStateGlobal = ImageLoadingState.Error;
						AddImage(_filePath, (Texture2D)null, language);
					}
				}
			}
		}
	}
	public virtual ImagesLoaderData GetData ( string imagePath, string language ) {
		int i;
		for( i = 0; i < data.Length; ++i ) {
			if ( data[i].path == imagePath && data[i].language == language ) {
				return data[i];
			}
		}
		return null;
	}
	public virtual bool IsPathValid ( string _filePath ) {
		return _filePath != null && _filePath != string.Empty;
	}
	public virtual string GetLanguagePath ( string language ) {
		return "languages/" + language + "/";
	}
	public virtual void OnSkinChanged ( object[] @params ) {
		// Each render texture is resized to kGlobals.skinSize, and references to the old texture
		// in the cache and in internalImages are swapped for the record's texture.
		for(int i = 0; i < renderTextureData.Length; ++i){
			ImageLoaderRenderTextureData textureData = renderTextureData[i];
			textureData.UpdateSize(kGlobals.skinSize);
			// The data entry that holds the old render texture takes the resized one.
			for(int j = 0; j < data.Length; ++j){
				if ( data[j].image == internalImages[textureData.index] ) data[j].image = textureData.renderTexture;
			}
			internalImages[textureData.index] = textureData.renderTexture;
		}
	}
}
