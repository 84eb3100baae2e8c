/*
 * At start, passes the two configured event objects to a kCameraControl on the same GameObject,
 * one for minimum and one for maximum zoom overflow. If that component is absent, neither event is
 * passed.
 */
using System;

[Serializable]
public class CameraZoomOverflowSettings : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject overflowMinEvent;

    public UnityEngine.GameObject overflowMaxEvent;

    private kCameraControl cameraControl;

    public CameraZoomOverflowSettings()
    {
    }

    public virtual void Start()
    {
        cameraControl = (kCameraControl) gameObject.GetComponent(typeof(kCameraControl));
        if (cameraControl != null)
        {
            cameraControl.SetOverflowMinEvent(overflowMinEvent);
        }
        if (cameraControl != null)
        {
            cameraControl.SetOverflowMaxEvent(overflowMaxEvent);
        }
    }
}
