/*
 * Serializable holder for a drawn line: keypoints, dot and section transforms, and vertex and
 * triangle arrays.
 */
using UnityEngine;
[System.Serializable] public class DrawToolLineRendererStruct{
    public Vector3[] keypoints;
    public Transform[] dots;
    public Transform[] sections;
    public Vector3[] vertices;
    public Vector3[] triangles;
    /// <summary>
    /// Starts three arrays empty; vertices and triangles stay unassigned here.
    /// </summary>
    public DrawToolLineRendererStruct(){    
        keypoints = new Vector3[0];
        dots = new Transform[0];
        sections = new Transform[0];
    }
}
