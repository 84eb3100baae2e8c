/*
 * Serializable pair of fade distances, starting at an inner of 0.1 and an outer of 100.
 */
using System;

[Serializable]
public class FadeDistanceStruct : System.Object
{
	// Variables
	public float inner;
	public float outer;
	
	public FadeDistanceStruct()
	{
		inner = 0.1f;
		outer = 100.0f;
	}
}
