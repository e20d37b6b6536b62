/*
 * A special fruit plays its appear clip on Init; a touch while alive ends the level and raises
 * Explode, not Hit.
 */
using UnityEngine;

public class FruitMelaNera : Fruit 
{
	public AudioClip m_Appare ;
	
	public override void Init()
	{
		base.Init();
		Sounds.Source.PlayOneShot(m_Appare);
	}
	
	//			Input
	#region Input
	public override void IwInputDown(InputWrapperEventArgs args) 
	{   if(m_State != eState.Alive)
		{	return ;
		}
		State = eState.LevelOver;
		CallExplode(this);
	}
	#endregion
	
}
