// The start program: it does the host's part (the scenes and prefabs in Scenes), loads the menu, then reads
// typed commands from standard input, one a line, and prints what the game draws and logs.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Parsing uses the invariant culture, so a command such as "clickat 10.5 20" reads the
		// same on every machine.
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Debug.echo = false;
		// Scenes and options must be set before Reset, and the menu (scene 0) is loaded last.
		Scenes.Register();
		foreach (string a in args) Scenes.Option(a);
		Host.Reset();
		Host.LoadScene(0);
		int logRead = 0;
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			// Runs of spaces give no empty words, so "frames   5" splits into "frames" and "5".
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				switch (w[0])
				{
					case "frames": Host.Step(int.Parse(w[1])); break;
					case "show": foreach (DrawnControl c in GUI.lastFrame) Console.WriteLine(c); break;
					case "click":
						// Substring(6) drops "click ", so "click Start game" looks for "Start
						// game".
						if (!Host.ClickOn(line.Trim().Substring(6))) Console.WriteLine("nothing drawn shows \"" + line.Trim().Substring(6) + "\"");
						break;
					case "clickat": Host.Click(F(w[1]), F(w[2]), w.Length > 3 && w[3] == "right" ? 1 : 0); break;
					case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); break;
					// The last word is the frame count and the words between form the key name:
					// "key left shift 10" holds "left shift" for 10.
					case "key": Host.HoldKey(string.Join(" ", w, 1, w.Length - 2), int.Parse(w[w.Length - 1])); break;
					case "mouse": Input.SetMousePosition(F(w[1]), F(w[2])); Host.Step(1); break;
					case "log":
						// logRead keeps its count between commands, so each "log" prints only new
						// entries.
						for (; logRead < Debug.logged.Count; logRead++) Console.WriteLine(Debug.logged[logRead]);
						break;
					case "quit": return 0;
					default: Console.WriteLine("commands: frames N, show, click TEXT, clickat X Y [right], drag X1 Y1 X2 Y2, key NAME N, mouse X Y, log, quit"); break;
				}
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				// A missing argument or bad number is printed here, and the loop reads the next
				// line.
				Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
				Console.WriteLine(e.StackTrace);
			}
		}
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
