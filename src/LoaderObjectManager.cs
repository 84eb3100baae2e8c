/*
 * Builds the loader scene object from a Resources prefab and drives the camera transition into it.
 * Create loads and instantiates the prefab chosen by type and the logo flag, and fills the
 * LoaderObject references. DoFadeOut later reads the loader camera through k.loader and the object
 * from loaderObject, so Create must run first. DoFadeOut hides the interface and either fades over
 * a screenshot or places the loader camera to match the current view. Update then counts frames
 * toward swapping a dummy camera into the transition. Camera change callbacks fade the master
 * volume down when entering the loader camera and back when leaving it.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;

[Serializable]
[UnityEngine.ExecuteInEditMode]
public class LoaderObjectManager : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// These three ids are used by the no-argument Create overloads and are forwarded to SetupLogo.
    /// </summary>
    public string mainCategoryId;

    public string subCategoryId;

    public string projectId;

    /// <summary>
    /// The enum name becomes part of the prefab path in Create.
    /// </summary>
    public LoaderObjectType type;

    /// <summary>
    /// Inspector trigger: when set, the next Update clears it and calls Create once, in edit mode
    /// as well as play mode.
    /// </summary>
    public bool create;

    public LoaderObject loaderObject;

    public UnityEngine.GameObject loaderGameObject;

    public kCameraControl fadeOutCamera;

    /// <summary>
    /// Multiplies the current camera's field of view to get the loader camera's; 60 becomes 75.
    /// </summary>
    public float fieldOfViewScale = 1.25f;

    /// <summary>
    /// Overrides the speed of both the fading and the flying part of the perspective transition.
    /// </summary>
    public float transitionSpeed = 20;

    private object loaderObj;

    private string resourcePath;

    /// <summary>
    /// -1 means idle. DoFadeOut sets it to 3, and the third Update after that reaches 0 and tries
    /// the dummy swap. If no swap happens, the next Update tries once more at -1 and then stops.
    /// </summary>
    private int fadeOutDummySetCountdown;

    /// <summary>
    /// Volume saved on entering the loader camera and restored on leaving it; it starts at full
    /// volume.
    /// </summary>
    private float masterVolume;

    private float masterVolumeFrom;

    private float masterVolumeTo;

    /// <summary>
    /// True while a camera change involving the loader camera should blend the master volume.
    /// </summary>
    private bool masterVolumeInterpolation;

    public UnityEngine.Texture2D loaderScreenshotTexture;

    public LoaderObjectManager()
    {
        fadeOutDummySetCountdown = -1;
        masterVolume = 1f;
    }

    public virtual void Awake()
    {
        if (UnityEngine.Application.isPlaying)
        {
        }
    }

    public virtual void Start()
    {
        if (UnityEngine.Application.isPlaying)
        {
        }
    }

    public virtual void Update()
    {
        if (UnityEngine.Application.isPlaying)
        {
            UpdateFadeOutDummy();
            UpdateMasterVolume();
        }
        // Not limited to play mode, so the create flag also works in the editor.
        if (create)
        {
            create = false;
            Create();
        }
    }

    /// <summary>
    /// Only "Flat" and "Default" are recognised; any other string leaves type unchanged.
    /// </summary>
    public virtual void SetType(string typeString)
    {
        if (typeString == ("Flat"))
        {
            type = LoaderObjectType.Flat;
        }
        else if (typeString == ("Default"))
        {
            type = LoaderObjectType.Default;
        }
    }

    /// <summary>
    /// Stores the ids, then starts the coroutine overload below, which repeats the projectId
    /// assignment.
    /// </summary>
    public virtual void DoFadeOut(string _mainCategoryId, string _subCategoryId, string _projectId)
    {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        StartCoroutine(DoFadeOut(_projectId));
    }

    public virtual IEnumerator DoFadeOut(string _projectId)
    {
        projectId = _projectId;
        fadeOutCamera = k.loader.GetLoaderCamera();
        kCameraControl fromCamera = k.cameraManager.GetCurrentCamera();
        kCameraControl toCamera = fadeOutCamera;
        TransitionFadeSettings fadeSettings = new TransitionFadeSettings();
        // Screenshot path: the current view is frozen into a texture shown behind the loader
        // camera.
        if (k.cameraManager.GetLoaderCameraScreenshotFade())
        {
            k.virtualJoystick.SetVisible(false);
            // The joystick is hidden first, and the pixel read waits until the frame has finished
            // rendering.
            yield return new UnityEngine.WaitForEndOfFrame();
            // The active render texture is saved here and restored after the capture.
            UnityEngine.RenderTexture rendText = UnityEngine.RenderTexture.active;
            // The render texture is screen-sized with a 24-bit depth buffer; the current camera
            // renders into it once, manually.
            UnityEngine.RenderTexture targetTexture = new UnityEngine.RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 24, UnityEngine.RenderTextureFormat.Default);
            fromCamera.camera.targetTexture = targetTexture;
            UnityEngine.RenderTexture.active = fromCamera.camera.targetTexture;
            fromCamera.camera.Render();
            loaderScreenshotTexture = new UnityEngine.Texture2D(UnityEngine.Screen.width, UnityEngine.Screen.height, UnityEngine.TextureFormat.RGB24, true);
            // Reads from the active render texture, which is the camera target, and recalculates
            // mipmaps; Apply uploads the result.
            loaderScreenshotTexture.ReadPixels(new UnityEngine.Rect(0, 0, UnityEngine.Screen.width, UnityEngine.Screen.height), 0, 0, true);
            loaderScreenshotTexture.Apply();
            // The camera is detached from the temporary target before it is destroyed.
            fromCamera.camera.targetTexture = null;
            UnityEngine.Object.Destroy(targetTexture);
            UnityEngine.RenderTexture.active = rendText;
            fadeOutCamera.backgroundTexture = loaderScreenshotTexture;
            // Clearing only depth stops the camera from wiping the screen with a solid colour.
            fadeOutCamera.camera.clearFlags = UnityEngine.CameraClearFlags.Depth;
        }
        // Full screen is set, then the page, every active window and the watermark are hidden.
        k.control.SetFullScreen(true);
        k.pageManager.HidePage();
        kCustomWindow[] activeWindows = k.windowManager.GetActiveWindows();
        int activeWindowsIndex = 0;
        while (activeWindowsIndex < activeWindows.Length)
        {
            activeWindows[activeWindowsIndex].Hide();
            activeWindowsIndex++;
        }
        k.watermark.alpha = 0;
        if (k.cameraManager.GetLoaderCameraScreenshotFade())
        {
            fromCamera.backgroundTexture = loaderScreenshotTexture;
            // With a culling mask of 0 the current camera draws no objects, only the screenshot
            // background, until the switch.
            fromCamera.camera.cullingMask = 0;
            fromCamera.camera.clearFlags = UnityEngine.CameraClearFlags.Depth;
            k.cameraManager.Switch(toCamera.name, FadingMethod.CameraView);
        }
        else
        {
            FadingStruct fadingStruct = null;
            FlyingStruct flyingStruct = null;
            // Orthographic cameras get a plain fading switch with no flying part.
            if (fromCamera.camera.orthographic)
            {
                fadingStruct = k.cameraManager.CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
                k.cameraManager.CreateTransitionStruct(fromCamera, toCamera, TransitionType.Switch, fadingStruct, null, null, fadeSettings, null);
            }
            else
            {
                float fadeOutCameraTargetDistance = UnityEngine.Vector3.Distance(fadeOutCamera.transform.position, loaderObject.@object.transform.position);
                float fadeOutCameraViewHeight = 2f * UnityEngine.Mathf.Tan(fadeOutCamera.camera.fieldOfView * 0.5f * UnityEngine.Mathf.PI / 180) * fadeOutCameraTargetDistance;
                fadeOutCamera.camera.fieldOfView = fromCamera.camera.fieldOfView * fieldOfViewScale;
                // A camera without a target gets a new one placed straight ahead, so the distance
                // math below has a point to frame.
                if (!fromCamera.target)
                {
                    UnityEngine.GameObject newTargetObj = new UnityEngine.GameObject("newTargetObj");
                    fromCamera.target = newTargetObj.transform;
                    float averageTargetDistance = 1f;
                    kCameraFirstPerson cameraFirstPerson = (kCameraFirstPerson) fromCamera.gameObject.GetComponent(typeof(kCameraFirstPerson));
                    if (cameraFirstPerson && cameraFirstPerson.controller)
                    {
                        // First-person cameras use twice the controller height as the target
                        // distance.
                        averageTargetDistance = cameraFirstPerson.controller.height * 2;
                    }
                    else if (k.cameraManager)
                    {
                        // Otherwise the distance averages the camera-to-target distance of every
                        // managed camera that has a target, then scales it by 0.001.
                        float distanceSum = 0f;
                        int distanceCount = 0;
                        int camerasIndex = 0;
                        while (camerasIndex < k.cameraManager.cameras.Length)
                        {
                            if (k.cameraManager.cameras[camerasIndex].target)
                            {
                                distanceSum += UnityEngine.Vector3.Distance(k.cameraManager.cameras[camerasIndex].target.position, k.cameraManager.cameras[camerasIndex].transform.position);
                                distanceCount++;
                            }
                            camerasIndex++;
                        }
                        averageTargetDistance = distanceSum / distanceCount * 0.001f;
                    }
                    fromCamera.target.position = fromCamera.transform.position + fromCamera.transform.forward * averageTargetDistance;
                }
                // View height at distance d is 2·tan(fov/2)·d. The loader camera is backed off
                // from the target until its view height there matches. Example: fov 60 at distance
                // 10 gives a height of about 11.55; with a loader fov of 75 that needs a distance
                // of about 7.52.
                float menuCameraTargetDistance = UnityEngine.Vector3.Distance(fromCamera.transform.position, fromCamera.target.position);
                float viewHeight = 2f * UnityEngine.Mathf.Tan(fromCamera.camera.fieldOfView * 0.5f * UnityEngine.Mathf.PI / 180) * menuCameraTargetDistance;
                float fadeOutTargetDistance = viewHeight / (2f * UnityEngine.Mathf.Tan(fadeOutCamera.camera.fieldOfView * 0.5f * UnityEngine.Mathf.PI / 180));
                // The loader camera is placed behind the target along the current camera's forward
                // axis, with the same rotation.
                fadeOutCamera.transform.position = fromCamera.target.position - fromCamera.transform.forward * fadeOutTargetDistance;
                fadeOutCamera.transform.rotation = fromCamera.transform.rotation;
                // This runs after the pose is set and before the fading and flying structs are
                // built toward this camera.
                fadeOutCamera.UpdateCameraOriginals();
                fadingStruct = k.cameraManager.CreateFadingStruct(fromCamera, toCamera, FadingMethod.CameraView, fromCamera.fadingSpeed, null);
                flyingStruct = k.cameraManager.CreateFlyingStruct(fromCamera, toCamera, fromCamera.flyingSpeed, fromCamera.flyingInterpolation, fromCamera.flyingMethod, true);
                flyingStruct.speed = transitionSpeed;
                fadingStruct.speed = transitionSpeed;
                // FadingMatch combines the fade and the fly, both at transitionSpeed.
                k.cameraManager.CreateTransitionStruct(fromCamera, toCamera, TransitionType.FadingMatch, fadingStruct, flyingStruct, null, fadeSettings, null);
            }
        }
        // Arms the dummy camera swap, which UpdateFadeOutDummy runs from Update.
        fadeOutDummySetCountdown = 3;
        if (k.service.HasRenderPlayer() && loaderObject)
        {
            // When a render player exists, the loader is reparented under its object.
            loaderObject.transform.parent = k.service.GetRenderPlayerObject().transform;
        }
    }

    /// <summary>
    /// Params are from, to, method, flying, fading, and only the two cameras are used. The flag is
    /// cleared first so unrelated changes do not blend. Leaving the loader camera blends from the
    /// current volume back to the saved one. Entering it saves the current volume and blends toward
    /// 0.
    /// </summary>
    public virtual void OnBeforeCameraChange(object[] _params)
    {
        masterVolumeInterpolation = false;
        if (!k.audioListener)
        {
            UnityEngine.Debug.Log("!k.audioListener");
            return;
        }
        kCameraControl fromCamera = (kCameraControl) RuntimeServices.Coerce(_params[0], typeof(kCameraControl));
        kCameraControl toCamera = (kCameraControl) RuntimeServices.Coerce(_params[1], typeof(kCameraControl));
        CameraChangeMethod changeMethod = (CameraChangeMethod) _params[2];
        FlyingStruct flyingStruct = (FlyingStruct) RuntimeServices.Coerce(_params[3], typeof(FlyingStruct));
        FadingStruct fadingStruct = (FadingStruct) RuntimeServices.Coerce(_params[4], typeof(FadingStruct));
        if (fromCamera.name == kConstants.LOADER_CAMERA_OBJECT)
        {
            masterVolumeFrom = k.audioListener.GetMasterVolume();
            masterVolumeTo = masterVolume;
            masterVolumeInterpolation = true;
        }
        if (toCamera.name == kConstants.LOADER_CAMERA_OBJECT)
        {
            masterVolume = k.audioListener.GetMasterVolume();
            masterVolumeFrom = k.audioListener.GetMasterVolume();
            masterVolumeTo = 0;
            masterVolumeInterpolation = true;
        }
    }

    /// <summary>
    /// Snaps the volume to its target at the end of the change, in case the blend stopped short,
    /// and clears the flag.
    /// </summary>
    public virtual void OnCameraChanged(object[] _params)
    {
        if (!k.audioListener)
        {
            return;
        }
        kCameraControl fromCamera = (kCameraControl) RuntimeServices.Coerce(_params[0], typeof(kCameraControl));
        kCameraControl toCamera = (kCameraControl) RuntimeServices.Coerce(_params[1], typeof(kCameraControl));
        CameraChangeMethod changeMethod = (CameraChangeMethod) _params[2];
        FlyingStruct flyingStruct = (FlyingStruct) RuntimeServices.Coerce(_params[3], typeof(FlyingStruct));
        FadingStruct fadingStruct = (FadingStruct) RuntimeServices.Coerce(_params[4], typeof(FadingStruct));
        if (masterVolumeInterpolation)
        {
            k.audioListener.SetMasterVolume(masterVolumeTo);
            masterVolumeInterpolation = false;
        }
    }

    /// <summary>
    /// Blends by the transition's smoothTime; Mathf.Lerp clamps t to 0–1. For example, from 0.8 to
    /// 0 at 0.25 gives 0.6.
    /// </summary>
    public virtual void UpdateMasterVolume()
    {
        if (masterVolumeInterpolation && k.cameraManager)
        {
            TransitionStruct transitionStruct = k.cameraManager.GetCurrentTransition();
            if (transitionStruct != null)
            {
                k.audioListener.SetMasterVolume(UnityEngine.Mathf.Lerp(masterVolumeFrom, masterVolumeTo, transitionStruct.smoothTime));
            }
        }
    }

    /// <summary>
    /// If the running flight still moves the loader camera, a disabled dummy camera that draws
    /// nothing is swapped in as both the flight camera and the fader target. The loader camera is
    /// freed, its field of view is reset to 60, and its stored originals are refreshed.
    /// </summary>
    public virtual void UpdateFadeOutDummy()
    {
        if (fadeOutDummySetCountdown >= 0)
        {
            fadeOutDummySetCountdown--;
            if (fadeOutDummySetCountdown <= 0)
            {
                TransitionStruct transitionStruct = k.cameraManager.GetCurrentTransition();
                if (transitionStruct.flyingStruct != null && transitionStruct.flyingStruct.interpolatedCamera == fadeOutCamera)
                {
                    UnityEngine.GameObject dummyCameraObj = new UnityEngine.GameObject("_dummy_camera");
                    dummyCameraObj.AddComponent(typeof(UnityEngine.Camera));
                    dummyCameraObj.camera.enabled = false;
                    dummyCameraObj.camera.cullingMask = 0;
                    dummyCameraObj.camera.clearFlags = UnityEngine.CameraClearFlags.Depth;
                    kCameraFixed dummyCamera = (kCameraFixed) dummyCameraObj.AddComponent(typeof(kCameraFixed));
                    transitionStruct.flyingStruct.interpolatedCamera = dummyCamera;
                    transitionStruct.fader.targetCamera = dummyCamera;
                    fadeOutCamera.camera.fieldOfView = 60f;
                    fadeOutCamera.UpdateCameraOriginals();
                    if (fadeOutCamera.target)
                    {
                        fadeOutCamera.UpdateTargetOriginals();
                    }
                    // Stops the countdown so the swap happens at most once.
                    fadeOutDummySetCountdown = -1;
                }
            }
        }
    }

    /// <summary>
    /// The overloads default to the stored ids and to no logo.
    /// </summary>
    public virtual void Create()
    {
        Create(mainCategoryId, subCategoryId, projectId);
    }

    public virtual void Create(bool useLogo)
    {
        Create(mainCategoryId, subCategoryId, projectId, useLogo);
    }

    public virtual void Create(string _mainCategoryId, string _subCategoryId, string _projectId)
    {
        Create(_mainCategoryId, _subCategoryId, _projectId, false);
    }

    public virtual void Create(string _mainCategoryId, string _subCategoryId, string _projectId, bool useLogo)
    {
        mainCategoryId = _mainCategoryId;
        subCategoryId = _subCategoryId;
        projectId = _projectId;
        // The prefab is loaded only when no instance exists; later calls just send SetupLogo
        // again.
        if (!loaderGameObject)
        {
            // Without the logo variant, automatic rotation to every orientation is turned off.
            if (!useLogo)
            {
                UnityEngine.Screen.autorotateToPortrait = false;
                UnityEngine.Screen.autorotateToPortraitUpsideDown = false;
                UnityEngine.Screen.autorotateToLandscapeLeft = false;
                UnityEngine.Screen.autorotateToLandscapeRight = false;
            }
            // Path is LOADER_PREFAB, then the type name, then "Logo" if requested; Flat with a
            // logo gives LOADER_PREFAB + "FlatLogo".
            resourcePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition(kConstants.LOADER_PREFAB, type.ToString()), useLogo ? "Logo" : System.String.Empty);
            loaderObj = (UnityEngine.GameObject) UnityEngine.Resources.Load(resourcePath, typeof(UnityEngine.GameObject));
            // Falls back to the base prefab path when the specific variant is not found.
            if (!RuntimeServices.ToBool(loaderObj))
            {
                resourcePath = kConstants.LOADER_PREFAB;
                loaderObj = (UnityEngine.GameObject) UnityEngine.Resources.Load(resourcePath, typeof(UnityEngine.GameObject));
            }
            if (RuntimeServices.ToBool(loaderObj))
            {
                loaderGameObject = (UnityEngine.GameObject) UnityEngine.Object.Instantiate((UnityEngine.Object) loaderObj);
                // The first camera in the instance gets the constant depth, which sets its draw
                // order among cameras.
                loaderGameObject.GetComponentInChildren<UnityEngine.Camera>().depth = kConstants.MAX_FADER_RENDER_CAMERA_DEPTH;
                loaderGameObject.name = kConstants.LOADER_OBJECT;
                // A LoaderObject component is added if missing. Empty references are filled from
                // the child found by name and the first kCameraControl in the hierarchy.
                loaderObject = (LoaderObject) loaderGameObject.GetComponent(typeof(LoaderObject));
                if (loaderObject == null)
                {
                    loaderObject = (LoaderObject) loaderGameObject.AddComponent(typeof(LoaderObject));
                }
                if (loaderObject != null)
                {
                    if (loaderObject.@object == null)
                    {
                        loaderObject.@object = loaderGameObject.transform.Find(kConstants.LOADER_OBJECT_OBJECT).gameObject;
                    }
                    if (loaderObject.cameraControl == null)
                    {
                        loaderObject.cameraControl = (kCameraControl) loaderGameObject.transform.GetComponentInChildren(typeof(kCameraControl));
                    }
                }
            }
        }
        // DontRequireReceiver avoids an error when nothing handles SetupLogo; the fourth array
        // slot is null.
        loaderGameObject.SendMessage("SetupLogo", new string[] {_mainCategoryId, _subCategoryId, _projectId, null}, UnityEngine.SendMessageOptions.DontRequireReceiver);
    }

    public virtual kCameraControl GetLoaderCamera()
    {
        // Returns null until Create has set loaderObject.
        if (!loaderObject)
        {
            return null;
        }
        return loaderObject.cameraControl;
    }

    public virtual void Main()
    {
    }
}
