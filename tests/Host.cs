using System;
using System.Globalization;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace Game.Tests
{
	/// <summary>
	/// Runs the game as it is joined: a fresh host process with a command script, a fixed seed and its own prefs file.
	/// </summary>
	public sealed class Host : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

		public Host() { Directory.CreateDirectory(dir); }

		public string PrefsFile { get { return Path.Combine(dir, "prefs.txt"); } }

		/// <summary>
		/// Web requests go through this proxy; by default a closed port here, so that none leaves the machine.
		/// </summary>
		public string Proxy = "http://127.0.0.1:9";

		public string Run(string script, int seed = 7, string screen = "720x1280", string entry = "Example.dll")
		{
			string scriptFile = Path.Combine(dir, "script.txt");
			File.WriteAllText(scriptFile, script.Replace("; ", "\n") + "\nquit\n");
			var start = new ProcessStartInfo("dotnet")
			{
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				UseShellExecute = false,
			};
			start.Environment["HTTP_PROXY"] = Proxy;
			start.Environment["HTTPS_PROXY"] = Proxy;
			start.Environment["NO_PROXY"] = "";
			foreach (string a in new[] { Path.Combine(AppContext.BaseDirectory, entry), "--seed", seed.ToString(), "--prefs", PrefsFile, "--screen", screen, scriptFile })
				start.ArgumentList.Add(a);
			using (Process p = Process.Start(start))
			{
				var error = p.StandardError.ReadToEndAsync();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output + error.Result;
			}
		}

		/// <summary>
		/// A saved pref, as the prefs file holds it.
		/// </summary>
		public int Pref(string key)
		{
			foreach (string line in File.ReadAllLines(PrefsFile))
				if (line.StartsWith(key + "\t"))
					return int.Parse(line.Substring(key.Length + 1));
			return 0;
		}

		public void SetPrefs(string lines) { File.WriteAllText(PrefsFile, lines.Replace("; ", "\n").Replace("=", "\t") + "\n"); }

		/// <summary>
		/// The text of a label from the last "show" in the output, or null.
		/// </summary>
		public static string Label(string output, string path)
		{
			int screen = output.LastIndexOf("--- screen ---");
			Match m = Regex.Match(output.Substring(Math.Max(0, screen)), "label (\\S*/)?" + Regex.Escape(path) + ": (.*)");
			return m.Success ? m.Groups[2].Value.Trim() : null;
		}

		/// <summary>
		/// The screens printed by each "show", in order.
		/// </summary>
		public static string[] Screens(string output)
		{
			return Regex.Matches(output, "--- screen ---(.*?)--- end ---", RegexOptions.Singleline).Select(m => m.Groups[1].Value).ToArray();
		}

		/// <summary>
		/// Each "where" of an object, in order, as x, y, z.
		/// </summary>
		public static float[][] Where(string output, string name)
		{
			return Regex.Matches(output, "where " + Regex.Escape(name) + " \\((\\S+), (\\S+), (\\S+)\\)")
				.Select(m => new[] { 1, 2, 3 }.Select(i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray()).ToArray();
		}

		/// <summary>
		/// The nitro bar's fill on a screen.
		/// </summary>
		public static float Nitro(string screen)
		{
			return float.Parse(Regex.Match(screen, "filled \\S*/nitroSlider: (\\S+)").Groups[1].Value, CultureInfo.InvariantCulture);
		}

		public void Dispose()
		{
			try { Directory.Delete(dir, true); } catch (IOException) { }
		}
	}
}
