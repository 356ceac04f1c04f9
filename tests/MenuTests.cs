using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartMenuStartOpensTheMainMenuAndQuitEndsTheProgram()
	{
		Play.Load(0);
		Assert.True(Play.Shows("Start"));
		Assert.False(Play.Shows("Cast off"));
		Play.Click("Start");
		Assert.True(Play.Shows("Cast off"));
		Assert.True(Play.Shows("Choose a scenario"));
		Assert.False(GUI.lastFrame.Exists(c => c.text == "Quit"));

		Play.Load(0);
		Play.Click("Quit");
		Assert.True(Host.quitRequested);
	}
}
