/*
 * Holds the loader's displayed object and its camera control.
 */
using System;

[Serializable]
public class LoaderObject : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject @object;

    public kCameraControl cameraControl;
}
