// Test helpers: a fresh host with the start program's scenes, run the way the program joins them.
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static bool registered;
	static readonly string assets = Application.dataPath;

	/// <summary>Resets the host and loads a scene of the start program.</summary>
	public static void Load(int scene)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		Debug.echo = false;
		if (!registered) { Scenes.Register(); registered = true; }
		Host.Reset();
		Host.LoadScene(scene);
		Host.Step(2);
	}

	/// <summary>Clicks the control that drew this text (or tooltip) last frame; fails when none did.</summary>
	public static void Click(string text)
	{
		Assert.True(Host.ClickOn(text), "nothing drawn shows \"" + text + "\"");
		Host.Step(1);
	}

	/// <summary>Whether a control of the last frame drew this text (whole or in part).</summary>
	public static bool Shows(string text)
	{
		return GUI.lastFrame.Exists(c => c.text != null && c.text.Contains(text) || c.tooltip != null && c.tooltip.Contains(text));
	}

	/// <summary>From the start menu: picks the scenario, casts off and runs the level's first frames.</summary>
	public static void CastOff(string scenario)
	{
		Load(0);
		Click("Start");
		Click(scenario);
		Click("Cast off");
		Host.Step(5);
	}

	/// <summary>Clicks the n-th slider drawn last frame at a fraction of its length.</summary>
	public static void Slider(int n, float fraction)
	{
		DrawnControl c = GUI.lastFrame.FindAll(d => d.kind == "HorizontalSlider")[n];
		Host.Click(c.rect.x + c.rect.width * fraction, c.rect.y + c.rect.height / 2f);
	}

	/// <summary>Points Application.dataPath at a fresh folder with the texts and an empty XML folder, so
	/// saved trips and chains never land in the repository's Assets.</summary>
	public static string TempData()
	{
		string data = Path.Combine(Path.GetTempPath(), "boatsim-" + Path.GetRandomFileName());
		Directory.CreateDirectory(Path.Combine(data, "Resources", "GUIStrings"));
		Directory.CreateDirectory(Path.Combine(data, "XML"));
		foreach (string f in Directory.GetFiles(Path.Combine(assets, "Resources", "GUIStrings")))
			File.Copy(f, Path.Combine(data, "Resources", "GUIStrings", Path.GetFileName(f)));
		Application.dataPath = data;
		return data;
	}
}
