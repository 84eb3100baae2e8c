using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/System/Screen")]
/// <summary>
/// Class to handle the screen unity class
/// </summary>
public class kScreen : kAsset {

	[NonSerialized]
	public static VirtualScreenRect rect = new VirtualScreenRect();
	
	
private VirtualScreenRect screenRectOffset = new VirtualScreenRect(0,4,-4,0);
	
	
private int lastVirtualScreenWidth;
	
	
private int lastVirtualScreenHeight;
	
	
private int lastPhysicalScreenWidth;
	
	
private int lastPhysicalScreenHeight;
	
	
private Texture2D screenshotTexture;
	
	
private VirtualScreenRect originalScreenRectOffset = new VirtualScreenRect();
	
	
private AsyncThumbnailScaleData[] asyncThumbnailScaleData= new AsyncThumbnailScaleData[0];
	
	
private ScreenOrientation originalScreenOrientation = ScreenOrientation.AutoRotation;
	
	
private bool scaleInProgress;
	
	
private bool screenOrientationLocked;
	
	
private float physicalSize;
	
	
private int originalWindowWidth;
	
	
private int originalWindowHeight;
	
	
private int lastWindowWidth;
	
	
private int lastWindowHeight;
	
	
private ScreenOrientation lastOrientation;
	
	
private float currentResolutionMultiplier = 1f;
	
	
private bool isRTL;
	
	
private kPage currentPage;
	
	
private float currentPageWidth;
	
	
private float toolBarHeight;
	
	
private float controlBarHeight;
	
	
private int left;
	
	
private int right;
	
	
private int top;
	
	
private int bottom;
	
	/// <summary>
/// Awake function, called at the starting at the very top of the script
/// </summary>
public override void  Awake (){
		
		// Get original values to know where to return
		originalWindowWidth = Screen.width;
		originalWindowHeight = Screen.height;
		lastWindowWidth = Screen.width;
		lastWindowHeight = Screen.height;
		originalScreenOrientation = Screen.orientation;
		originalScreenRectOffset = screenRectOffset;
		// The physical size is computed once, from the startup resolution, before any
		// SetResolution call changes it.
		CheckScreenPhysicalSize();
		lastOrientation = Screen.orientation;
		
		//Unlock rotation
		StartCoroutine_Auto(UnlockScreenOrientationForPhone());
	}

	/// <summary>
	/// Return the original size of the window (not full screen window)
	/// </summary>
	/// <returns>
	/// A <see cref="Vector2"/>
	/// </returns>
	public virtual Vector2 GetOriginalWindowSize (){
		return new Vector2 (originalWindowWidth, originalWindowHeight);
	}

