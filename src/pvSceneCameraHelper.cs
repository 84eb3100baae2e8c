/*
 * Before each cull, in edit mode too, publishes the attached camera's camera-to-world and
 * world-to-camera matrices as global shader matrices. It must sit on a Camera's object for
 * OnPreCull to run.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class pvSceneCameraHelper : MonoBehaviour
{
	public pvSceneCameraHelper()
	{
		// empty
	}

	public virtual void OnPreCull()
	{
		Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
		Shader.SetGlobalMatrix("_World2Camera", camera.worldToCameraMatrix);
	}
}
