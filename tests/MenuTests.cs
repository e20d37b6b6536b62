/*
 * Walks through the menu scene. Each mode button and the level list must load the Game scene with
 * the matching Mode preference, and the achievements and gallery screens must open and then return
 * to the menu. The first test also reads Localization's private static list of texts by reflection
 * and checks that none of them was destroyed by the scene changes.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void ModesAndTheLevelListAskForTheGame()
	{
		Game.Start();
		// With LevelReached 2, level 3 shows in the list, and picking it sets startLevel to the
		// zero-based 2.
		PlayerPrefs.SetInt("LevelReached", 2);
		foreach(string l_sMode in new[] { "Blitz", "Survival", "Vs", "Normal" })
		{
			Game.ToMenu();
			Find(l_sMode);
			if(l_sMode == "Normal")
			{
				Game.TapButton("1");
				Host.Step();
				Assert.NotNull(Game.Draw("3"));
				Game.TapButton("3");
				Assert.Equal(2, LevelController.startLevel);
				Host.Step();
			}
			Game.TapButton(l_sMode);
			// The Mode preference stores the eMode number, and its name must match the button that
			// was tapped.
			Assert.Equal(l_sMode, ((LevelController.eMode)PlayerPrefs.GetInt("Mode")).ToString());
			Host.Run(1);
			Assert.Equal("Game", Application.loadedLevelName);
		}
		// Frame 12 of the goal screen shows 3, the level picked from the list.
		Assert.Equal("3", ((FrameTxtImg)Game.Find<GoalShow>().m_Frames[12]).m_Text);
		Game.ToMenu();
		List<ILocalizable> l_Texts = (List<ILocalizable>)typeof(Localization).GetField("LocalizableStuff", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.True(l_Texts.TrueForAll(t => (Object)t != null));
		// Puts progress back so later tests start from level 0.
		PlayerPrefs.SetInt("LevelReached", 0);
		LevelController.startLevel = 0;
	}

	static void Find(string p_sButton)
	{
		Host.Step();
		Assert.NotNull(Game.Draw(p_sButton));
	}

	[Fact]
	public void AchievementsAndGalleryOpenFromTheMenuAndGoBack()
	{
		Game.ToMenu();
		AchievementFactory l_Factory = Game.Find<AchievementFactory>();
		// The title of the current mission, or of the last one when m_nMissionCurrent is -1.
		string l_sTitle = Localization.Text("AchiTitle" + (l_Factory.m_nMissionCurrent == -1 ? l_Factory.m_nMissionMax : l_Factory.m_nMissionCurrent));
		Game.TapButton("Achievements");
		Host.Step();
		// The menu's Normal button is not drawn while the achievements screen is open.
		Assert.Null(Game.Draw("Normal"));
		Assert.NotNull(Game.Draw(l_sTitle));
		Game.TapButton(l_sTitle);
		Host.Step();
		Assert.True(Game.Find<Gallery>().enabled);
		Game.TapButton("Back");
		Host.Step();
		Assert.NotNull(Game.Draw("Normal"));
		Game.TapButton("Achievements");
		Host.Step();
		Game.TapButton("Back");
		Host.Step();
		Assert.NotNull(Game.Draw("Normal"));
		Assert.False(Game.Find<AchievementsShow>().enabled);
	}
}