	/// <summary>
	/// Scale correctly the window resolution based on the platform
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator SetResolution (){
		float lastWidth = Screen.width;
		float lastHeight = Screen.height;
		float origLandscapeWidth = originalWindowWidth;
		float origLandscapeHeight = originalWindowHeight;
		// If the original screen size was portrait, switch the screen width/height at start
		if ((originalScreenOrientation == ScreenOrientation.LandscapeLeft || originalScreenOrientation == ScreenOrientation.LandscapeRight) && 
				(Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown) ||
			(originalScreenOrientation == ScreenOrientation.Portrait || originalScreenOrientation == ScreenOrientation.PortraitUpsideDown) && 
				(Screen.orientation == ScreenOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeRight)){
			// Swaps the original width and height without a temporary when the current
			// orientation's axis differs from the one at startup. For example, 1280x800 becomes
			// 2080, then 1280, then 800, giving 800x1280.
			origLandscapeWidth = origLandscapeWidth + origLandscapeHeight;
			origLandscapeHeight = origLandscapeWidth - origLandscapeHeight;
			origLandscapeWidth = origLandscapeWidth - origLandscapeHeight;
		}
		
		// The divisors compound. Medium applies only the medium divisor. Low applies the medium
		// divisor first, then the low divisor only if the already-reduced pixel count still
		// reaches the low threshold.
		float resolutionDivisor = 1f;
		if (k.performance.GetLevel() == PerformanceLevel.Low || 
			k.performance.GetLevel() == PerformanceLevel.Medium) 
			if (origLandscapeWidth * origLandscapeHeight >= kConstants.QUALIY_SETTINGS_MEDIUM_PIXEL_COUNT) 
				resolutionDivisor *= kConstants.PERFORMANCE_MEDIUM_RESOLUTION_DIVISOR;
		if (k.performance.GetLevel() == PerformanceLevel.Low) 
			if (origLandscapeWidth / resolutionDivisor * (origLandscapeHeight / resolutionDivisor) >= kConstants.QUALIY_SETTINGS_LOW_PIXEL_COUNT) 
				resolutionDivisor *= kConstants.PERFORMANCE_LOW_RESOLUTION_DIVISOR;
		
		switch (k.performance.GetLevel()) {
			case PerformanceLevel.High : 
				Screen.SetResolution((int)origLandscapeWidth, (int)origLandscapeHeight, true);
				break;
			case PerformanceLevel.Medium :
				Screen.SetResolution((int)Mathf.Round(origLandscapeWidth / resolutionDivisor), (int)Mathf.Round(origLandscapeHeight /resolutionDivisor), true);
				break;
			case PerformanceLevel.Low : 
				Screen.SetResolution((int)Mathf.Round(origLandscapeWidth / resolutionDivisor), (int)Mathf.Round(origLandscapeHeight /resolutionDivisor), true);
				break;		
		}
		
		// Waits for the new resolution to take effect before comparing sizes. The skin is
		// recalculated only if the size actually changed.
		yield return new WaitForEndOfFrame();
		yield return StartCoroutine_Auto(kUtils.WaitFrames(5));
		if (lastWidth != Screen.width || lastHeight != Screen.height) k.skinManager.SetOptimalSkinSize();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void  Update (){
		UpdateVirtualScreenRect();
		// While locked, lastOrientation is not updated, so a rotation that happened during the
		// lock is reported once it is unlocked.
		if (!screenOrientationLocked && Screen.orientation != lastOrientation){
			k.events.DoScreenOrientationChanged(lastOrientation, Screen.orientation);
			lastOrientation = Screen.orientation;
			StartCoroutine_Auto(SetResolution());
		}
		UpdateAsyncThumbnailScale();
	}

	/// <summary>
	/// Update the virtual screen bounding rectangle, based on screen dimensions and UI elements size
	/// </summary>
	public virtual void  UpdateVirtualScreenRect (){
		isRTL = k.data.IsRightToLeft();
		currentPage = k.pageManager.GetCurrentPage();
		currentPageWidth = (currentPage != null && currentPage.enabled)?currentPage.GetVisibleWidth():0;
		toolBarHeight = (kService.toolBar.enabled)?kService.toolBar.GetVisibleHeight():0;
		controlBarHeight = (kService.controlBar.enabled)?kService.controlBar.GetVisibleHeight():0;
		
		// In right-to-left layouts the page occupies the left side, so it pushes the left edge;
		// otherwise it pulls the right edge in. All edges are clamped to the screen.
		left = (int)Mathf.Clamp(isRTL?currentPageWidth + screenRectOffset.left:0, 0, Screen.width);
		right = (int)Mathf.Clamp(isRTL?Screen.width:Screen.width-currentPageWidth + screenRectOffset.right, 0, Screen.width);
		top = (int)Mathf.Clamp((toolBarHeight) + screenRectOffset.top, 0, Screen.height);
		bottom = (int)Mathf.Clamp((Screen.height-controlBarHeight) + screenRectOffset.bottom, 0, Screen.height);
		
		rect.left = left;
		rect.right = right;
		rect.top = top;
		rect.bottom = bottom;
		// Abs keeps width and height non-negative even if the offsets and bars make the edges
		// cross.
		rect.width = Mathf.Abs(right-left);
		rect.height = Mathf.Abs(bottom-top);
		
		//Send events if needed
		if (kGlobals.sceneStarted){
			// A change of the virtual rect takes precedence and sends the event with false. A
			// physical-only change is reported with true only when the virtual size stayed the
			// same.
			if (lastVirtualScreenWidth != rect.width || lastVirtualScreenHeight != rect.height){
				k.events.DoScreenResize(rect, Screen.width, Screen.height, false);
				lastVirtualScreenWidth = rect.width;
				lastVirtualScreenHeight = rect.height;
			}
			else if (lastPhysicalScreenWidth != Screen.width || lastPhysicalScreenHeight != Screen.height){
				k.events.DoScreenResize(rect, Screen.width, Screen.height, true);
				lastPhysicalScreenWidth = Screen.width;
				lastPhysicalScreenHeight = Screen.height;
			}
		} else {
			// Before the scene starts, the current sizes are only recorded as the baseline, so the
			// first frames after start do not send a resize.
			lastVirtualScreenWidth = rect.width;
			lastVirtualScreenHeight = rect.height;
			lastPhysicalScreenWidth = Screen.width;
			lastPhysicalScreenHeight = Screen.height;
		}
	}

	/// <summary>
	/// Create Screenshot texture, eventually scaling to the new size
	/// and send screenshot event
	/// </summary>
	/// <param name="width">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="height">
	/// A <see cref="System.Int32"/>
	/// </param>
	public virtual void  TakeScreenshot (int width, int height){
		ClearScreenshotTexture();
		// The texture is produced by a coroutine that yields before creating it, so the event is
		// sent there, once the texture exists.
		StartCoroutine_Auto(CreateScreenshotTexture(width, height));
	}

	/// <summary>
	/// Same as TakeScreenshot(int width, int height), but with default 0, 0
	/// so that takes a screenshot with normal screen size (no scaling)
	/// </summary>
	public virtual void  TakeScreenshot (){
		TakeScreenshot(0, 0);
	}

	/// <summary>
	/// Copy the windows screen pixels to a texture
	/// </summary>
	/// <param name="width">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="height">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator  CreateScreenshotTexture (int width, int height){
		// ReadPixels must run after rendering finishes, hence the wait for end of frame.
		yield return new WaitForEndOfFrame();
		// Mipmaps are created so ScaleTexture can read the lower mip levels of a screenshot.
		screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, true);
		screenshotTexture.ReadPixels(new Rect(0,0,Screen.width, Screen.height), 0, 0, true);
		var x = 0;
		while (x < Screen.width){
			var y = 0;
			while (y < Screen.height){
				Color pixel = screenshotTexture.GetPixel(x, y);
				// Forces every pixel opaque, so the screenshot does not carry the frame buffer's
				// alpha.
				pixel.a = 1f;
				screenshotTexture.SetPixel(x,y,pixel);
				y++;
			}
			x++;
		}
		screenshotTexture.Apply(true);
		// Zero or negative sizes keep the full screen resolution.
		if (width > 0 && height > 0) {
			var fullTexture = screenshotTexture;
			screenshotTexture = ScaleTexture(screenshotTexture, width, height);
			if (fullTexture != screenshotTexture) Destroy(fullTexture);
		}
		k.events.DoScreenshot(screenshotTexture);
	}

	/// <summary>
	/// Return the latest screenshot taken
	/// </summary>
	/// <returns>
	/// A <see cref="Texture2D"/>
	/// </returns>
	public virtual Texture2D  GetScreenshotTexture (){
		return screenshotTexture;
	}

	/// <summary>
	/// Clears the screenshot texture.
	/// </summary>
	public virtual void  ClearScreenshotTexture (){
		if (screenshotTexture) Destroy(screenshotTexture);
		screenshotTexture = null;
	}

	/// <summary>
	/// Lock the screen orientation to LandscapeLeft
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator  LockScreenOrientation (){
		Debug.Log("ScreenOrientation Locked");
		yield return new WaitForEndOfFrame();
		screenOrientationLocked = true;
		// An already landscape device keeps its current side; only portrait is forced to
		// LandscapeLeft.
		if (Screen.orientation != ScreenOrientation.LandscapeLeft && Screen.orientation != ScreenOrientation.LandscapeRight) Screen.orientation = ScreenOrientation.LandscapeLeft;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.autorotateToLandscapeLeft = false;
		Screen.autorotateToLandscapeRight = false;
	}

	/// <summary>
	/// Unlocks the screen orientation.
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator  UnlockScreenOrientation (){
		Debug.Log("ScreenOrientation unLocked");
		yield return new WaitForEndOfFrame();
		screenOrientationLocked = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// Unlocks the screen orientation.
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator  UnlockScreenOrientationForPhone (){
		Debug.Log("ScreenOrientation unLocked");
		yield return new WaitForEndOfFrame();
		screenOrientationLocked = false;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.orientation = ScreenOrientation.AutoRotation;
	}

	/// <summary>
	/// Is this device a tablet or a phone
	/// </summary>
	/// <returns>
	/// A <see cref="bool"/>
	/// </returns>
	public virtual bool  IsDeviceTablet (){
		// Depends on the size computed in Awake; it returns zero-based results if queried before
		// Awake.
		return (GetScreenPhysicalSize() >= kConstants.TABLET_MINIMUM_PHYSICAL_SCREEN_SIZE);
	}

	/// <summary>
	/// Return the physical size of the screen
	/// </summary>
	/// <returns>
	/// A <see cref="System.Single"/>
	/// </returns>
	public virtual float  GetScreenPhysicalSize (){
		return physicalSize;
	}

	/// <summary>
	/// Try to compute the physical size of the screen
	/// </summary>
	public virtual void  CheckScreenPhysicalSize (){
		// Diagonal in pixels, taken from the current resolution at call time. Calling this after
		// SetResolution would change the result.
		var diag = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
		try {
			var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			var displayMetrics = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getApplicationContext").Call<AndroidJavaObject>("getResources").Call<AndroidJavaObject>("getDisplayMetrics");
			var xdpi = displayMetrics.Get<float>("xdpi");
			var ydpi = displayMetrics.Get<float>("ydpi");
			var densityDpi = displayMetrics.Get<int>("densityDpi");
			
			// Averages two estimates in inches: one from Unity's dpi, and one from the mean of the
			// Android xdpi, ydpi, densityDpi and Unity's dpi. For 1920x1080 the diagonal is about
			// 2203 px, and at 320 dpi that is about 6.9 inches.
			var size1 = diag / Screen.dpi;
			var size2 = diag / ((xdpi + ydpi + (float)densityDpi + Screen.dpi) / 4f);
			physicalSize = (size1 + size2) / 2f;
		} catch (Exception) {
			// Used when the Android calls throw, such as on other platforms. A dpi of 1 or less is
			// treated as unknown and replaced by 160.
			physicalSize = diag / (Screen.dpi <= 1?160:Screen.dpi);
		}
	}

	/// <summary>
	/// Switch to fullscreen mode
	/// </summary>
	/// <param name="_state">
	/// A <see cref="System.Boolean"/>
	/// </param>
	public virtual void  SwitchToFullScreen (bool _state){
		kGlobals.fullScreen = _state;
		Screen.fullScreen = _state;
	}

	/// <summary>
	/// Function to scale a texture to the given size
	/// </summary>
	/// <param name="source">
	/// A <see cref="Texture2D"/>
	/// </param>
	/// <param name="targetWidth">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="targetHeight">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <returns>
	/// A <see cref="Texture2D"/>
	/// </returns>
	public virtual Texture2D  ScaleTexture (Texture2D source, int targetWidth, int targetHeight){
		return ScaleTexture(source, targetWidth, targetHeight, true);
	}

	public virtual void  UpdateAsyncThumbnailScale (){
		// One queued thumbnail is scaled a frame and put back on its button.
		if (asyncThumbnailScaleData.Length == 0) return;
		AsyncThumbnailScaleData data = asyncThumbnailScaleData[0];
		asyncThumbnailScaleData = kUtils.RemoveItemFromArrayAtIndex(asyncThumbnailScaleData, 0);
		data.controlButton.thumbnail = ScaleTexture(data.controlButton.thumbnail, data.targetWidth, data.targetHeight, false);
	}

	/// <summary>
	/// Queue an async scale of a texture
	/// </summary>
	/// <param name="controlButtonStruct">
	/// A <see cref="ControlButtonStruct"/>
	/// </param>
	/// <param name="targetWidth">
	/// A <see cref="System.Int32"/>
	/// </param>
	/// <param name="targetHeight">
	/// A <see cref="System.Int32"/>
	/// </param>
	public virtual void  AsyncScaleThumbnail (ControlButtonStruct controlButtonStruct, int targetWidth, int targetHeight){
		// Appends by creating a new array, so each call costs a copy of the whole queue.
		asyncThumbnailScaleData = (AsyncThumbnailScaleData[])Boo.Lang.Runtime.RuntimeServices.AddArrays(typeof(AsyncThumbnailScaleData), asyncThumbnailScaleData, new AsyncThumbnailScaleData[]{new AsyncThumbnailScaleData(controlButtonStruct, targetWidth, targetHeight)});
	}

	/// <summary>
	/// Scales a texture.
	/// </summary>
	/// <returns>
	/// The texture.
	/// </returns>
	public virtual Texture2D ScaleTexture (Texture2D source, int targetWidth, int targetHeight, bool isScreenshot){
		Texture2D result; 
		// Returns the same instance, not a copy, when the size already matches. Callers must not
		// destroy the source separately in that case.
		if (source && targetWidth > 0 && targetHeight > 0 && source.width == targetWidth && source.height == targetHeight) result = source;
		else{
			Texture2D scaledTexture = null;
			if (source && targetWidth > 0 && targetHeight > 0) {
				scaledTexture = new Texture2D(targetWidth, targetHeight, source.format, true);
				var pixels = scaledTexture.GetPixels(0);
				var incX = 1f / targetWidth;
				var incY = 1f / targetHeight;
				var xOffset = 1f / source.width;
				var yOffset = 1f / source.height;
				Color32[] data = null;
				// When enlarging on either axis the offsets are zero, so all nine samples hit the
				// same point and the result is plain bilinear.
				if (targetWidth >= source.width || targetHeight >= source.height) {xOffset = 0f; yOffset = 0f;}
				else if (targetWidth < (source.width / 8f) && targetHeight < (source.height / 8f)) {
					// Only screenshots are resized, because reading mip levels 3, 2 or 1 needs the
					// mipmaps created in CreateScreenshotTexture. Other textures get mip 0 written
					// back at their own size.
					if (isScreenshot) {
						data = source.GetPixels32(3);
						source.Resize((int)(source.width / 8f), (int)(source.height / 8f), source.format, true);
					} else data = source.GetPixels32(0);
					source.SetPixels32(data, 0);
				} else if (targetWidth < (source.width / 4f) && targetHeight < (source.height / 4f)) {
					if (isScreenshot) {
						data = source.GetPixels32(2);
						source.Resize((int)(source.width / 4f), (int)(source.height / 4f), source.format, true);
					} else data = source.GetPixels32(0);
					source.SetPixels32(data, 0);
				} else if (targetWidth < (source.width / 2f) && targetHeight < (source.height / 2f)) {
					if (isScreenshot) {
						data = source.GetPixels32(1);
						source.Resize((int)(source.width / 2f), (int)(source.height / 2f), source.format, true);
					} else data = source.GetPixels32(0);
					source.SetPixels32(data, 0);
				}
				var index = 0;
				while (index < pixels.Length) {
					// Takes nine bilinear samples in a 3x3 grid around the target pixel, spaced
					// one source texel apart.
					var p1 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) - xOffset, incY * Mathf.Floor(index / (int)targetWidth) - yOffset);
					var p2 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) - 0, incY * Mathf.Floor(index / (int)targetWidth) - yOffset);
					var p3 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) + xOffset, incY * Mathf.Floor(index / (int)targetWidth) - yOffset);
					var p4 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) - xOffset, incY * Mathf.Floor(index / (int)targetWidth) + 0);
					var p5 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) + 0, incY * Mathf.Floor(index / (int)targetWidth) + 0);
					var p6 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) + xOffset, incY * Mathf.Floor(index / (int)targetWidth) + 0);
					var p7 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) - xOffset, incY * Mathf.Floor(index / (int)targetWidth) + yOffset);
					var p8 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) + 0, incY * Mathf.Floor(index / (int)targetWidth) + yOffset);
					var p9 = source.GetPixelBilinear(incX * (float)(index % (int)targetWidth) + xOffset, incY * Mathf.Floor(index / (int)targetWidth) + yOffset);
					// Weights are center 1, edges 2 and corners 1, so 4 corners + 4×2 edges + 1
					// center gives the divisor of 13.
					var r = (p1.r+p2.r+p3.r+p4.r+p5.r+p6.r+p7.r+p8.r+p9.r+p2.r+p4.r+p6.r+p8.r) / 13f;
					var g = (p1.g+p2.g+p3.g+p4.g+p5.g+p6.g+p7.g+p8.g+p9.g+p2.g+p4.g+p6.g+p8.g) / 13f;
					var b = (p1.b+p2.b+p3.b+p4.b+p5.b+p6.b+p7.b+p8.b+p9.b+p2.b+p4.b+p6.b+p8.b) / 13f;
					var a = (p1.a+p2.a+p3.a+p4.a+p5.a+p6.a+p7.a+p8.a+p9.a+p2.a+p4.a+p6.a+p8.a) / 13f;
					pixels[index] = new Color(r, g, b, a);
					index++;
				}
				scaledTexture.SetPixels(pixels, 0);
				scaledTexture.Apply();
			}
			// Null when the source is missing or either target dimension is zero or negative.
			result = scaledTexture;
		}
		return result;
	}

	/// <summary>
	/// Called when the current skin has changed
	/// </summary>
	public override void  OnSkinChanged (){
		// Always scales from the offsets captured in Awake, so repeated skin changes do not
		// compound.
		screenRectOffset = new VirtualScreenRect((int)Mathf.Floor(originalScreenRectOffset.left * kGlobals.skinSize), 
												 (int)Mathf.Floor(originalScreenRectOffset.right * kGlobals.skinSize), 
												 (int)Mathf.Floor(originalScreenRectOffset.top * kGlobals.skinSize), 
												 (int)Mathf.Floor(originalScreenRectOffset.bottom * kGlobals.skinSize));
	}

	/// <summary>
	/// Called when related menu is executing
	/// </summary>
	public override void  OnExecuteRelated (){
		SwitchToFullScreen(false);
	}

	/// <summary>
	/// Called when 3Dmenu is executing
	/// </summary>
	public override void  OnExecuteMenu3D (){
		SwitchToFullScreen(false);
	}

	public override void  Main (){
	}
}
