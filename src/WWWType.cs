/*
 * Serializable enum of six request kinds with fixed values 0 to 5, so reordering members keeps
 * stored numbers.
 */
using System;

using System.Security.Cryptography;
using System.Security.Principal;
using System.Net.Sockets;


using UnityEngine;

[Serializable]
public enum WWWType
{
	Text = 0,
	Image = 1,
	Movie = 2,
	Audio = 3,
	Raw = 4,
	Bundle = 5,
}
