/*
 * Serializable enum of four window layout data kinds; reordering members changes their implicit
 * numbers.
 */
using System;
using UnityEngine;

[Serializable]
public enum WindowLayoutDataType
{
	Content,
	Image,
	Label,
	Row,
}
