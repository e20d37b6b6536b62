/*
 * Plays game sound effects and looping music through one AudioSource reached by static methods.
 * Awake stores the instance and its AudioSource in static fields, so a Sounds must have woken
 * before any Play, Stop or Pause, and the last one to wake is the one used.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
	public enum eGameFx {Hurry, TapContinue, LevelClear, VsResult, GameOver, StacchettoObiettivi, Achievement, GiraPagina, TapX}
	public enum eTracks {GameBlitz, Game1, Game2}

	public AudioClip[] m_GameFx;
	public AudioClip[] m_Tracks;

	public static AudioSource Source;
	private static Sounds Instance;

	//------------------------------------------------------------------
	void Awake()
	{
		Instance = this;
		Source = audio;
	}
	//------------------------------------------------------------------
	public static float Play(eGameFx p_Fx)
	{
		// The enum value indexes m_GameFx, so the array must follow eGameFx order; the returned
		// length lets a caller wait for the effect to finish.
		AudioClip l_Clip = Instance.m_GameFx[(int)p_Fx];
		Source.PlayOneShot(l_Clip);
		return l_Clip.length;
	}
	//------------------------------------------------------------------
	public static void Play(eTracks p_Track)
	{
		// Assigning the clip replaces any playing track, and the new one loops until stopped or
		// paused.
		Source.clip = Instance.m_Tracks[(int)p_Track];
		Source.loop = true;
		Source.Play();
	}
	//------------------------------------------------------------------
	public static void Stop()
	{
		Source.Stop();
	}
	//------------------------------------------------------------------
	public static void Pause(bool p_bPause)
	{
		if(p_bPause)
			Source.Pause();
		else
			Source.Play();
	}
}
