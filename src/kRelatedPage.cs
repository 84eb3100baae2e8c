/*
 * Fetches a list of related items for the current language, caches it per language, and draws each
 * item as a clickable row with an optional thumbnail. Show or UpdateRelated first looks for the
 * language in relatedLangs. On a miss, GetRelatedData builds a request URL from the dbinit or
 * service settings and downloads it, retrying once with a fixed host when the address has no
 * protocol. It then parses each JSON entry into a RelatedStruct, caches the list and raises the
 * related-updated event. LoadExternalImages requests the thumbnails, and OnExternalLoaded assigns
 * them and resets the row rects. Content draws rows only once loaded and completed are both set,
 * and pairs a left-button press with its release on a measured rect before executing the item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;

/// <summary>
/// One related item; rect stays kConstants.NULLRECT until Content measures the row, and only a
/// measured row takes clicks.
/// </summary>
[System.Serializable]
public class RelatedStruct
{
	public string	id;
	public string category;
	public string	title;
	public string	url;
	public Texture2D image;
	public string imageUrl;
	public Rect rect;

	public RelatedStruct()
	{
		id = string.Empty;
		category = string.Empty;
		title = string.Empty;
		url = string.Empty;
		imageUrl = string.Empty;
		rect = kConstants.NULLRECT;
	}

	/// <summary>
	/// Fields assigned before an exception keep their values, and the error is only logged; a null
	/// jsonData leaves the object untouched.
	/// </summary>
	public virtual void JsonToObject(string _id, JsonData jsonData)
	{
		if (jsonData != null)
		{
			try
			{
				// Resetting first makes a reparsed item be measured again on the next Repaint.
				ResetRect();
				id = _id;
				title = kJson.JsonToString(jsonData ["title"]);
				category = kJson.JsonToString(jsonData ["category"]);
				url = kJson.JsonToString(jsonData ["url"]);
				// For category "math" and id "42" this gives "math/42/110.jpg", before any prefix
				// is added.
				imageUrl = category + "/" + id + "/110.jpg";
				// The dbinit address wins over the service one; with neither, the path stays
				// relative and gets the data source base URL below.
				if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedImgAddress"))
					imageUrl = kJson.JsonToString(kData.dbinit ["settings"] ["relatedImgAddress"]) + "/" + imageUrl;
				else if (kJson.JsonContainsKey(kData.service, "settings/relatedImgAddress"))
					imageUrl = kJson.JsonToString(kData.service ["settings"] ["relatedImgAddress"]) + "/" + imageUrl;

				string baseUrl = string.Empty;
				baseUrl = k.dataSource.GetBaseUrl();
				if (!kUtils.HasProtocol(imageUrl))
					imageUrl = baseUrl + imageUrl;

				ConvertRightToLeft ();
			}
			catch (System.Exception)
			{
				// error loading
				Debug.LogError(kLogMessages.ERR_RELATED_FORMAT_ERROR);
			}
		}
	}

	public virtual void ResetRect()
	{
		rect = kConstants.NULLRECT;
	}

	/////////////////////////////////
	// PRIVATE METHODS
	/////////////////////////////////

	private void ConvertRightToLeft()
	{
		// The title is rewrapped only when a skin exists, the data is right-to-left and the title
		// is non-empty.
		GUISkin tempSkin = k.skinManager.GetCurrentGUISkin();

		if (tempSkin && k.data.IsRightToLeft() && !kUtils.StringEmpty(title))
		{
			var imageStyle = tempSkin.GetStyle("Related Image");
			var labelStyle = tempSkin.GetStyle("Related Label");

			// Available text width is the content width minus the label margins, the image margins
			// and the fixed image width: 400 - (5 + 5) - (4 + 4 + 110) gives 272.
			int width = ((kPage)k.relatedPage).GetContentMaxWidth();
			width -= labelStyle.margin.left + labelStyle.margin.right;
			width = (int)(width - (imageStyle.margin.left + imageStyle.margin.right + imageStyle.fixedWidth));

			title = kConverter.TextToRTL(title, width, labelStyle);
		}
	}
}

/////////////////////////
// LANGUAGE RELATED
/////////////////////////

[System.Serializable]
public class LanguageRelatedStruct
{
	/// <summary>
	/// Matched against kData.language.id by UpdateRelated to find a cached list.
	/// </summary>
	public string langId;
	/// <summary>
	/// Holds the same array reference that the page assigns to its related field, so rect and
	/// texture changes show up in the cache too.
	/// </summary>
	public RelatedStruct[] related;

	public LanguageRelatedStruct()
	{
		langId = string.Empty;
		related = new RelatedStruct[0];
	}
}

//////////////////////////////////
// PAGE
/////////////////////////////////

[AddComponentMenu("Teltatix Assets NG/Service/GUI/RelatedPage")]
[System.Serializable]
public class kRelatedPage : kPage
{
	/// <summary>
	/// The list currently drawn; it is replaced on a cache hit and appended to while parsing.
	/// </summary>
	private RelatedStruct[] related;
	private LanguageRelatedStruct[] relatedLangs;
	/// <summary>
	/// Set only after a successful download; Content draws nothing until both this and completed
	/// are true.
	/// </summary>
	private bool loaded;
	/// <summary>
	/// Set after LoadExternalImages has waited through every thumbnail; later fetches then reload
	/// images even without showing the window.
	/// </summary>
	private bool externalImagesLoaded;
	/// <summary>
	/// Set when a fetch ends, whether it succeeded or was aborted.
	/// </summary>
	private bool completed;
	/// <summary>
	/// The item under a left-button press, kept until the matching release.
	/// </summary>
	private RelatedStruct clickedRelated;
	/// <summary>
	/// Non-null only while a download is running, which stops a second download from starting.
	/// </summary>
	private DownloadStruct wwwRelatedData;
	/// <summary>
	/// Read and cleared by DoShow to choose base.ShowImmediate over base.Show.
	/// </summary>
	private bool showImmediate;

	/// <summary>
	/// Empty arrays let the Length checks run before any data arrives.
	/// </summary>
	public kRelatedPage()
	{
		related = new RelatedStruct[0];
		relatedLangs = new LanguageRelatedStruct[0];
	}

	public override void Awake()
	{
		base.Awake();

		id = kConstants.PAGE_ID_RELATED;
	}

	public override void Initialize()
	{
		base.Initialize();
	}

	/// <summary>
	/// The per-language cache is kept, so languages fetched earlier still hit in UpdateRelated.
	/// </summary>
	public virtual void ClearRelated()
	{
		loaded = false;
		completed = false;
		clickedRelated = null;
		related = new RelatedStruct[0];
	}

	public virtual void UpdateRelated()
	{
		UpdateRelated(false);
	}

	/// <summary>
	/// A cache hit swaps the list in and returns without downloading, so _showWindow has no effect
	/// on that path.
	/// </summary>
	public virtual void UpdateRelated(bool _showWindow)
	{
		ResetScrollPosition();

		int i;
		for (i = 0; i < relatedLangs.Length; i++)
		{
			if (kUtils.StringsEqual(relatedLangs[i].langId, kData.language.id))
			{
				related = relatedLangs[i].related;
				return;
			}
		}

		ClearRelated();

		StartCoroutine(GetRelatedData(_showWindow));
	}

	public virtual bool HasRelated()
	{
		return related.Length > 0;
	}

	/// <summary>
	/// Returns an empty enumerator that finishes at once; when no data is loaded, the window is
	/// shown later by GetRelatedData.
	/// </summary>
	public override IEnumerator Show()
	{
		if (!loaded)
		{
			UpdateRelated(true);
		}
		else
		{
			DoShow();
			StartCoroutine(LoadExternalImages());
		}
		return new object[0].GetEnumerator();
	}

	public override void ShowImmediate()
	{
		showImmediate = true;
		StartCoroutine(Show());
	}

	/// <summary>
	/// Nothing is shown for an empty list, and showImmediate then stays set for the next call.
	/// </summary>
	public virtual void DoShow()
	{
		if (HasRelated())
		{
			if (showImmediate)
				base.ShowImmediate();
			else
				StartCoroutine(base.Show());

			showImmediate = false;
		}
	}

	/// <summary>
	/// Uses the same address lookup as GetRelatedData, but without the query parameters.
	/// </summary>
	public virtual string GetBaseRelatedUrl()
	{
		string url = string.Empty;
		string baseUrl = string.Empty;

		if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
			url = kJson.JsonToString(kData.dbinit ["settings"] ["relatedAddress"]);
		else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
			url = kJson.JsonToString(kData.service ["settings"] ["relatedAddress"]);

		baseUrl = k.dataSource.GetBaseUrl();
		
		if (!kUtils.HasProtocol(url))
			url = baseUrl + url;

		return url;
	}

	public virtual void ResetRects()
	{
		int i;
		for (i = 0; i < related.Length; i++)
		{
			related[i].ResetRect();
		}
	}

	/////////////////////////////////
	// PRIVATE METHODS
	/////////////////////////////////

	private IEnumerator GetRelatedData(bool _showWindow)
	{
		bool hasRelated = false;
		string url = string.Empty;

		// With address "api/rel", no bundle postfix and id "77", the URL becomes
		// "api/rel?acmd=related_json&azon=77&lang_id=" followed by the uppercased alternate
		// language id.
		if (kJson.JsonContainsKey(kData.dbinit, "settings/relatedAddress"))
		{
			url = kJson.JsonToString (kData.dbinit ["settings"] ["relatedAddress"]);
			if (kJson.JsonContainsKey(kData.dbinit, "id"))
			{
				// Bundle json comes from post fix
				if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
				{
					url += k.dataSource.GetBundleUrlPostFix();
					url += "&acmd=related_json";
				}
				else
					url += "?acmd=related_json";

				url += "&azon=" + kJson.JsonToString(kData.dbinit ["id"]);
				url += "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
			}
			else
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
				completed = true;

				yield break;
			}
		}
		else if (kJson.JsonContainsKey(kData.service, "settings/relatedAddress"))
		{
			url = kJson.JsonToString (kData.service ["settings"] ["relatedAddress"]);
			// Even when the address comes from service, the id is read from dbinit, and its
			// absence aborts in the same way.
			if (kJson.JsonContainsKey(kData.dbinit, "id"))
			{
				// Bundle json comes from post fix
				if (!kUtils.StringEmpty(k.dataSource.GetBundleUrlPostFix()))
				{
					url += k.dataSource.GetBundleUrlPostFix();
					url += "&acmd=related_json";
				}
				else
					url += "?acmd=related_json";
				
				url += "&azon=" + kJson.JsonToString(kData.dbinit ["id"]);
				url += "&lang_id=" + LanguageData.GetUppercaseLanguageId(LanguageData.GetAlternateLanguageId(kData.language.id));
			}
			else
			{
				Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_DBINIT, this);
				completed = true;
				
				yield break;
			}
		}
		else
		{
			// With no address in either source, completed is set but loaded is not, so Content
			// draws nothing.
			Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
			completed = true;
			
			yield break;
		}

		// The dbinit flag wins over service; with neither present, hasRelated stays false and the
		// coroutine ends without setting loaded or completed.
		if (kJson.JsonContainsKey (kData.dbinit, "controls/related")) {
			hasRelated = kJson.JsonToBoolean (kData.dbinit ["controls"] ["related"]);
		} else if (kJson.JsonContainsKey (kData.service, "controls/related")) {
			hasRelated = kJson.JsonToBoolean (kData.service ["controls"] ["related"]);
		}

		if (hasRelated)
		{
			string relatedUrl = url;

			if (!kUtils.HasProtocol(url))
				relatedUrl = k.dataSource.GetBaseUrl() + relatedUrl;

			// If a download is already running, the fetch is skipped, but the current list is
			// still cached for this language below.
			if (wwwRelatedData == null)
			{
				wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
				yield return StartCoroutine(wwwRelatedData.WaitForDownload());
				
				if (wwwRelatedData.error == null)
				{
					loaded = true;
				}
				else
				{
					// if url has no protocol let's try the www one
					if (!kUtils.HasProtocol(url))
						relatedUrl = "http://www.learning-portal.example" + url;
					
					wwwRelatedData = k.downloadManager.CreateDownload(relatedUrl);
					yield return StartCoroutine(wwwRelatedData.WaitForDownload());
					
					if (wwwRelatedData.error == null)
					{
						loaded = true;
					}
					else
					{
						// not loaded
						Debug.LogError(kLogMessages.ERR_RELATED_DOWNLOAD_ERROR, this);
						// The failed language is not cached, so the next UpdateRelated downloads
						// again.
						completed = true;
						wwwRelatedData = null;
						
						yield break;
					}
				}
				
				// check for loaded and continue parsing
				if (loaded && !kUtils.StringEmpty(wwwRelatedData.text))
				{
					try
					{
						// Each top-level key is an item id; a parse failure keeps the entries
						// added before it and is not logged.
						JsonData data = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(wwwRelatedData.text));
						
						foreach (KeyValuePair<string, JsonData> kvp in data)
						{
							JsonData relatedData = kvp.Value;
							
							// parse
							RelatedStruct relatedStruct = new RelatedStruct();
							relatedStruct.JsonToObject(kvp.Key, kvp.Value);
							relatedStruct.title = k.languageData.GetAlternateLanguageText(relatedStruct.title);

							// add
							related = related.Concat(new RelatedStruct[1] {relatedStruct}).ToArray();
						}
					}
					catch (System.Exception)
					{
						// error loading
					}
				}

				// loaded / completed
				completed = true;

				// The event is raised with whether the list has entries.
				k.events.DoRelatedUpdated(HasRelated());

				// Clearing the handle allows later fetches to download.
				wwwRelatedData = null;
			}

			LanguageRelatedStruct tempRelatedLang = new LanguageRelatedStruct();

			tempRelatedLang.related = related;
			tempRelatedLang.langId = kData.language.id;

			relatedLangs = relatedLangs.Concat(new LanguageRelatedStruct[1] {tempRelatedLang}).ToArray();

			if (_showWindow)
				DoShow();

			// Thumbnails load when the window opens, or when an earlier image pass finished.
			if (_showWindow || externalImagesLoaded)
				StartCoroutine(LoadExternalImages());
		}
	}

	/// <summary>
	/// Each texture is keyed by its own URL, and the loop waits frame by frame for one download to
	/// finish before starting the next.
	/// </summary>
	private IEnumerator LoadExternalImages()
	{
		if (kJson.JsonContainsKey (kData.service, "settings/relatedImgAddress")
		    || kJson.JsonContainsKey (kData.dbinit, "settings/relatedImgAddress")) 
		{
			if (related.Length > 0)
			{
				int i;
				for (i = 0; i < related.Length; i++)
				{
					RelatedStruct tempRelated = related[i];

					k.external.LoadTexture(tempRelated.imageUrl, tempRelated.imageUrl);
					ExternalFileStruct externalFile = k.external.GetLoadById(tempRelated.imageUrl);

					while (externalFile != null && !externalFile.GetDownload().isDone)
					{
						yield return null;
					}
				}

				// Only reached for a non-empty list.
				externalImagesLoaded = true;
			}
		}
		else
		{
			Debug.LogError(kLogMessages.ERR_DATA_MISSINGKEY_SERVICE, this);
		}
	}

	protected override void Content(bool isRTL, Event @event)
	{
		base.Content(isRTL, @event);
		
		if (initialized && loaded && completed)
		{
			var imageStyle = GUI.skin.GetStyle("Related Image");
		
			int i;
			for (i = 0; i < related.Length; i++)
			{
				RelatedStruct tempRelated = related[i];
				Rect lastRect = new Rect();

				GUILayout.BeginHorizontal(string.Empty, "Related");
				{
					// In right-to-left mode the title column comes first, which places the image
					// on the right.
					if (isRTL)
					{
						GUILayout.BeginVertical(string.Empty, "Related Title");												
						GUILayout.Label(tempRelated.title, "Related Label");
						GUILayout.FlexibleSpace();
						// && binds tighter than ||, so this matches the test in the other branch:
						// every row but the last gets a separator, and the last gets one only when
						// contentScrollRect is taller than contentEntireRect; with 3 rows, i = 0
						// and 1 always qualify.
						if (!(contentScrollRect.height <= contentEntireRect.height) && ( i == related.Length -1) || i < related.Length -1)
							GUILayout.Box(string.Empty, "Related Separator");
						GUILayout.EndVertical();

						if (tempRelated.image)
						{
							GUILayout.Box(string.Empty, imageStyle);
							lastRect = GUILayoutUtility.GetLastRect();
							// The texture is inset by the style padding: a 120x90 box with padding
							// 5 on every side draws 110x80 at (x+5, y+5).
							GUI.DrawTexture(new Rect(lastRect.x + imageStyle.padding.left, lastRect.y + imageStyle.padding.top, lastRect.width - imageStyle.padding.left - imageStyle.padding.right, lastRect.height - imageStyle.padding.top - imageStyle.padding.bottom), tempRelated.image);
						}
					}
					else
					{
						if (tempRelated.image)
						{
							GUILayout.Box(string.Empty, imageStyle);
							lastRect = GUILayoutUtility.GetLastRect();
							GUI.DrawTexture(new Rect(lastRect.x + imageStyle.padding.left, lastRect.y + imageStyle.padding.top, lastRect.width - imageStyle.padding.left - imageStyle.padding.right, lastRect.height - imageStyle.padding.top - imageStyle.padding.bottom), tempRelated.image);
						}

						GUILayout.BeginVertical(string.Empty, "Related Title");												
						GUILayout.Label(tempRelated.title, "Related Label");
						GUILayout.FlexibleSpace();
						if ((!(contentScrollRect.height <= contentEntireRect.height) && ( i == related.Length -1)) || i < related.Length -1)
							GUILayout.Box(string.Empty, "Related Separator");
						GUILayout.EndVertical();
					}
				}
				GUILayout.EndHorizontal();

				// This test runs for each row, so any unmeasured row or active scrolling drops a
				// pending press.
				if (tempRelated.rect != kConstants.NULLRECT && !isScrolling)
				{
					if (@event.type == EventType.mouseDown && @event.button == 0)
					{
						if (tempRelated.rect.Contains(@event.mousePosition))
						{
							// A press counts only once the scene has started.
							if (kGlobals.sceneStarted)
								clickedRelated = tempRelated;
						}
					}
					else if (@event.type == EventType.mouseUp && @event.button == 0)
					{
						// An item executes only when both the press and the release fall inside
						// its own rect.
						if (clickedRelated == tempRelated)
						{
							if (tempRelated.rect.Contains(@event.mousePosition))
							{
                                if (!kGlobals.telrilia && k.galvoDexSceneAccessManager.GetUsingGalvodexApi())
                                {
                                    // The item is passed as a single-element object array.
                                    object[] services = new object[0];
                                    services = services.Concat(new object[1] { tempRelated as object }).ToArray();
                                    StartCoroutine(k.galvoDexSceneAccessManager.RequestOpenRelated(services));
                                }
                                else
                                    k.events.DoExecuteRelated(tempRelated);

                                clickedRelated = null;
                            }
                        }
                    }
				}
				else
					clickedRelated = null;

				if (guiUpdated)
				{
					// The rect is measured once, on Repaint. ResetRect, called on skin change and
					// when a thumbnail arrives, makes it measure again.
					if (tempRelated.rect == kConstants.NULLRECT && @event.type == EventType.Repaint)
					{
						// The last rect here is the whole horizontal row group.
						tempRelated.rect = GUILayoutUtility.GetLastRect();
					}
				}
			}
		}
	}

	public override void OnDisable()
	{
		// Drops a pending press so that a release after re-enabling cannot execute it.
		clickedRelated = null;
		
		base.OnDisable();
	}

	public override void OnSkinChanged()
	{
		// New styles change row sizes, so every row is measured again.
		ResetRects();
	}

	/// <summary>
	/// Opens the executed related item, at its target object when one is given.
	/// </summary>
	public virtual void OnExecuteRelated(object[] @params)
	{
		RelatedStruct relatedData = (RelatedStruct)@params[0];
		Application.OpenURL(@params.Length > 1 ? relatedData.url + "#" + @params[1] : relatedData.url);
	}

	public override void OnExternalLoaded(object[] @params)
	{
		// Expects the id at index 0, the file type at index 2 and the loaded file at index 3.
		string id = (string)@params[0];
		FileType type = (FileType)@params[2];
		ExternalFileStruct file = @params[3] as ExternalFileStruct;
		
		if (type == FileType.Texture)
		{
			int i;
			for (i = 0; i < related.Length; i++)
			{
				// Every row whose imageUrl equals the id gets the texture, so duplicate URLs share
				// it.
				if (id == related [i].imageUrl)
					related [i].image = file.texture;
			}
			// A thumbnail moves the rows, so they are measured again where they now stand.
			ResetRects();
		}
	}
}
