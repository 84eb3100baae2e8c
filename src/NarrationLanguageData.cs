/*
 * Serializable data for one narration language: its name, an audio clip and the phases that split
 * the clip. The second constructor turns a list of start times into phases, one per time, each a
 * stretch segment with its other fields at their default values.
 */
using System;
using System.Linq;
using UnityEngine;


[Serializable]
public class NarrationLanguageData
{
	[HideInInspector]
	public string name;
	public NarrationPhaseData[] phaseData = new NarrationPhaseData[0];
	[HideInInspector]
	public AudioClip audioClip;
	public AudioSource audioSource;
	[HideInInspector]
	public AnimationClip dummyAnimationClip;
	public NarrationLanguageData ( string _name, NarrationPhaseData[] _phaseData, AudioClip _audioClip ) {
		this.name = _name;
		phaseData = _phaseData;
		audioClip = _audioClip;
	}
	public NarrationLanguageData ( string _name, float[] _phaseArray, AudioClip _audioClip ) {
		this.name = _name;
		NarrationPhaseData[] phaseData = new NarrationPhaseData[0];
		int i;
		for( i = 0; i < _phaseArray.Length; ++i ) {
			phaseData = phaseData.Concat(new NarrationPhaseData[]{ new NarrationPhaseData(_phaseArray[i]) }).ToArray();
		}
		this.phaseData = phaseData;
		audioClip = _audioClip;
	}
}
[Serializable]
public class NarrationPhaseData
{
	[HideInInspector]
	public string name;
	public bool skip;
	public float from;
	public bool play;
	public NarrationPhaseSegmentType segmentType;
	public float length;
	public float speed;
	[HideInInspector]
	public bool lastPlay;
	/// <summary>
	/// Only the start time and the segment type are set; the flags stay false and length and speed
	/// stay 0.
	/// </summary>
	public NarrationPhaseData ( float _from ) {
		segmentType = NarrationPhaseSegmentType.Stretch;
		from = _from;
	}
}
