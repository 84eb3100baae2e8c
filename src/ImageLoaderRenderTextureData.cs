using System;
using UnityEngine;

/// <summary>
/// A built-in render texture and the camera rendering into it; UpdateSize makes it again at the
/// skin's scale of its original size.
/// </summary>
[Serializable]
public class ImageLoaderRenderTextureData
{
	public RenderTexture renderTexture;
	public Camera camera;
	public int index;
	public int originalWidth;
	public int originalHeight;

	public ImageLoaderRenderTextureData(Texture _texture, Camera _camera, int _index)
	{
		renderTexture = (RenderTexture)_texture;
		camera = _camera;
		index = _index;
		originalWidth = _texture.width;
		originalHeight = _texture.height;
	}

	public virtual void UpdateSize(float skinSize)
	{
		RenderTexture resized = new RenderTexture(Mathf.RoundToInt(originalWidth * skinSize), Mathf.RoundToInt(originalHeight * skinSize), renderTexture.depth, renderTexture.format);
		resized.name = renderTexture.name;
		if (camera)
			camera.targetTexture = resized;
		renderTexture.Release();
		renderTexture = resized;
	}
}
