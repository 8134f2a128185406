/// <summary>
/// Base of every event raised through EventSystem; the event's type picks its listeners.
/// </summary>
public class GameEvent
{
	
}
