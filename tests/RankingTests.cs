/*
 * Exercises the online ranking against a test server that Host.UrlRewrites points to: seeding
 * players with form posts, signing in, listing the best scores, scrolling, caching pictures,
 * sending a Blitz score and coping with a failing or stub server. Seed posts its players once per
 * run, guarded by a static flag. Visit opens the Ranking scene signed in with a fixed user id and
 * deletes the saved id afterwards. Rows reads each drawn text whose font starts with Rank as text
 * followed by font, so tests can check both the order and the style of each row.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class RankingTests
{
	/// <summary>
	/// Set after the first seeding, so later tests in the same run reuse those players instead of
	/// posting them again.
	/// </summary>
	static bool m_bSeeded;

	// players added by hand, as the README says: a POST with Action=Set
	static void Seed()
	{
		Game.Start();
		if(m_bSeeded)
			return;
		m_bSeeded = true;
		string[] l_sNames = { "Anna", "Massimiliano", "Bob", "Carl", "Dora", "Ezio", "Fede" };
		for(int i = 0; i < l_sNames.Length; i++)
			Set("fb_" + (2000 + i), 300 - i * 10, l_sNames[i]);
		Set("fb_4242", 265, "You");
	}

	static void Set(string p_sUser, int p_nScore, string p_sName)
	{
		Dictionary<string, string> l_Fields = new Dictionary<string, string> { { "Action", "Set" }, { "User", p_sUser }, { "Score", p_nScore.ToString() }, { "Name", p_sName } };
		// Blocks on the POST through Result and throws if the server answers with a non-success
		// status.
		new HttpClient().PostAsync(Player.m_Ranking.BaseUrl, new FormUrlEncodedContent(l_Fields)).Result.EnsureSuccessStatusCode();
	}

	// a visit signed in as fb_4242; the id it saves is dropped at once, so that other tests' Blitz games send nothing
	static RankingManager Visit()
	{
		Seed();
		// User id 4242 is saved as fb_4242; the id is switched to 1000 only after the scene has
		// signed in.
		FacebookAndroid.UserId = "4242";
		Game.ToMenu();
		Game.TapButton("Ranking");
		Host.Run(2);
		Assert.Equal("Classifica", Application.loadedLevelName);
		Host.Step();
		FacebookAndroid.UserId = "1000";
		Assert.Equal("fb_4242", PlayerPrefs.GetString("FacebookId"));
		PlayerPrefs.DeleteKey("FacebookId");
		return Game.Find<RankingManager>();
	}

	static List<string> Rows()
	{
		return Host.Draws.FindAll(d => d.Font != null && d.Font.StartsWith("Rank")).ConvertAll(d => d.Text + " " + d.Font);
	}

	[Fact]
	public void RankingSignsInAndShowsThePlayersBestFirst()
	{
		Visit();
		// Drops rows that start with a blank. The second name is cut to ten characters, and rank,
		// name and score each carry the font of their place.
		List<string> l_sRows = Rows().FindAll(s => !s.StartsWith(" "));
		Assert.Equal(new[] { "1 RankFirst", "Anna RankFirst", "300 RankFirst", "2 RankSecond", "Massimilia RankSecond", "290 RankSecond",
			"3 RankThird", "Bob RankThird", "280 RankThird", "4 RankDefault", "Carl RankDefault", "270 RankDefault",
			"5 RankYou", "You RankYou", "265 RankYou" }, l_sRows.GetRange(0, 15).ToArray());
		// The countdown shows days, hours, minutes and seconds, two digits each.
		Assert.Matches("^\\d\\dD : \\d\\dH : \\d\\dM : \\d\\dS$", Host.Draws.Find(d => d.Text.Contains("D : ")).Text);
		Assert.Equal(new[] { "300", "290", "280" }, new[] { Game.Draw("300").Text, Game.Draw("290").Text, Game.Draw("280").Text });
		Game.TapButton("Back");
		Host.Run(2);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void DragScrollsTheListAndItSlidesOnAfterTheFingerLifts()
	{
		RankingManager l_Ranking = Visit();
		// Dragging 200 pixels up scrolls the list by 200, so the first row leaves the view and the
		// last one appears.
		Game.Do("drag 240 600 240 400");
		float l_nScroll = Game.Field<Vector2>(l_Ranking, "m_vScroll").y;
		Assert.Equal(200, l_nScroll, 0);
		Assert.DoesNotContain("Anna RankFirst", Rows());
		Assert.Contains("Fede RankDefault", Rows());
		// The list keeps sliding after the finger lifts and then stops: two reads taken 0.5 s
		// apart agree.
		Host.Run(0.1f);
		Assert.NotEqual(l_nScroll, Game.Field<Vector2>(l_Ranking, "m_vScroll").y);
		Host.Run(1);
		l_nScroll = Game.Field<Vector2>(l_Ranking, "m_vScroll").y;
		Host.Run(0.5f);
		Assert.Equal(l_nScroll, Game.Field<Vector2>(l_Ranking, "m_vScroll").y);
		// Dragging far down past the top stops the scroll with the first row at the manager's top
		// edge.
		Game.Do("drag 240 300 240 700");
		Assert.Equal(l_Ranking.m_Coordinates.y, Game.Draw("Anna").Rect.y);
	}

	[Fact]
	public void PicturesAreFetchedOnceThenReadFromTheirFile()
	{
		Visit();
		// The picture is cached in the persistent data folder as the id plus .jpg, beginning with
		// the two bytes that start a JPEG file; the second check asserts no file exists at the
		// path joined without a separator.
		string l_sPicture = Path.Combine(Host.PersistentDataPath, "fb_2000.jpg");
		Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(l_sPicture)[0..2]);
		Assert.False(File.Exists(Host.PersistentDataPath + "fb_2000.jpg"));
		// A 3-pixel-wide JPEG written over the cached file comes back 3 wide on the next visit, so
		// the file is read rather than fetched again; another player's picture, left alone, is 8
		// wide.
		JPGEncoder l_Encoder = new JPGEncoder(new Texture2D(3, 2), 90);
		l_Encoder.doEncoding();
		File.WriteAllBytes(l_sPicture, l_Encoder.GetBytes());
		RankingManager l_Ranking = Visit();
		Assert.Equal(3, l_Ranking.GetVoce("fb_2000").m_Texture.width);
		Assert.Equal(8, l_Ranking.GetVoce("fb_2001").m_Texture.width);
		string l_sFail = null;
		// With a null target the coroutine is run to its end by hand, and the failure callback
		// gets "immagine vuota".
		IEnumerator l_Load = ImageLoader.Load(null, s => l_sFail = s, Player.m_Ranking.BaseUrl + "pic/fb_2000.GIF");
		while(l_Load.MoveNext()) { }
		Assert.Equal("immagine vuota", l_sFail);
	}

	[Fact]
	public void BlitzScoreIsSentAndRankedOnTheNextVisit()
	{
		Seed();
		// A saved id makes the end of a Blitz game send its score.
		PlayerPrefs.SetString("FacebookId", "fb_9000");
		Game.Play(LevelController.eMode.Blitz, 0);
		Fruit.eType l_Right = Game.Kind(true);
		Game.Tap(Game.Spawn(l_Right));
		int l_nScore = Game.Find<ScoreManager>().Score1;
		Game.Find<Timer>().Set(1);
		Host.Run(1.5f);
		Assert.Equal(l_nScore.ToString(), Visit().GetVoce("fb_9000").m_sScore);
	}

	[Fact]
	public void FailingServerShowsTheFailureAndGoesBackToTheMenu()
	{
		Seed();
		string l_sServer = Host.UrlRewrites[Defines.PathPhp];
		// Points the server path at a local port where the request fails; the real path is put
		// back right after.
		Host.UrlRewrites[Defines.PathPhp] = "http://127.0.0.1:1/";
		Game.ToMenu();
		Game.TapButton("Ranking");
		Host.Run(3);
		Host.UrlRewrites[Defines.PathPhp] = l_sServer;
		Assert.Contains("warning: Server failure", Game.Output());
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LastWeeksWinnersPopUpAndTheCountdownsEndReloadsTheRanking()
	{
		Seed();
		int l_nTimes = 0;
		string l_sUrl;
		// The stub answers a player list to every request without Action=Time. To Action=Time it
		// answers a long reply the first time and a short one after that, and l_nTimes counts
		// those requests.
		HttpListener l_Listener = Game.Listen((c, b) => !b.Contains("Action=Time") ? "fb_1;Anna;A;a.gif;300#fb_2;Bob;B;b.gif;200#fb_3;Cy;C;c.gif;100#fb_4242;Me;M;m.gif;50"
			: ++l_nTimes == 1 ? "1;300;200;100#250;150;90;fb_1;fb_2;fb_3;4;40" : "100;300;200;100", out l_sUrl);
		string l_sServer = Host.UrlRewrites[Defines.PathPhp];
		Host.UrlRewrites[Defines.PathPhp] = l_sUrl;
		// The popup is found among the children of the ranking manager's parent.
		PopupClassifica l_Popup = Visit().transform.parent.GetComponentsInChildren<PopupClassifica>()[0];
		Assert.True(l_Popup.enabled);
		// While the popup is open the Back button is not drawn.
		Assert.Null(Game.Draw("Back"));
		Assert.Equal(new[] { "Anna", "250", "Me", "40" }, new[] { Game.Draw("Anna").Text, Game.Draw("250").Text, Game.Draw("Me").Text, Game.Draw("40").Text });
		Assert.NotNull(Game.Draw("4"));
		Game.TapButton("Last week's winners");
		Host.Step();
		Assert.NotNull(Game.Draw("Back"));
		// The countdown runs out within 2.5 s, and the ranking asks for the time a second time,
		// which closes the popup.
		Host.Run(2.5f);
		Host.Step();
		Assert.Equal(2, l_nTimes);
		Assert.False(Game.Find<PopupClassifica>().enabled);
		Assert.Equal("300", Game.Draw("300").Text);
		Host.UrlRewrites[Defines.PathPhp] = l_sServer;
		l_Listener.Stop();
		Game.ToMenu();
	}

	[Fact]
	public void RowParsingCutsTheNameAndReadsTheScore()
	{
		Game.Start();
		FrameTxtImg l_Frame = new GameObject("Loader").AddComponent<FrameTxtImg>();
		VoceClassifica l_Voce = new VoceClassifica(l_Frame, "fb_7;Massimiliano;Rossi;http://127.0.0.1:1/p.gif;123");
		// Of the semicolon-separated fields, the first is read as the id, the second as the name
		// cut to ten characters, and the fifth as the score.
		Assert.Equal(new[] { "fb_7", "Massimilia", "123" }, new[] { l_Voce.m_sId, l_Voce.m_sName, l_Voce.m_sScore });
		// An empty third field leaves the name as it is.
		Assert.Equal("Pino", new VoceClassifica(l_Frame, "fb_8;Pino;;p.gif;0").m_sName);
		Object.Destroy(l_Frame.gameObject);
		Host.Step();
	}
}
