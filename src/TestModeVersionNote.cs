using System;

/// <summary>
/// A version line of the test mode overlay, kept per owner.
/// </summary>
[Serializable]
public class TestModeVersionNote
{
	public object owner;
	public string name;
	public string version;

	public TestModeVersionNote(object _owner, string _name, string _version)
	{
		owner = _owner;
		name = _name;
		version = _version;
	}
}
