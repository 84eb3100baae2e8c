using System;

/// <summary>
/// A control button whose thumbnail kScreen scales on a later frame.
/// </summary>
[Serializable]
public class AsyncThumbnailScaleData
{
	public ControlButtonStruct controlButton;
	public int targetWidth;
	public int targetHeight;

	public AsyncThumbnailScaleData(ControlButtonStruct _controlButton, int _targetWidth, int _targetHeight)
	{
		controlButton = _controlButton;
		targetWidth = _targetWidth;
		targetHeight = _targetHeight;
	}
}
