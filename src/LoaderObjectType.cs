using System;

/// <summary>
/// The loader prefab's variant; its name ends the prefab's path.
/// </summary>
[Serializable]
public enum LoaderObjectType
{
	Default,
	Flat,
}
