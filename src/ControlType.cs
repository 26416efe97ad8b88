/// <summary>
/// How the player steers. Buttons is the saved default; Options wraps round at All.
/// </summary>
public enum ControlType {
	Buttons,
	Accelerometer,
	Swipe,
	All
}
