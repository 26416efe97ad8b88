// The host: registers the game's scenes and hands over to the engine stand-in's player loop, which reads
// typed commands from standard input or from the script file given.
public static class Program
{
	public static void Main(string[] args)
	{
		GameStart.Register();
		UnityEngine.Player.Play(GameStart.FirstScene, args);
	}
}
