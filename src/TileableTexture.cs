/*
 * Lane positions as bit flags that combine by bitwise OR, plus two loop types.
 */
using System;
using UnityEngine;

[Flags]
public enum LaneFlags
{
	/// <summary>
	/// Each value is a distinct power of two, so L1 with C gives 6.
	/// </summary>
	L2	= 1,
	L1	= 2,
	C	= 4,
	R1	= 8,
	R2	= 16
}

public enum LoopType
{
	loop = 0,
	pingPong = 1,
}
