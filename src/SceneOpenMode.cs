using System;

/// <summary>
/// Which open a scene access check goes on with.
/// </summary>
[Serializable]
public enum SceneOpenMode
{
	Default,
	Related,
	Menu3D,
	FromMenu3D,
}
