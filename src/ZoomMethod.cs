/*
 * Serializable enum of three zoom methods, with implicit values 0, 1 and 2.
 */
using UnityEngine;

[System.Serializable]
public enum ZoomMethod
{
    Position,
    FieldOfView,
    Orthographic
}
