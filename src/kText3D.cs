using System;
using UnityEngine;

/// <summary>
/// A label in the scene on a TextMesh; its collider, fitted to the shown text, takes the clicks.
/// </summary>
[Serializable]
[RequireComponent(typeof(TextMesh))]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Teltatix Assets NG/Text/Text3D")]
public class kText3D : kText
{
	protected override void ApplyText()
	{
		((TextMesh)GetComponent(typeof(TextMesh))).text = visible ? GetText() : string.Empty;
		UpdateCollider();
	}

	public virtual void UpdateCollider()
	{
		TextMesh textMesh = (TextMesh)GetComponent(typeof(TextMesh));
		BoxCollider boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		boxCollider.enabled = visible;
		boxCollider.size = new Vector3(textMesh.text.Length * textMesh.characterSize, textMesh.characterSize, 0.1f);
	}

	protected override Color GetColor()
	{
		return ((TextMesh)GetComponent(typeof(TextMesh))).color;
	}

	protected override void SetColor(Color color)
	{
		((TextMesh)GetComponent(typeof(TextMesh))).color = color;
	}

	protected override void RaiseClick(TextRegion region)
	{
		k.events.DoText3DClick(this, region);
	}

	/// <summary>
	/// The engine's message for a click on the collider.
	/// </summary>
	public virtual void OnMouseUpAsButton()
	{
		if (visible)
			Click(TextRegion.Text);
	}
}
