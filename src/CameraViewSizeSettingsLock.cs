/*
 * Keeps cameras at configured view sizes while the editor is not playing. Awake and Update both
 * return at once in play mode and otherwise call UpdateViewSize, so the sizes are reapplied on
 * every editor update. For each settings entry, every listed camera gets that entry's view size.
 * The entry's name is then rebuilt as a readable label from the camera names and the size.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
[UnityEngine.ExecuteInEditMode]
public class CameraViewSizeSettingsLock : UnityEngine.MonoBehaviour
{
    public CameraViewSizeSettingsStruct[] viewSizeSettings;

    public CameraViewSizeSettingsLock()
    {
        // An empty array lets UpdateViewSize loop zero times when nothing has been configured.
        viewSizeSettings = new CameraViewSizeSettingsStruct[0];
    }

    public virtual void Awake()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
        UpdateViewSize();
    }

    public virtual void Update()
    {
        if (UnityEngine.Application.isPlaying)
        {
            return;
        }
        UpdateViewSize();
    }

    public virtual void UpdateViewSize()
    {
        int viewSizeSettingsIndex = 0;
        while (viewSizeSettingsIndex < viewSizeSettings.Length)
        {
            // Clearing the name first keeps the label from growing on each editor update; cameras
            // named A and B give "A B " followed by the view size.
            viewSizeSettings[viewSizeSettingsIndex].name = string.Empty;
            int camerasIndex = 0;
            while (camerasIndex < viewSizeSettings[viewSizeSettingsIndex].cameras.Length)
            {
                viewSizeSettings[viewSizeSettingsIndex].cameras[camerasIndex].SetViewSize(viewSizeSettings[viewSizeSettingsIndex].viewSize);
                viewSizeSettings[viewSizeSettingsIndex].name = RuntimeServices.op_Addition(viewSizeSettings[viewSizeSettingsIndex].name, RuntimeServices.op_Addition(viewSizeSettings[viewSizeSettingsIndex].cameras[camerasIndex].name, " "));
                camerasIndex++;
            }
            // The view size is appended once per entry, after every camera name has been added.
            viewSizeSettings[viewSizeSettingsIndex].name = RuntimeServices.op_Addition(viewSizeSettings[viewSizeSettingsIndex].name, viewSizeSettings[viewSizeSettingsIndex].viewSize);
            viewSizeSettingsIndex++;
        }
    }

    public virtual void Main()
    {
    }
}
