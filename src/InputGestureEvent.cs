/// <summary>
/// Raised by the touch input for each gesture it recognises.
/// </summary>
public class InputGestureEvent : GameEvent
{
	public eGestureType gesture;
	
	public InputGestureEvent( eGestureType eGesture )
	{
		gesture = eGesture;
	}
}
