using UnityEngine;

/// <summary>
/// The project's start: builds the scenes in code and registers them, and the prefabs that the scripts load,
/// with the engine. The first scene loads BASE_SCENE and ANDROID_BASE by name.
/// </summary>
public static partial class GameStart
{
	public const string FirstScene = "PRELOADER";

	public static void Register()
	{
		RegisterPrefabs();
		Engine.RegisterScene(FirstScene, BuildFirstScene);
		Engine.RegisterScene("BASE_SCENE", BuildBaseScene);
		Engine.RegisterScene("ANDROID_BASE", BuildAndroidBase);
	}

	static void BuildBaseScene()
	{
		BuildWorld();
		BuildUI();
	}
}
