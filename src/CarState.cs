/// <summary>
/// A car's steering state; PlayerAI and PoliceAI do arithmetic on the values.
/// </summary>
public enum CarState {
	forward = 0,
	turningLeft = 1,
	turningRight = 2
}
