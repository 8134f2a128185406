/*
 * A GameEvent subclass with an empty body, adding no fields or methods.
 */
using UnityEngine;

public class SwipeLaunchEvent : GameEvent
{
}
