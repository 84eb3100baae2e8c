/*
 * Declares a bar component with everything inherited from kBar.
 */
using System;
using UnityEngine;

[Serializable]
[AddComponentMenu("Teltatix Assets NG/Service/GUI/MenuButtonBar")]
public class kMenuButtonBar : kBar
{
}
