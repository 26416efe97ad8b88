// Test-only host: the example's host on a device where purchases get paid and the offer wall has already
// awarded 250 Tapjoy points. Only the tests run it; nothing outside tests/ can switch these on.
public static class Program
{
	public static void Main(string[] args)
	{
		IABAndroid.testPurchasesSucceed = true;
		TapjoyPlugin.AwardTapPoints(250);
		GameStart.Register();
		UnityEngine.Player.Play(GameStart.FirstScene, args);
	}
}
