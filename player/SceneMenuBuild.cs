/*
 * Builds the menu scene: MenuMain with the title, four mode buttons, the level dropdown and the
 * achievements and ranking buttons, plus the AchievementsShow and Gallery screens, all three at z
 * order 10. The managers are linked at the end: the menu knows both screens, and the two screens
 * know each other.
 */
using UnityEngine;

// The "Menu" scene: the menu, the achievements screen and the gallery.
public static class SceneMenuBuild
{
	public static void Build()
	{
		FrameDropdownList l_Levels = SceneBuild.Frame<FrameDropdownList>("MenuLevels", string.Empty, "Menu/BtnLevels", null);
		// The dropdown's area is given in screen fractions, and it uses the shared skin.
		l_Levels.m_DropdownCoords = new Rect(0.05f, 0.69f, 0.3f, 0.3f);
		l_Levels.m_DropdownSkin = SceneBuild.m_Skin;

		MenuMain l_Menu = SceneBuild.Manager<MenuMain>("Menu", 10,
			SceneBuild.Frame<FrameTxtImg>("MenuTitle", "MenuTitle", "Menu/Title", null),
			SceneBuild.Frame<FrameBtn>("MenuNormal", "MenuNormal", "Menu/BtnNormal", null),
			SceneBuild.Frame<FrameBtn>("MenuBlitz", "MenuBlitz", "Menu/BtnBlitz", null),
			SceneBuild.Frame<FrameBtn>("MenuSurvival", "MenuSurvival", "Menu/BtnSurvival", null),
			SceneBuild.Frame<FrameBtn>("MenuVs", "MenuVs", "Menu/BtnVs", null),
			l_Levels,
			SceneBuild.Frame<FrameBtn>("MenuAchievements", "MenuAchievements", "Menu/BtnAchievements", null),
			SceneBuild.Frame<FrameBtn>("MenuRanking", "MenuRanking", "Menu/BtnRanking", null));

		// Frame order matters, since m_Frames[9] and [10] are AchiBtnLeft and AchiBtnRight and get
		// "<" and ">" below. The casts hold because SceneBuild.Frame only makes FrameTxtImg types;
		// inserting a frame earlier shifts these indices.
		AchievementsShow l_Achi = SceneBuild.Manager<AchievementsShow>("AchievementsShow", 10,
			SceneBuild.Frame<FrameTxtImg>("AchiBg", string.Empty, "Missions/Bg", null),
			SceneBuild.Frame<FrameTxtImg>("AchiNumero", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameBtn>("AchiBtnNome", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe1", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe2", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe3", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe1Comp", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe2Comp", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameTxtImg>("AchiRecipe3Comp", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameBtn2State>("AchiBtnLeft", string.Empty, "Missions/Left", null),
			SceneBuild.Frame<FrameBtn2State>("AchiBtnRight", string.Empty, "Missions/Right", null),
			SceneBuild.Frame<FrameBtn>("AchiBtnBack", "AchiBack", "Missions/Back", null),
			SceneBuild.Frame<FrameBtn2State>("AchiBtnFb", "AchiFacebook", "Missions/Facebook", null));
		((FrameTxtImg)l_Achi.m_Frames[9]).m_Text = "<";
		((FrameTxtImg)l_Achi.m_Frames[10]).m_Text = ">";
		l_Achi.m_sPathTextures = "Missions/";
		// The achievements screen starts disabled.
		l_Achi.enabled = false;

		// m_Frames[3] to [6] here are Left, Right, Back and Achievement: the first two get "<" and
		// ">", and all four get a tween stored in m_TweenBtns.
		Gallery l_Gallery = SceneBuild.Manager<Gallery>("Gallery", 10,
			SceneBuild.Frame<FrameTxtImg>("GalleryBg", string.Empty, "Missions/Bg", null),
			SceneBuild.Frame<FrameTxtImg>("GalleryShow", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameBtn2State>("GalleryInvisible", string.Empty, string.Empty, null),
			SceneBuild.Frame<FrameBtn2State>("GalleryLeft", string.Empty, "Missions/Left", null),
			SceneBuild.Frame<FrameBtn2State>("GalleryRight", string.Empty, "Missions/Right", null),
			SceneBuild.Frame<FrameBtn2State>("GalleryBack", "GalleryBack", "Missions/Back", null),
			SceneBuild.Frame<FrameBtn2State>("GalleryAchievement", string.Empty, string.Empty, null));
		((FrameTxtImg)l_Gallery.m_Frames[3]).m_Text = "<";
		((FrameTxtImg)l_Gallery.m_Frames[4]).m_Text = ">";
		l_Gallery.m_TweenBtns = new TweenUser[4];
		for(int i = 0; i < 4; i++)
			l_Gallery.m_TweenBtns[i] = l_Gallery.m_Frames[3 + i].gameObject.AddComponent<TweenUserTime>();

		l_Menu.m_AchiShow = l_Achi;
		l_Menu.m_Gallery = l_Gallery;
		l_Achi.m_Gallery = l_Gallery;
		l_Gallery.m_AchiShow = l_Achi;
	}
}
