// Test helpers: a fresh host with the start program's scenes, run the way the program joins them.
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	static bool registered;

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
}
