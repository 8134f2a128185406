/*
 * A serializable list of evaluation kinds: a random value, four swipes, a tap and three runner
 * readings.
 */
using UnityEngine;
using System;

[Serializable]
public enum eEvalType
{
	/// <summary>
	/// Values are implicit and count up from zero in this order.
	/// </summary>
	Random01,
	SwipeU,
	SwipeD,
	SwipeL,
	SwipeR,
	Tap,
	RunnerDistance,
	RunnerLane,
	RunnerTimeToLand
}
