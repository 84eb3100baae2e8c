using System;

/// <summary>
/// What an undo step of the drawing tool undoes.
/// </summary>
[Serializable]
public enum DrawToolDrawingEventType
{
	Draw,
	Erase,
	Clear,
}
