/// <summary>
/// The four directions a swipe can take.
/// </summary>
public enum SwipeDirection {
	LEFT,
	RIGHT,
	UP,
	DOWN
}
