/// <summary>
/// Raw gestures from the touch input. From raw_SwipeUp on they follow eEvalType's SwipeU to Tap, in
/// the same order, as EvalSystem casts one to the other.
/// </summary>
public enum eGestureType
{
	raw_SwipeUp,
	raw_SwipeDown,
	raw_SwipeLeft,
	raw_SwipeRight,
	raw_Tap
}
