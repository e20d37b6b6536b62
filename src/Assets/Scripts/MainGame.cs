/*
 * Runs the game scene. Awake widens the orthographic camera for narrow screens, subscribes to the
 * level controller's end events and adds tweens to the central menu items. Start reads the saved
 * mode, starts the game and raises Loaded. The AF and FB setters pass shared objects into m_Game,
 * so m_Game must be assigned first. Game over and quit both stop sounds and raise Exit with
 * "Menu".
 */
using UnityEngine;

public class MainGame : MonoBehaviour, SceneSub, SceneSubFc {
	
	/// <summary>
	/// MainGame provides the interface to the PauseScene and controls the game
	/// using a class LevelController.
	/// </summary>

	public float DesiredRatio = 2f / 3;

	public LevelController m_Game;
	public LevelBuilder m_Builder;
	public EffectManager m_Fx;
	public ScoreManager m_Score;
	public GameObject[] m_Gui3d;
	public TweenUser[] m_TweensMenuCentrali;
	public GameObject m_SkinAchievement;
	public TweenUser m_TweenLevel;
	public TweenUser m_TweenAchievement;
	
	private bool m_bUnloading;
	
	public event EventAction<string>	Exit;
	public event EventWithoutParams		Loaded;
	public event EventAction<string>	Exception;
	
	public bool Unloading 
	{
		get { 
			return m_bUnloading; 
		}
		protected set {
			m_bUnloading = value;
		}
	}

	public AchievementFactory AF {
		set {
			// The skin and both tweens are copied in before InitTweens is called on the factory.
			m_Game.m_Achievements = value;
			m_Game.m_Achievements.m_SkinAchievement = m_SkinAchievement;
			m_Game.m_Achievements.m_TweenAchievement = m_TweenAchievement;
			m_Game.m_Achievements.m_TweenLevel = m_TweenLevel;
			m_Game.m_Achievements.InitTweens();
		}
	}

	public FacebookBrag FB {
		set {
			m_Game.m_ScreenFacebook = value;
		}
	}

	void Awake()
	{
		// For example, with DesiredRatio 2/3 ≈ 0.667 and an aspect of 0.5, the size is multiplied
		// by about 1.33. The visible width then matches a 2:3 screen, and wider screens are left
		// unchanged.
		if(Camera.main.aspect < DesiredRatio) Camera.main.orthographicSize *= DesiredRatio / Camera.main.aspect;

		m_Game.GameOver += Handle_GameOver;
		m_Game.GameQuit += Handle_GameQuit;
		// añadimos los tweens que comunican el objeto que contienen con el popup que muestran los niveles
		SetTweens();
	}

	void Start()
	{
		// GetInt returns 0 when "Mode" was never saved, so the mode falls back to enum value 0.
		LevelController.eMode mode = (LevelController.eMode)PlayerPrefs.GetInt("Mode");
		m_Game.GameStart(mode);
		if(Loaded != null) Loaded(this);
	}

	void OnDestroy()
	{
		AdMobAndroid.refreshAd();
	}

	// Metodo para crear los tweens en los objects que se mostraran y se moveran al hacer click sobre un nivel.
	void SetTweens()
	{
		TweenFrameSize twSizeStart, twSizeEnd;
		Tween tw;

		for (int i = 0; i < m_TweensMenuCentrali.Length; i++) {

			twSizeStart = new TweenFrameSize();
			twSizeEnd = new TweenFrameSize();
			twSizeStart.Init(new float[]{-.5f, -.5f}, TweenEase.eFunction.Linear, 0.01f, 0f, Tween.eTransform.Proportional);
			twSizeEnd.Init(new float[]{1f, 1f}, TweenEase.eFunction.OutBounce, 0.8f, 0f, Tween.eTransform.Proportional);

			m_TweensMenuCentrali[i].AddTween(twSizeStart, 0);
			m_TweensMenuCentrali[i].AddTween(twSizeEnd, 1);
		}

		// Only the first three menu items get the rotation and colour tweens. The array must hold
		// at least three entries, or this loop throws.
		for (int i = 0; i < 3; i++) {
			tw = new TweenFrameRotation();
			tw.InitTwofold(new float[]{90f}, TweenEase.eFunction.Linear, TweenEase.eFunction.Linear, 1f, 0f, Tween.eTransform.Relative);
			m_TweensMenuCentrali[i].AddTween(tw, 1);

			TweenFrameColor twColorStart = new TweenFrameColor();
			TweenFrameColor twColorEnd = new TweenFrameColor();
			twColorStart.Init(new float[]{1f, 1f, 1f, 1f}, TweenEase.eFunction.Linear, 0.01f, 0f, Tween.eTransform.Absolute);
			twColorEnd.Init(new float[]{1f, 1f, 1f, 0f}, TweenEase.eFunction.Linear, 0.3f, 0.7f, Tween.eTransform.Absolute);
			m_TweensMenuCentrali[i].AddTween(twColorStart, 0);
			m_TweensMenuCentrali[i].AddTween(twColorEnd, 1);
		}
	}

	void Handle_GameOver (object sender)
	{
		// Game over takes the same exit path as quitting.
		Handle_GameQuit(sender);
	}
	
	void Handle_GameQuit (object sender)
	{
		Sounds.Stop();
		if(Exit != null)	Exit("Menu");
	}
}
