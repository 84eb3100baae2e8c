/*
 * kAsset component with a public integer and a method that returns 0 for any arguments.
 */
using System;

[Serializable]
[UnityEngine.AddComponentMenu("Teltatix Assets NG/Misc/Default")]
public class kDefault : kAsset
{
    public int foo;

    public virtual int Foo(int arg1, int arg2)
    {
        return 0;
    }

    public virtual void Main()
    {
    }
}
