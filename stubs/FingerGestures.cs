// Stand-in for FingerGestures, the Unity add-on that recognises swipes (global namespace), not the
// add-on itself: only the direction of a swipe. The host delivers a recognised swipe by calling
// GameProcess.Emit(direction, velocity).
public class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }
}
