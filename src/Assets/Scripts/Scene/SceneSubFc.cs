using UnityEngine;

public interface SceneSubFc
{
	AchievementFactory AF { set; }
	FacebookBrag FB { set; }
}
