/*
 * Plays sprite-sheet animations on a plane by shifting the material's main texture offset, with
 * one sheet row per animation and one column per frame. Start sets the texture scale to one cell,
 * Update advances frames at a fixed interval, and UpdateFrame loops, cascades to the next row, or
 * stops and raises events.
 */
using UnityEngine;

public class Plane2dAnim : MonoBehaviour 
{
	public	bool[] 	m_bAnimationLooping;
	public	bool[] 	m_bAnimationCascade;
	public 	int[]	m_nAnimationFrames;
	public 	float	m_nFrameTime;
	
	public int		  	m_nCurrentAnimation;
	public int		  	m_nCurrentFrame;
	protected float		m_nFrameTimeElapsed;
	protected Vector2 	m_vAnimationSize	= new Vector2(0,0);
	protected bool		m_bIsPlaying		=false;
	
	public event EventWithoutParams LoopOver;
	public event EventWithoutParams AnimationOver;
	
	void Start () 
	{
		foreach(int val in m_nAnimationFrames)
		{
				if(val>m_vAnimationSize.x)
				{
					m_vAnimationSize.x = val;
				}
		}
		
		m_vAnimationSize.y = m_nAnimationFrames.Length;
		
		if(m_vAnimationSize.x==0 || m_vAnimationSize.y==0)
		{
			Debug.LogError("Plane2dAnim::frame size: x="+m_vAnimationSize.x+",y="+m_vAnimationSize.y);
		}

		// With at most 8 frames and 3 animations, the scale becomes 0.125 by about 0.333.
		m_vAnimationSize.x = 1/m_vAnimationSize.x;
		m_vAnimationSize.y = 1/m_vAnimationSize.y;
		
		gameObject.renderer.material.SetTextureScale ("_MainTex", m_vAnimationSize);
	}

	
	public int AnimId
	{
		get
		{
			return(m_nCurrentAnimation);
		}
		set
		{
			m_nCurrentAnimation =  Mathf.Clamp(value,0,m_nAnimationFrames.Length-1);
			this.Frame = 0;

		}
	}
	
	public int Frame
	{
		get
		{
			return(m_nCurrentFrame);
		}
		set
		{

			m_nCurrentFrame = Mathf.Clamp(value,0,m_nAnimationFrames[m_nCurrentAnimation]-1);
			m_nFrameTimeElapsed  = 0;
			this.SetTexture();
		}
	}

	public bool Play
	{
		get
		{
			return(m_bIsPlaying);
		}
		set
		{
			// Starting or stopping both rewind to frame 0.
			this.Frame = 0;
			m_bIsPlaying = value;
		}
	}


	void Update () 
	{
		if(!m_bIsPlaying)
		{
			return;
		}
	
		m_nFrameTimeElapsed += Time.deltaTime;
		// Catches up on several frames if one update spanned more than a frame time.
		while(m_nFrameTimeElapsed >= m_nFrameTime)
		{
			m_nFrameTimeElapsed -= m_nFrameTime;
			UpdateFrame();
		}
	}
	
	
	protected virtual void UpdateFrame()
	{
		if((m_nCurrentFrame+1)>=m_nAnimationFrames[m_nCurrentAnimation])
		{
			if(m_bAnimationLooping[m_nCurrentAnimation])
			{
				m_nCurrentFrame = 0;
				if(LoopOver!=null)
				{
					LoopOver(this);
				}
			}
			else if (m_bAnimationCascade[m_nCurrentAnimation])
			{
				m_nCurrentFrame = 0;
				m_nCurrentAnimation++;
			}
			else
			{
				Play = false;
				if(AnimationOver!=null)
				{
					AnimationOver(this);	
				}
			}
		}
		else
		{
			m_nCurrentFrame++;
		}
		
		SetTexture();
	}
	
	private void SetTexture(){
		// Rows count down from the top of the texture, so animation 0 with 3 rows gets a y offset
		// of about 0.667.
		gameObject.renderer.material.SetTextureOffset ("_MainTex", new Vector2(m_nCurrentFrame*m_vAnimationSize.x, 1-m_vAnimationSize.y-m_nCurrentAnimation*m_vAnimationSize.y));

	}
	
}
