// Stand-in for the device the game runs on: the host's player loop, which reads typed commands (wait, click,
// press, release, slide, check, touch, swipe, tilt, background, foreground, show, where, quit) and turns them
// into frames, touches and taps. Not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Turns the host's arguments and typed commands into frames and input for the engine loop.
	/// --seed, --prefs and --screen values are handed on through environment variables that
	/// Settings.Int reads back, and any other argument is taken as the script path. The first scene
	/// is then built and each input line is split into words: blank lines and lines starting with #
	/// are skipped, quit stops reading, and a bad number or missing word prints "? " with the line.
	/// Clicks look up a name as a slash path matched from the leaf upward, preferring a button or
	/// slider. A GUITexture button with no press or click handler is tapped by a one-frame touch at
	/// the centre of its inset.
	/// </summary>
	public static class Player
	{
		/// <summary>
		/// Applies the settings (--seed N, --prefs FILE, --screen WxH), boots the first scene and runs the typed
		/// commands from the script file given, else from standard input.
		/// </summary>
		public static void Play(string firstScene, string[] args)
		{
			string script = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seed" && i + 1 < args.Length)
					Environment.SetEnvironmentVariable("GAME_SEED", args[++i]);
				else if (args[i] == "--prefs" && i + 1 < args.Length)
					Environment.SetEnvironmentVariable("GAME_PREFS", args[++i]);
				else if (args[i] == "--screen" && i + 1 < args.Length)
				{
					string[] size = args[++i].Split('x');
					Environment.SetEnvironmentVariable("GAME_SCREEN_WIDTH", size[0]);
					Environment.SetEnvironmentVariable("GAME_SCREEN_HEIGHT", size[1]);
				}
				else
					script = args[i];
			}
			Random.seed = Settings.Int("GAME_SEED", Environment.TickCount);
			Screen.width = Settings.Int("GAME_SCREEN_WIDTH", 720);
			Screen.height = Settings.Int("GAME_SCREEN_HEIGHT", 1280);
			Engine.LoadFirstScene(firstScene);
			TextReader input = script != null ? new StreamReader(script) : Console.In;
			string line;
			while ((line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
					continue;
				if (words[0] == "quit")
					break;
				try
				{
					Command(words);
				}
				catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
				{
					Console.WriteLine("? " + line);
				}
			}
		}

		static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

		static void Command(string[] words)
		{
			switch (words[0])
			{
			case "wait":
				Engine.Run(Number(words[1]));
				break;
			case "click":
			case "check":
				Tap(words[1], true, true);
				break;
			case "press":
				Tap(words[1], true, false);
				break;
			case "release":
				Tap(words[1], false, true);
				break;
			case "slide":
				Slide(words[1], Number(words[2]));
				break;
			case "touch":
				Hold(new Vector2(Number(words[1]), Number(words[2])), Vector2.zero, Number(words[3]));
				break;
			case "swipe":
				Hold(new Vector2(Screen.width * 0.5f, Screen.height * 0.3f), new Vector2(Number(words[1]), Number(words[2])), 0.24f);
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				Engine.Frame();
				break;
			case "background":
				Broadcast("OnApplicationPause", true);
				Broadcast("OnApplicationFocus", false);
				Engine.Frame();
				break;
			case "foreground":
				Broadcast("OnApplicationPause", false);
				Broadcast("OnApplicationFocus", true);
				Engine.Frame();
				break;
			case "show":
				Show();
				break;
			case "where":
				GameObject go = GameObject.Find(words[1]);
				Console.WriteLine(go == null ? "where " + words[1] + ": not found" : "where " + words[1] + " " + go.transform.position);
				break;
			default:
				Console.WriteLine("? " + string.Join(" ", words));
				break;
			}
		}

		static void Broadcast(string message, bool value)
		{
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeSelf)
					go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// A widget takes OnPress(true), OnPress(false), OnClick; a GUITexture button takes a touch on its inset.
		/// </summary>
		static void Tap(string name, bool down, bool up)
		{
			GameObject go = FindButton(name);
			if (go == null)
			{
				Console.WriteLine("click " + name + ": no such button");
				return;
			}
			GUITexture texture = go.guiTexture;
			if (texture != null && go.GetComponent<MonoBehaviour>() != null && !IsWidget(go))
			{
				Rect r = texture.pixelInset;
				Hold(new Vector2(r.x + r.width * 0.5f, r.y + r.height * 0.5f), Vector2.zero, 0.02f);
				return;
			}
			if (down)
				go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			if (up)
			{
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (down)
					go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			}
			Engine.Frame();
		}

		static void Slide(string name, float value)
		{
			GameObject go = FindButton(name);
			UISlider slider = go == null ? null : go.GetComponent<UISlider>();
			if (slider == null)
			{
				Console.WriteLine("slide " + name + ": no such slider");
				return;
			}
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			slider.sliderValue = value;
			Engine.Frame();
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			Engine.Frame();
		}

		/// <summary>
		/// One finger held at a point for the given seconds, moving by delta over that time.
		/// </summary>
		static void Hold(Vector2 at, Vector2 delta, float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / 0.02f));
			Vector2 step = delta / frames;
			for (int i = 0; i <= frames; i++)
			{
				TouchPhase phase = i == 0 ? TouchPhase.Began : i == frames ? TouchPhase.Ended : step == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				Vector2 moved = i == 0 || i == frames ? Vector2.zero : step;
				at += moved;
				Input.touches = new[] { new Touch { position = at, deltaPosition = moved, phase = phase, deltaTime = 0.02f, tapCount = 1 } };
				Input.mousePosition = at;
				Engine.Frame();
			}
			Input.touches = new Touch[0];
		}

		static bool IsWidget(GameObject go)
		{
			foreach (Component c in go.components)
				if (c is MonoBehaviour mb && Handles(mb, "OnClick", "OnPress"))
					return true;
			return false;
		}

		static bool Handles(MonoBehaviour mb, params string[] names)
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (string n in names)
					if (t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
						return true;
			return false;
		}

		static bool IsButton(GameObject go)
		{
			if (IsWidget(go))
				return true;
			return go.guiTexture != null && go.GetComponent("Button") != null;
		}

		static GameObject FindButton(string name)
		{
			GameObject fallback = null;
			foreach (GameObject go in Engine.SceneObjects())
				if (go.activeSelf && Matches(go, name))
				{
					if (IsButton(go) || go.GetComponent<UISlider>() != null)
						return go;
					fallback = fallback ?? go;
				}
			return fallback;
		}

		static bool Matches(GameObject go, string name)
		{
			string[] path = name.Split('/');
			Transform t = go.transform;
			for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != path[i])
					return false;
			return true;
		}

		static string PathOf(Transform t)
		{
			return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
		}

		/// <summary>
		/// The screen as text: every active label with its text, slider with its value, checkbox with its state,
		/// filled sprite with its fill and fading widget, then every active button.
		/// </summary>
		static void Show()
		{
			Console.WriteLine("--- screen ---");
			var buttons = new List<string>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeSelf)
					continue;
				UILabel label = go.GetComponent<UILabel>();
				if (label != null && label.enabled)
					Console.WriteLine("label " + PathOf(go.transform) + ": " + label.text.Replace("\r", "").Replace("\n", " "));
				UISlider slider = go.GetComponent<UISlider>();
				if (slider != null)
					Console.WriteLine("slider " + PathOf(go.transform) + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
				UICheckbox checkbox = go.GetComponent<UICheckbox>();
				if (checkbox != null)
					Console.WriteLine("checkbox " + PathOf(go.transform) + ": " + (checkbox.isChecked ? "on" : "off"));
				UIFilledSprite filled = go.GetComponent<UIFilledSprite>();
				if (filled != null)
					Console.WriteLine("filled " + PathOf(go.transform) + ": " + filled.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
				TweenAlpha fade = go.GetComponent<TweenAlpha>();
				if (fade != null && fade.enabled)
					Console.WriteLine("fading " + PathOf(go.transform));
				if (IsButton(go))
					buttons.Add("button " + PathOf(go.transform));
			}
			foreach (string b in buttons)
				Console.WriteLine(b);
			Console.WriteLine("--- end ---");
		}
	}
}
