/*
 * Runs on Awake and again every frame. For each listed platform that equals the running one, it
 * enables, disables or destroys the listed behaviours and game objects, optionally including this
 * object. The enable and disable effects depend on the quality filter at the same index as the
 * matched platform, checked against the current quality level. Destroy ignores the filter.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class PlatformDependentBehaviour : MonoBehaviour
{
	public RuntimePlatform[] platforms;

	public GameObject[] affectedGameObjects;

	public Behaviour[] affectedBehaviours;

	public PlatformDependentBehaviourEffect effect;

	/// <summary>
	/// Parallel to platforms: entry i filters platform i, so it needs at least as many entries as
	/// platforms.
	/// </summary>
	public PlatformDependentBehaviourQuality[] qualityFilter;

	public bool isThisGameObjectAffected;

	public PlatformDependentBehaviour()
	{
		platforms = new RuntimePlatform[0];
		// The default arrays hold one null slot, which the loops skip.
		affectedGameObjects = new GameObject[1];
		affectedBehaviours = new Behaviour[1];
		effect = PlatformDependentBehaviourEffect.disable;
		isThisGameObjectAffected = true;
	}

	public void Awake()
	{
		DoBehaving();
	}

	public void Update()
	{
		DoBehaving();
	}

	public virtual void DoBehaving()
	{
		for (int i = 0; i < platforms.Length; i++)
		{
			if (Application.platform != platforms[i])
			{
				continue;
			}
			int j = 0;
			while (j < affectedBehaviours.Length)
			{
				if (affectedBehaviours[j])
				{
					switch (effect)
					{
					case PlatformDependentBehaviourEffect.enable:
						// enable turns the behaviour on only when quality matches and off
						// otherwise; disable does the reverse.
						affectedBehaviours[j].enabled = IsQualityMatch(qualityFilter[i]);
						break;
					case PlatformDependentBehaviourEffect.disable:
						affectedBehaviours[j].enabled = !IsQualityMatch(qualityFilter[i]);
						break;
					case PlatformDependentBehaviourEffect.destroy:
						// Destroyed components then compare as null, so the null check skips them
						// on later frames.
						UnityEngine.Object.DestroyImmediate(affectedBehaviours[j]);
						break;
					}
				}
				j++;
			}
			GameObject[] gameObjects = affectedGameObjects;
			if (isThisGameObjectAffected)
			{
				// Builds a new array with this object appended on each call; the serialized field
				// itself is unchanged.
				gameObjects = (GameObject[])RuntimeServices.AddArrays(typeof(GameObject), gameObjects, new GameObject[1] { gameObject });
			}
			int k = 0;
			while (k < gameObjects.Length)
			{
				if (!gameObjects[k])
				{
					k++;
					continue;
				}
				switch (effect)
				{
				case PlatformDependentBehaviourEffect.enable:
					// Deactivating this object stops its Update, so the check does not run again
					// until the object is reactivated.
					gameObjects[k].SetActive(IsQualityMatch(qualityFilter[i]));
					break;
				case PlatformDependentBehaviourEffect.disable:
					gameObjects[k].SetActive(!IsQualityMatch(qualityFilter[i]));
					break;
				case PlatformDependentBehaviourEffect.destroy:
					UnityEngine.Object.DestroyImmediate(gameObjects[k]);
					break;
				}
				k++;
			}
		}
	}

	public virtual bool IsQualityMatch(PlatformDependentBehaviourQuality q)
	{
		// Only quality levels 1, 3 and 5 count as low, medium and high, and any other level
		// matches only anyQuality. Level 3 matches medium, mediumAndHigh and mediumAndLow.
		return q switch
		{
			PlatformDependentBehaviourQuality.anyQuality => true, 
			PlatformDependentBehaviourQuality.mediumAndHigh => QualitySettings.GetQualityLevel() == 5 || QualitySettings.GetQualityLevel() == 3, 
			PlatformDependentBehaviourQuality.mediumAndLow => QualitySettings.GetQualityLevel() == 1 || QualitySettings.GetQualityLevel() == 3, 
			PlatformDependentBehaviourQuality.medium => QualitySettings.GetQualityLevel() == 3, 
			PlatformDependentBehaviourQuality.high => QualitySettings.GetQualityLevel() == 5, 
			PlatformDependentBehaviourQuality.low => QualitySettings.GetQualityLevel() == 1, 
			_ => false, 
		};
	}
}
