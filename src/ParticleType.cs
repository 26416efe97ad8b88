/// <summary>
/// The particle effects ParticlesController keeps ready.
/// </summary>
public enum ParticleType {
	Coin,
	Scratch,
	CloseMiss,
	Heart
}
