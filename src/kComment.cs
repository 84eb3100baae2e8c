/*
 * Editor note component: keeps free text and draws a comment icon at its position among the scene
 * gizmos.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Comment")]
public class kComment : kAsset
{
    public string text;

    public kComment()
    {
        text = "Type your comment here...";
    }

    public override void OnDrawGizmos()
    {
        UnityEngine.Gizmos.DrawIcon(transform.position, "Gizmo Comment");
    }

    public virtual void Main()
    {
    }
}
