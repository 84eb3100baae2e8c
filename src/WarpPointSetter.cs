/*
 * Publishes warpTransform's position as the global shader vector _WarpPoint with w set to 1. It
 * does this every frame and whenever editor gizmos are drawn, so the value also updates outside
 * play mode.
 */
using System;
using UnityEngine;

[Serializable]
public class WarpPointSetter : MonoBehaviour
{
	public Transform warpTransform;

	public WarpPointSetter()
	{
	}

	public virtual void Update()
	{
		UpdateWarp();
	}

	public virtual void OnDrawGizmos()
	{
		UpdateWarp();
	}

	public virtual void UpdateWarp()
	{
		if (warpTransform)
		{
			// The position is local to warpTransform's parent, not in world space.
			Vector3 vector = warpTransform.localPosition;
			{
				Shader.SetGlobalVector("_WarpPoint", new Vector4(vector.x, vector.y, vector.z, 1f));
			}
		}
	}
}
