/*
 * Stores a maximum shader LOD, defaulting to 200, and two ramp textures as inspector fields; its
 * Awake and Update bodies are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class _ShaderControl : MonoBehaviour
{
	public int maxShaderLOD;

	public Texture2D specularRamp;

	public Texture2D fresnelRamp;

	private int ms;

	private int fps;

	private int step;

	public _ShaderControl()
	{
		maxShaderLOD = 200;
	}

	public virtual void Awake()
	{
		// empty
	}

	public virtual void Update()
	{
		// empty
	}
}
