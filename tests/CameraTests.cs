/*
 * Checks camera changes and zoom limits on kCameraFixed cameras added to a scene started with
 * standard data. A Recorder captures OnBeforeCameraChange and OnCameraChanged with the old camera,
 * new camera, method and transition data. Each frame works out to 1/32 s: in Match, 16 frames give
 * half of a one-unit flight at one unit per second. In the fade, 4 frames at speed 4 likewise
 * reach 0.5.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests
{
	static kCameraControl AddCamera(string name, Vector3 position, float yaw)
	{
		GameObject cameraObject = new GameObject(name);
		cameraObject.transform.position = position;
		cameraObject.transform.rotation = Quaternion.Euler(0f, yaw, 0f);
		// The fixed camera component is added and returned as its kCameraControl base.
		return (kCameraControl)cameraObject.AddComponent(typeof(kCameraFixed));
	}

	[Fact]
	public void MatchFliesToTheCameraAndSwitchCutsToIt()
	{
		Scene.Start(Scene.StandardData());
		kCameraControl main = k.cameraManager.GetCurrentCamera();
		kCameraControl side = AddCamera("Side", new Vector3(1f, 0f, 0f), 90f);
		Recorder recorder = Recorder.Add();

		k.cameraManager.Match("Side");
		object[] before = recorder.Of("OnBeforeCameraChange").Single();
		Assert.Equal(new object[] { main, side, CameraChangeMethod.Match }, before.Take(3));
		FlyingStruct flying = (FlyingStruct)before[3];
		Assert.Null(before[4]);
		// One scene unit per second over a flight of one unit: half-way after half a second.
		Scene.Frames(16);
		Assert.Equal(0.5f, k.cameraManager.GetCurrentTransition().smoothTime, 3);
		// Mid-flight the target camera's own transform holds the blended pose. By these numbers, x
		// 0.5 and yaw 45 lie halfway from the origin at yaw 0 to its own pose, while main stays
		// current.
		Assert.Equal(new Vector3(0.5f, 0f, 0f), side.transform.position);
		Assert.Equal(45f, side.transform.eulerAngles.y, 1);
		Assert.Same(main, k.cameraManager.GetCurrentCamera());
		Scene.Frames(16);
		Assert.Null(k.cameraManager.GetCurrentTransition());
		Assert.Same(side, k.cameraManager.GetCurrentCamera());
		Assert.Equal(new object[] { main, side, CameraChangeMethod.Match, flying, null }, recorder.Of("OnCameraChanged").Single());
		// Once the change finishes, the previous camera's Camera component is disabled.
		Assert.False(main.camera.enabled);

		// Switch takes an index and cuts at once with no flight data. Index 3 reaching side
		// depends on the cameras the standard data creates.
		k.cameraManager.Switch(0);
		Assert.Same(main, k.cameraManager.GetCurrentCamera());
		Assert.Equal(new object[] { side, main, CameraChangeMethod.Switch, null, null }, recorder.Of("OnCameraChanged").Last());
		k.cameraManager.Switch(3);
		Assert.Same(side, k.cameraManager.GetCurrentCamera());
	}

	[Fact]
	public void AFadingTransitionStepsByItsSpeed()
	{
		Scene.Start(Scene.StandardData());
		kCameraControl main = k.cameraManager.GetCurrentCamera();
		kCameraControl side = AddCamera("Side", Vector3.one, 0f);
		FadingStruct fading = k.cameraManager.CreateFadingStruct(main, side, FadingMethod.CameraView, 4f, null);
		TransitionStruct transition = k.cameraManager.CreateTransitionStruct(main, side, TransitionType.FadingSwitch, fading, null, null, new TransitionFadeSettings(), null);
		Assert.Same(transition, k.cameraManager.GetCurrentTransition());
		Scene.Frames(4);
		// Fade worked through: 4 frames × 1/32 s × speed 4 = 0.5, and alpha follows smoothTime. A
		// fade leaves the side camera where it stands.
		Assert.Equal(0.5f, transition.smoothTime, 3);
		Assert.Equal(0.5f, fading.alpha, 3);
		Assert.Equal(Vector3.one, side.transform.position);
		Scene.Frames(4);
		Assert.Same(side, k.cameraManager.GetCurrentCamera());
	}

	[Fact]
	public void ZoomStaysWithinTheLimitsAndReportsOverflows()
	{
		Scene.Start(Scene.StandardData());
		GameObject minEvent = new GameObject("Too close"), maxEvent = new GameObject("Too far");
		// The overflow events start inactive, so becoming active shows that a limit was hit.
		minEvent.SetActive(false);
		maxEvent.SetActive(false);
		kCameraControl zoomed = AddCamera("Zoomed", Vector3.zero, 0f);
		CameraZoomOverflowSettings overflow = (CameraZoomOverflowSettings)zoomed.gameObject.AddComponent(typeof(CameraZoomOverflowSettings));
		overflow.overflowMinEvent = minEvent;
		overflow.overflowMaxEvent = maxEvent;
		Scene.Frames(1);

		zoomed.zoomMethod = ZoomMethod.FieldOfView;
		zoomed.viewSizeMin = 20f;
		zoomed.viewSizeMax = 80f;
		// The field of view starts at 60, and Zoom subtracts from it: 60 − 10 = 50. Then 50 − 50 =
		// 0 clamps to the minimum of 20 and fires the min event, and 20 + 100 = 120 clamps to 80
		// and fires the max event.
		zoomed.Zoom(10f);
		Assert.Equal(50f, zoomed.camera.fieldOfView);
		Assert.False(minEvent.activeSelf || maxEvent.activeSelf);
		zoomed.Zoom(50f);
		Assert.Equal(20f, zoomed.camera.fieldOfView);
		Assert.True(minEvent.activeSelf);
		zoomed.Zoom(-100f);
		Assert.Equal(80f, zoomed.camera.fieldOfView);
		Assert.True(maxEvent.activeSelf);

		zoomed.zoomMethod = ZoomMethod.Orthographic;
		// The orthographic size starts at 5 and Zoom(-16) gives 21, which lies inside the 20–80
		// limits.
		zoomed.Zoom(-16f);
		Assert.Equal(21f, zoomed.camera.orthographicSize);
		zoomed.zoomMethod = ZoomMethod.Position;
		zoomed.target = new GameObject("Target").transform;
		zoomed.target.position = new Vector3(0f, 0f, 30f);
		// Position zoom moves the camera toward the target at z 30 by the given amount, ending at
		// z 5. SetViewSize(40) then sets the distance to the target, which gives z = 30 − 40 =
		// −10.
		zoomed.Zoom(5f);
		Assert.Equal(new Vector3(0f, 0f, 5f), zoomed.transform.position);
		zoomed.SetViewSize(40f);
		Assert.Equal(new Vector3(0f, 0f, -10f), zoomed.transform.position);
	}
}
