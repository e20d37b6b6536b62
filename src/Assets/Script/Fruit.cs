/*
 * A fruit on the table counts down while alive and then either explodes and leaves a stain, or
 * fades away, depending on MustExplode. The State setter first runs TableObject's handling, then
 * adds the fruit's own parts: the lower object m_Sotto and a crushed texture. FixedUpdate drives
 * the timers on every physics step, so Init must run first to arm them.
 */
using UnityEngine;

public class Fruit : TableObject
{
	public enum eType {Any=-1, Mela, Pera, Arancia, Ciliegia, Banana, Papaya, Melone, MelaNera, Fragola}
	public eType m_Type ;
	public GameObject m_Sotto ;
	public int m_nValue ;
	public bool m_bOk ;
	protected bool m_bMustExplode = true;
	public bool MustExplode {get {return m_bMustExplode;}set{m_bMustExplode=value;}}

	//			State
	#region State
	public override eState State 
	{
		get {return base.State;}
		set 
		{   base.State = value;
			switch(m_State)
			{
			case eState.Dead :
				// The texture path is built from the enum name, so a Mela fruit loads
				// m_sTexturePath + "Mela_Crush".
				SetTexture("_Crush");
				// The base setter has already stopped m_Sopra's animation, so this drop of 0.3
				// units is not undone by a playing clip.
				m_Sopra.transform.Translate(0,-.3f,0) ;
				m_Sotto.renderer.enabled = true ;
				break ;
			case eState.Stain :
				m_Sotto.renderer.enabled = true ;
				break ;
			case eState.Disappeared :
				m_Sotto.renderer.enabled = false ;
				// The base setter has already destroyed m_Sopra, so both layers are gone here.
				Destroy(m_Sotto);
				break ;
			}
		}
	}
	#endregion

	#region Init
	public override void Init()
	{   base.Init();
		// This arms the fade timer; LevelOver also reads it, and its alpha starts at 1 when the
		// fruit was never crushed.
		m_nTimeToStainCurrent = m_nTimeToStain ;
		m_Sopra.animation["Take 001"].speed = .7f;
	}
	#endregion
	
	protected override void SetTexture(string p_sSuffix)
	{   m_Sopra.renderer.material.mainTexture = (Texture)Resources.Load(m_sTexturePath+m_Type+p_sSuffix);
	}
	//			FixedUpdate
	#region FixedUpdate
	protected float m_nTimeToWorry = 1f ;
	protected float m_nTimeToWorryFast = .95f ;
	protected float m_nTimeToWorryVeryFast = .5f ;
	protected override void FixedUpdate()
	{	switch(m_State)
		{//            TimeToExplode
		case eState.Alive :
				m_nTimeToExplodeCurrent -= Time.fixedDeltaTime ;
				if(MustExplode)
				{
					// These checks run in order on the same tick, so the lowest threshold reached
					// sets the speed. At 0.7 s left "Hurry" plays at 1.5; at 0.4 s it plays at
					// 2.5.
					if(m_nTimeToExplodeCurrent <= m_nTimeToWorry)
					{
						m_Sopra.animation.Play("Hurry");
					}
					
					if(m_nTimeToExplodeCurrent <= m_nTimeToWorryFast)
					{
						m_Sopra.animation["Hurry"].speed = 1.5f;
					}
					if(m_nTimeToExplodeCurrent <= m_nTimeToWorryVeryFast)
					{
						m_Sopra.animation["Hurry"].speed = 2.5f;
					}
				}
				else
				{
					if(m_nTimeToExplodeCurrent <= m_nAnimationDisappearLength)
					{
						m_Sopra.animation.Play("Sparisce");
					}
				}
			if(m_nTimeToExplodeCurrent <= 0 )
			{
				if(MustExplode)
				{
					// Explode is raised before Stain destroys m_Sopra, so listeners still see the
					// whole object.
					CallExplode(this);
					State = eState.Stain ;
				}
				else
				{
					State = eState.Disappeared ;
				}
			}
			break;                        //Time To Stain
		case eState.Dead :
				m_nTimeToStainCurrent -= Time.fixedDeltaTime ;
			// Alpha falls with the remaining time. With the default 3 s, 1.5 s left gives alpha
			// 0.5.
			m_Sopra.renderer.material.color = new Color(1,1,1,m_nTimeToStainCurrent/m_nTimeToStain) ;
			if(m_nTimeToStainCurrent <= 0 )
			{
				State = eState.Stain ;
			}
			break;                       //Time To Disappear when ACTORE win
			case eState.LevelOver:
				m_nTimeToLevelOverCurrent -= Time.fixedDeltaTime ;
				if(m_Sopra != null)
				{
					// Both fractions multiply, so a fruit that is already half faded keeps fading
					// from half its opacity.
					m_Sopra.renderer.material.color = new Color(1,1,1,m_nTimeToStainCurrent/m_nTimeToStain*(m_nTimeToLevelOverCurrent/m_nTimeToLevelOver)) ;
				}
				if(m_Sotto != null)
				{
					m_Sotto.renderer.material.color = new Color(1,1,1,m_nTimeToLevelOverCurrent/m_nTimeToLevelOver) ;
				}
				if(m_nTimeToLevelOverCurrent <= 0 )
				{
					enabled = false ;
					Destroy(gameObject);
				}
				break;
		}
	}
	#endregion
}
