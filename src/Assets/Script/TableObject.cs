/*
 * Base for every object on the table. Input moves it from Alive to Dead, and a timer moves it from
 * Alive to Disappeared. The State setter applies each change: it stops animation, drops the
 * collider, destroys the visible part m_Sopra and raises Disappear. FixedUpdate runs the
 * countdowns, fades the colour and finally destroys the game object after LevelOver. Listeners
 * subscribe to Hit, Explode and Disappear. Init must run before FixedUpdate.
 */
using UnityEngine;

public abstract class TableObject : MonoBehaviour , InputWrapperListener
{	
	public event EventWithoutParams Disappear;
	public event EventWithoutParams Explode;
	public event EventWithoutParams Hit;
	
	
	public enum eState {Alive, Hit, Dead, Stain, Disappeared, LevelOver} ;
	public int m_nScore ;
	public string m_sTexturePath ;
	public GameObject m_Sopra ;
	protected eState m_State ; 
	protected float m_nTimeToExplode ;
	protected float m_nTimeToStain = 3;
	protected float m_nTimeToStainCurrent;
	protected float m_nTimeToLevelOver = 1;
	protected float m_nTimeToLevelOverCurrent;
	protected float m_nTimeToExplodeCurrent ;
	protected float m_nTimeToFadeStainCurrent ;
	protected float m_nAnimationDisappearLength ;
	protected abstract void SetTexture(string p_sSuffix);
	
	public virtual void Init()
	{
		m_nTimeToLevelOverCurrent = m_nTimeToLevelOver;
		m_nTimeToExplodeCurrent = m_nTimeToExplode ;
		// m_Sopra must have a "Sparisce" clip. Its length sets how early before the deadline the
		// vanish animation starts.
		m_nAnimationDisappearLength = m_Sopra.animation["Sparisce"].length;
	}
	
	
	#region Input
	public virtual void IwInputDown(InputWrapperEventArgs args) 
	{   if(m_State != eState.Alive)
		{	return ;
		}
		// Setting Dead destroys the collider, so the object gets no further touches.
		State = eState.Dead;
		CallHit(this);
	}
	public virtual void IwInputMove(InputWrapperEventArgs args) 
	{	
	}
	public virtual void IwInputUp(InputWrapperEventArgs args) 
	{
	}
	public virtual void IwInputStopped(InputWrapperEventArgs args) 
	{	
	}
	
	public virtual int ListeningGroup
	{
		// Only Alive objects report group 0; all others report -1. The setter ignores its value.
		get {return (m_State == eState.Alive)?0:-1;}
		set {}
	}
		#endregion
	#region Events
	protected virtual void CallDisappear(object sender)
	{
		if(Disappear != null)
		{
			Disappear(sender);
		}
	}
	
	protected virtual void CallExplode(object sender)
	{
		if(Explode!= null)
		{
			Explode(sender) ;
		}
	}
	
	protected virtual void CallHit(object sender)
	{
		if(Hit!= null)
		{
			Hit(sender) ;
		}
	}
	#endregion
	
	#region Properties	
	
	public virtual eState State
	{
		get { return m_State;}
		set 
		{	if(m_State == eState.LevelOver)
			{   return ;
			}
			m_State = value ;
			switch(m_State)
			{   //------------Mi tolgono le possibilita' di essere sganciato
			case eState.Dead :
				m_Sopra.animation.Stop() ;
				Destroy(gameObject.collider);
				break ;
				//------------Mi tolgono l'apparenza di oggetto per tenere solo la decalcomania
			case eState.Stain :
				m_Sopra.renderer.enabled = false ;
				Destroy(m_Sopra);
				break ;
			case eState.Disappeared :
				// m_Sopra may already be gone, for example after Stain has destroyed it.
				if(m_Sopra !=null)
				{
					m_Sopra.renderer.enabled = false ;
					Destroy(m_Sopra);		
				}
				CallDisappear(this);
				break ;
			}
		}
	}
	public float TimeToExplode
	{
		get { return m_nTimeToExplode ;}
		set 
		{   m_nTimeToExplode = value ;
			// Resetting the countdown as well means a new value takes effect at once, even on an
			// object already counting.
			m_nTimeToExplodeCurrent =value;
		}
	}
	
	
	#endregion
	
	
	protected virtual void FixedUpdate()
	{	switch(m_State)
		{//            TimeToExplode
			case eState.Alive :
				m_nTimeToExplodeCurrent -= Time.fixedDeltaTime ;
				// Play is called on every tick below this threshold, from about one clip length
				// before zero.
				if(m_nTimeToExplodeCurrent <= m_nAnimationDisappearLength)
				{
					m_Sopra.animation.Play("Sparisce");
				}
				if(m_nTimeToExplodeCurrent <= 0 )
				{
					State = eState.Disappeared ;
				}
				break;                        //Time To Stain
			case eState.Dead :
				m_nTimeToStainCurrent -= Time.fixedDeltaTime ;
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
					// Alpha is the stain fraction scaled by the level-over fraction. An untouched
					// object fades from 1 to 0 over m_nTimeToLevelOver, 1 s by default.
					m_Sopra.renderer.material.color = new Color(1,1,1,m_nTimeToStainCurrent/m_nTimeToStain*(m_nTimeToLevelOverCurrent/m_nTimeToLevelOver)) ;
				}
				if(m_nTimeToLevelOverCurrent <= 0 )
				{
					// Disabling first stops further ticks before the destroy takes effect.
					enabled = false ;
					Destroy(gameObject);
				}
				break;
		}
	}
}
