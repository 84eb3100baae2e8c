/*
 * kAsset component with no fields or behaviour of its own.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Test")]
public class kTest : kAsset
{
    public virtual void Main()
    {
    }
}
