using System;

/// <summary>
/// Where an ImageLoader entry is in its load.
/// </summary>
[Serializable]
public enum ImageLoadingState
{
	None,
	Started,
	Done,
	Error,
}
