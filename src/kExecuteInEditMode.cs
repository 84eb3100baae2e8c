/*
 * Copies the screen size into static fields every frame, in edit mode too, so other code can read
 * them.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Teltatix Assets NG/Service/Utils/ExecuteInEditMode")]
public class kExecuteInEditMode : kAsset
{
[System.NonSerialized]
public static int screenWidth;
[System.NonSerialized]
public static int screenHeight;

public kExecuteInEditMode() {
}

public override void Update() {
	screenWidth = Screen.width;
	screenHeight = Screen.height;
}

public override void Main() {
}
}
