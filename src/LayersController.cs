/// <summary>
/// The layer numbers the scenes use.
/// </summary>
public static class LayersController {
	public enum Layers {
		TrackCoins = 8,
		BonusRoulette = 9,
		Coins50 = 10,
		PlayerHP = 11,
		Traffic = 12,
		ChasingPolice = 13,
		RoadTiles = 14,
		Police = 15,
		OilSpill = 16,
		Magnetic = 17
	}
}
