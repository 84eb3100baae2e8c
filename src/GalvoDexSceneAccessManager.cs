/*
 * Controls whether a requested scene may be opened by asking a remote API for the current
 * session's access rights, and reports scene-open events to the same service. Each Request*
 * coroutine first stores the scene id in the shared sceneId field. It then waits for
 * GetSceneAccess, which refills galvoDexSceneAccessData from the server's JSON reply. Finally it
 * calls HasSceneAccess, which either shows a dialog and returns false or returns true so the
 * caller can continue opening. Requests use the data source's base URL plus an API path, followed
 * by "?" and a Base64-encoded JSON object holding the session id and scene id.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GalvoDexSceneAccessManager : MonoBehaviour
{
    /// <summary>
    /// Holds the result of the most recent GetSceneAccess call; it is replaced at the start of
    /// every call and read by HasSceneAccess.
    /// </summary>
    private GalvoDexSceneAccessDataStruct galvoDexSceneAccessData;
    private string lexikonId;
    private string loginToken;
    private string sessionId;
    /// <summary>
    /// Scene id shared between the Request* coroutines and GetSceneAccess; it must be assigned
    /// before GetSceneAccess starts, because that method reads it.
    /// </summary>
    private string sceneId;
    private bool useGalvodexApi;

    public GalvoDexSceneAccessManager()
    {
        this.galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();
        this.lexikonId = string.Empty;
        this.loginToken = string.Empty;
        this.sessionId = string.Empty;
        this.sceneId = string.Empty;
        // The API is treated as in use by default.
        this.useGalvodexApi = true;
    }

    public virtual void Awake()
    {
    }

    public static bool IsUrlExcluded(string _url)
    {
        int index;
        bool result = false;
        for (index = 0; index < Extensions.get_length(kConstants.GALVODEX_API_URL_EXCLUSIONS); index++)
        {
            if (_url.IndexOf(kConstants.GALVODEX_API_URL_EXCLUSIONS[index]) > -1)
            {
                result = true;
                break;
            }

            if (_url.IndexOf(kConstants.GALVODEX_API_URL_EXCLUSIONS[index].Replace("//", "//www.")) > -1)
            {
                result = true;
                break;
            }
        }

        return result;
    }

    public virtual bool GetUsingGalvodexApi()
    {
        return this.useGalvodexApi;
    }

    public virtual void SetUsingGalvodexApi(bool _state)
    {
        this.useGalvodexApi = _state;
    }

    public virtual void SetLoginToken(string _loginToken)
    {
        this.loginToken = _loginToken;
    }

    public virtual void SetLexikonId(string _lexikonId)
    {
        this.lexikonId = _lexikonId;
    }

    public virtual void SetSessionId(string _sessionId)
    {
        this.sessionId = _sessionId;
    }

    /// <summary>
    /// Returns the scene id unchanged; no lookup is done.
    /// </summary>
    public virtual string GetLexikonIdBySceneId(string _sceneId)
    {
        return _sceneId;
    }

    /// <summary>
    /// Reports that a scene was opened, making up to GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT attempts.
    /// The scene id comes from kData.sceneId, not from this class's sceneId field.
    /// </summary>
    public virtual IEnumerator LogOpenEvent()
    {
        bool response = false;
        string responseMsg = string.Empty;
        JsonData json = null;
        int i = 0;
        // A download error or a parse exception uses up one attempt. The loop stops early only
        // once a reply contains "ret".
        while (i < kConstants.GALVODEX_LOG_OPEN_EVENT_RETRY_COUNT)
        {
            DownloadStruct www = k.downloadManager.CreateDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(k.dataSource.GetBaseUrl(), kConstants.GALVODEX_LOG_OPEN_EVENT_URL), "?"), kConverter.EncodeBase64(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("{\"session_id\":\"", this.sessionId), "\",\"scene_id\":\""), kData.sceneId), "\"}"))));
            yield return this.StartCoroutine(www.WaitForDownload());
            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                RuntimeServices.op_Addition(
                                    RuntimeServices.op_Addition("\n******************************** LOG EVENT *******************************\nRequest:\n",
                                        k.dataSource.GetBaseUrl()), kConstants.GALVODEX_LOG_OPEN_EVENT_URL),
                                "\n***************************************************************************\nResponse:\n"), www.text),
                        "\n***************************************************************************\n"));
                try
                {
                    json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(www.text));
                    // "msg" is stored in responseMsg but does not affect the outcome.
                    if (kJson.JsonContainsKey(json, "msg")) responseMsg = kJson.JsonToString(kJson.JsonGetData(json, "msg"));
                    if (kJson.JsonContainsKey(json, "ret"))
                    {
                        // The loop ends as soon as "ret" is present, even when it is false, so a
                        // false "ret" is not retried.
                        response = kJson.JsonToBoolean(kJson.JsonGetData(json, "ret"));
                        break;
                    }
                }
                catch (Exception exception)
                {
                    Debug.Log(exception);
                }
            }

            i++;
        }

        // This runs when every attempt failed, when "ret" was false, or when the retry count is
        // zero. In each case the access-forbidden dialog is shown.
        if (!response)
        {
            Debug.Log("################################## NO RESPONSE - EXITING... ##################################");
            k.windowDialogManager.ShowAccessForbiddenDialog();
        }
    }

    /// <summary>
    /// _params[1] holds the scene id. The whole _params array is forwarded unchanged to the render
    /// player's "LoadBundle" message only when access is granted.
    /// </summary>
    public virtual IEnumerator RequestOpenBundle(object[] _params)
    {
        this.sceneId = (string) RuntimeServices.Coerce(_params[1], typeof (string));

        yield return this.StartCoroutine(this.GetSceneAccess());
        if (this.HasSceneAccess(_params, SceneOpenMode.Default)) k.service.SendMessageToRenderPlayer("LoadBundle", _params);
    }

    /// <summary>
    /// _params[0] must coerce to a RelatedStruct whose id is used as the scene id. An optional
    /// _params[1] names a target object, and the two-argument DoExecuteRelated overload is used
    /// only when that value is non-empty.
    /// </summary>
    public virtual IEnumerator RequestOpenRelated(object[] _params)
    {
        RelatedStruct relatedData = (RelatedStruct) RuntimeServices.Coerce(_params[0], typeof (RelatedStruct));
        string targetObjectId = string.Empty;
        
        if (Extensions.get_length(_params) > 1)
        {
            targetObjectId = (string) RuntimeServices.Coerce(_params[1], typeof (string));
        }

        this.sceneId = relatedData.id;
        
        yield return this.StartCoroutine(this.GetSceneAccess());
        if (this.HasSceneAccess(_params, SceneOpenMode.Related))
        {
            if (kUtils.StringEmpty(targetObjectId))
            {
                k.events.DoExecuteRelated(relatedData);
            }
            else
            {
                k.events.DoExecuteRelated(relatedData, targetObjectId);
            }
        }
    }

    public virtual IEnumerator RequestOpen3DMenu(object[] _params)
    {
        // Access to the 3D menu is checked under the fixed scene id "3dmenu".
        this.sceneId = "3dmenu";

        yield return this.StartCoroutine(this.GetSceneAccess());
        if (this.HasSceneAccess(_params, SceneOpenMode.Menu3D)) k.windowDialogManager.ShowNavigateToMenu3DDialog();
    }
    
    /// <summary>
    /// The scene id is read from _params[2]. On success a custom "OnHasAccessToScene" event is
    /// raised with a one-element argument array holding null.
    /// </summary>
    public virtual IEnumerator RequestOpenFrom3DMenu(object[] _params)
    {
        string mainCategory = (string) RuntimeServices.Coerce(_params[0], typeof (string));
        string subCategory = (string) RuntimeServices.Coerce(_params[1], typeof (string));
        this.sceneId = (string) RuntimeServices.Coerce(_params[2], typeof (string));

        yield return this.StartCoroutine(this.GetSceneAccess());
        if (this.HasSceneAccess(_params, SceneOpenMode.FromMenu3D)) k.events.DoCustomEvent("OnHasAccessToScene", new object[1]);
    }

    /// <summary>
    /// Returns true only when the last reply was valid and its reason fits none of the dialog cases
    /// below. Otherwise it shows at most one dialog and returns false. If the data is null, it
    /// returns false without showing anything. Example: valid, reason "session", remaining 3 shows
    /// the premium-content dialog with 3 and returns false. Valid, reason "session", remaining 0
    /// shows the limit-reached dialog.
    /// </summary>
    public virtual bool HasSceneAccess(object[] _params, SceneOpenMode _sceneOpenMode)
    {
        if(!RuntimeServices.EqualityOperator(this.galvoDexSceneAccessData, null))
        {
            if (this.galvoDexSceneAccessData.valid)
            {
                // A reason of "force", or "session" with a positive remaining count, asks the user
                // to confirm spending premium access. _params and the open mode are passed along
                // to that dialog.
                if (kUtils.StringsEqual(this.galvoDexSceneAccessData.accessReason, "force") || (kUtils.StringsEqual(this.galvoDexSceneAccessData.accessReason, "session") && this.galvoDexSceneAccessData.limitRemaining > 0))
                {
                    k.windowDialogManager.ShowGalvodexOpenPremiumContentDialog(
                        _params,
                        this.galvoDexSceneAccessData.limitRemaining,
                        galvoDexSceneAccessData.shopUrl,
                        _sceneOpenMode);
                }
                else if (kUtils.StringsEqual(this.galvoDexSceneAccessData.accessReason, "session") && this.galvoDexSceneAccessData.limitRemaining == 0)
                {
                    k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog(
                        galvoDexSceneAccessData.limitResetDate,
                        galvoDexSceneAccessData.shopUrl);
                }
                else
                {
                    // This is reached for a valid reply whose reason is neither "force" nor
                    // "session", or for "session" with a negative remaining count.
                    return true;
                }
            }
            else
            {
                // For an invalid reply, "demo_limit_reached" or an exhausted "session" limit shows
                // the limit-reached dialog. Any other reason shows the account-registration
                // dialog.
                if (kUtils.StringsEqual(this.galvoDexSceneAccessData.accessReason, "demo_limit_reached")
                    || (kUtils.StringsEqual(this.galvoDexSceneAccessData.accessReason, "session") && this.galvoDexSceneAccessData.limitRemaining == 0))
                {
                    k.windowDialogManager.ShowGalvodexFreeLimitReachedDialog(
                        galvoDexSceneAccessData.limitResetDate,
                        galvoDexSceneAccessData.shopUrl);
                }
                else
                {
                    k.windowDialogManager.ShowGalvodexRegisterNewAccountDialog(_params, _sceneOpenMode);
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Fetches access data for sceneId into a freshly reset galvoDexSceneAccessData. After a
    /// download error or a JSON exception, that data keeps only the fields assigned before the
    /// failure.
    /// </summary>
    public virtual IEnumerator GetSceneAccess()
    {
        JsonData json = null;
        this.galvoDexSceneAccessData = new GalvoDexSceneAccessDataStruct();

        // Drops everything from the first '#' onward, so "scene12#part" becomes "scene12". "#"[0]
        // is the '#' character.
        if (sceneId != null) sceneId = sceneId.Split("#"[0])[0];

        // With a null or empty scene id no request is made, and the access data stays in its reset
        // state.
        if (sceneId != null && !kUtils.StringEmpty(sceneId))
        {
            DownloadStruct lexikonWWW = k.downloadManager.CreateDownload(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(k.dataSource.GetBaseUrl(), kConstants.GALVODEX_SCENE_ACCESS_API_URL), "?"), kConverter.EncodeBase64(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("{\"session_id\":\"", this.sessionId), "\",\"scene_id\":\""), this.sceneId), "\"}"))), false);
            yield return this.StartCoroutine(lexikonWWW.WaitForDownload());
            if (string.IsNullOrEmpty(lexikonWWW.error))
            {
                Debug.Log(
                    RuntimeServices.op_Addition(
                        RuntimeServices.op_Addition(RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition(
                                RuntimeServices.op_Addition("\n********************************* OPEN 3D *********************************\nRequest:\n",
                                    k.dataSource.GetBaseUrl()), kConstants.GALVODEX_SCENE_ACCESS_API_URL),
                            "\n***************************************************************************\nResponse:\n"),
                        lexikonWWW.text), "\n***************************************************************************\n"));
                try
                {
                    json = JsonMapper.ToObject<JsonData>(kJson.CleanJsonDataString(lexikonWWW.text));
                    // Each field is assigned only if its key exists in the reply, so absent keys
                    // keep the reset struct's defaults. Nested values are requested through
                    // slash-separated key paths passed to kJson.
                    if (kJson.JsonContainsKey(json, "valid")) this.galvoDexSceneAccessData.valid = kJson.JsonToBoolean(kJson.JsonGetData(json, "valid"));
                    if (kJson.JsonContainsKey(json, "access/show_dialog")) this.galvoDexSceneAccessData.showDialog = kJson.JsonToBoolean(kJson.JsonGetData(json, "access/show_dialog"));
                    if (kJson.JsonContainsKey(json, "access/reason")) this.galvoDexSceneAccessData.accessReason = kJson.JsonToString(kJson.JsonGetData(json, "access/reason"));
                    if (kJson.JsonContainsKey(json, "weekly_limit/remaining")) this.galvoDexSceneAccessData.limitRemaining = kJson.JsonToInt(kJson.JsonGetData(json, "weekly_limit/remaining"));
                    if (kJson.JsonContainsKey(json, "weekly_limit/reset_date")) this.galvoDexSceneAccessData.limitResetDate = kJson.JsonToString(kJson.JsonGetData(json, "weekly_limit/reset_date"));
                    if (kJson.JsonContainsKey(json, "weekly_limit/shop_link")) this.galvoDexSceneAccessData.shopUrl = kJson.JsonToString(kJson.JsonGetData(json, "weekly_limit/shop_link"));
                    if (kJson.JsonContainsKey(json, "username")) this.galvoDexSceneAccessData.username = kJson.JsonToString(kJson.JsonGetData(json, "username"));
                }
                catch (Exception exception)
                {
                    Debug.Log(exception);
                }
            }
            else
            {
                // Logs a download failure; the access data stays in its reset state.
                Debug.Log("Hiba történt a hozzáférési adatok letöltése közben.");
            }
        }
    }

    public virtual void OnReady()
    {
    }
}
