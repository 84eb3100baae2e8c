/*
 * Serializable undo entry pairing the affected GameObjects with their drawing event type.
 */
using UnityEngine;
[System.Serializable]
public class DrawToolUndoStackEntity{
    public GameObject[] registeredObjects;
    public DrawToolDrawingEventType registeredEvent;
    /// <summary>
    /// Keeps the given array reference itself, not a copy.
    /// </summary>
    public DrawToolUndoStackEntity(GameObject[] o, DrawToolDrawingEventType e){
        registeredObjects = o;
        registeredEvent = e;
    }
}
