using UnityEngine;
using Xunit;

public class AchievementFactoryTests
{
	static AchievementFactory Factory()
	{
		GameObject l_Go = new GameObject("TestAchievements");
		AchievementFactory l_Factory = l_Go.AddComponent<AchievementFactory>();
		AchievementHitNumberTimes l_Hit = l_Go.AddComponent<AchievementHitNumberTimes>();
		l_Hit.m_sDefault = "0/10";
		l_Hit.m_bCumulative = true;
		AchievementCombo l_Combo = l_Go.AddComponent<AchievementCombo>();
		l_Combo.m_sDefault = "NO";
		AchievementLevel l_Level = l_Go.AddComponent<AchievementLevel>();
		l_Level.m_sDefault = "0/3";
		l_Factory.m_Items.Add(l_Hit);
		l_Factory.m_Items.Add(l_Combo);
		l_Factory.m_Items.Add(l_Level);
		foreach(Achievement l_Achi in l_Factory.m_Items)
			l_Achi.Mission = 1;
		Host.Step();
		return l_Factory;
	}

	[Fact]
	public void SignedSaveIsReadAndTamperedSaveIsRefused()
	{
		Game.Init();
		string l_sData = "4/10;OK;1/3;";
		PlayerPrefs.SetString("Achievements", CryptoMd5.HashCreate(l_sData, "sostituto") + l_sData);
		AchievementFactory l_Factory = Factory();
		Assert.Equal(new[] { "4/10", "OK", "1/3" }, l_Factory.m_Items.ConvertAll(a => a.Value).ToArray());
		Assert.Equal(1, l_Factory.m_nMissionCurrent);
		Object.Destroy(l_Factory.gameObject);

		PlayerPrefs.SetString("Achievements", CryptoMd5.HashCreate(l_sData, "sostituto") + "9/10;OK;1/3;");
		l_Factory = Factory();
		Assert.Equal(new[] { "0/10", "NO", "0/3" }, l_Factory.m_Items.ConvertAll(a => a.Value).ToArray());
		Object.Destroy(l_Factory.gameObject);
		PlayerPrefs.DeleteKey("Achievements");
		Host.Step();
	}
}
