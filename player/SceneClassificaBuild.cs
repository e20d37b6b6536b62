/*
 * Builds the ranking scene: a ClassificaMain manager at z order 10 holding the background, title,
 * timer, ranking list, back button, three medals and a popup, plus five row styles for first,
 * second, third, the player and the rest. The frames that have art get it through Styled, in their
 * style's background rather than in m_sTexture.
 */
using UnityEngine;

// The "Classifica" scene: the weekly ranking, its countdown, its medals and last week's winners.
public static class SceneClassificaBuild
{
	public static void Build()
	{
		FrameTxtImg l_Title = Styled<FrameTxtImg>("ClassTitle", "ClassTitle", "Ranking/Title");
		RankingManager l_Ranking = SceneBuild.Frame<RankingManager>("ClassRanking", string.Empty, string.Empty, null);
		l_Ranking.m_nSizeImage = 0.1f;
		l_Ranking.m_nSizePosition = 0.1f;
		PopupClassifica l_Popup = Styled<PopupClassifica>("ClassPopup", "ClassPopup", "Ranking/Popup");
		l_Popup.m_InnerCoords = new Rect(0.1f, 0.3f, 0.8f, 0.5f);
		l_Popup.m_nSizeImage = 0.1f;
		l_Popup.m_nSizePosition = 0.1f;
		// The popup starts disabled.
		l_Popup.enabled = false;

		ClassificaMain l_Main = SceneBuild.Manager<ClassificaMain>("Classifica", 10,
			Styled<FrameTxtImg>("ClassBg", string.Empty, "Ranking/Bg"),
			l_Title,
			SceneBuild.Frame<FrameTxtImg>("ClassTimer", string.Empty, string.Empty, null),
			l_Ranking,
			Styled<FrameBtn>("ClassBack", "ClassBack", "Ranking/Back"),
			Styled<FrameTxtImg>("ClassMedalGold", string.Empty, "Ranking/MedalGold"),
			Styled<FrameTxtImg>("ClassMedalSilver", string.Empty, "Ranking/MedalSilver"),
			Styled<FrameTxtImg>("ClassMedalBronze", string.Empty, "Ranking/MedalBronze"),
			l_Popup);
		// The title's tween is added to the title's own GameObject and handed to the manager.
		l_Main.m_TweenTitle = l_Title.gameObject.AddComponent<TweenUserTime>();
		l_Main.m_StyleFirst = Style("RankFirst");
		l_Main.m_StyleSecond = Style("RankSecond");
		l_Main.m_StyleThird = Style("RankThird");
		l_Main.m_StyleYou = Style("RankYou");
		l_Main.m_StyleDefault = Style("RankDefault");
	}
	//------------------------------------------------------------------
	// a frame whose style holds its art, as the scene's did
	static T Styled<T>(string p_sName, string p_sLocalized, string p_sTexture) where T : FrameTxtImg
	{
		// m_sTexture stays empty; the art is loaded below into the normal background of the
		// frame's own style.
		T l_Frame = SceneBuild.Frame<T>(p_sName, p_sLocalized, string.Empty, null);
		l_Frame.m_Style.normal.background = (Texture2D)Resources.Load(p_sTexture);
		return l_Frame;
	}
	//------------------------------------------------------------------
	static GUIStyle Style(string p_sFont)
	{
		GUIStyle l_Style = new GUIStyle();
		l_Style.font = new Font(p_sFont);
		// The font name doubles as the texture name, so "RankFirst" loads "Ranking/RankFirst".
		l_Style.normal.background = (Texture2D)Resources.Load("Ranking/" + p_sFont);
		return l_Style;
	}
}
