/*
 * Serializable enum of two menu panel positioning modes, numbered by declaration order.
 */
using System;
using UnityEngine;

[Serializable]
public enum VirtualCameraMenuPanelPositioningMode
{
    Orbit,
    FreeView,
}
