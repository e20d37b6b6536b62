/*
 * Spawns short-lived visual effects and sounds when table objects are hit, explode or score. The
 * public handlers pick an effect kind and a clip. EffectSpot then clones the matching template,
 * places it above the sender, loads it with size, fade and movement tweens and starts it. Each
 * spawned effect stays in m_FxAttivi until its tween sequence ends, when HandleLoopOver destroys
 * it; ResetFx drains the same list at once. Templates and clips are looked up by enum position, so
 * the inspector arrays must follow the eFx and eSounds order.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;

public class EffectManager:MonoBehaviour{
	//dichiarazioni
	private List<TweenUser> m_FxAttivi = new List<TweenUser>();	

	public string m_sTexturePath;
	/// <summary>
	/// Indexed by (int)eFx, so slot order must match that enum.
	/// </summary>
	public TweenUser[] m_FxTemplates;
	/// <summary>
	/// Indexed by (int)eSounds. TableObjectHit adds random offsets to Hit1, Wrong1 and Muore1, so
	/// each of those groups must stay contiguous.
	/// </summary>
	public AudioClip[] m_Sounds;
	
	private enum eFx{
		HitSopra,
		HitSotto,
		Explode,
		Macchia,
		HitWrong,
		Score,
		HitBonus,
		Hammer
	}	
	private enum eSounds{
		Explode1,
		Explode2,
		Hit1,
		Hit2,
		Hit3,
		Wrong1,
		Wrong2,
		Wrong3,
		Muore1,
		Muore2,
		Muore3,
		Muore4,
		MelaNeraRide,
	}
	//fine delle dichiarazioni

	private void HandleLoopOver(TweenUser sender,int p_nLoop){ 		
		sender.enabled=false;
		m_FxAttivi.Remove(sender);		
		Destroy(sender.gameObject);		
	}

	public void TableObjectHit(object sender){		
		
		var l_fScale = 1;
		if(sender is Fruit){			
			
			// Integer Range excludes the maximum, so this is 0, 1 or 2, picking one of three
			// consecutive hit or wrong clips.
			var l_nIndexHit = UnityEngine.Random.Range(0,3);

			// The roll is 1 to 99, and values below 16 (15 in 99) add a death cry. The integer
			// part of log2 maps 1 to Muore1, 2–3 to Muore2, 4–7 to Muore3 and 8–15 to Muore4; for
			// example, 10 gives log2 ≈ 3.32, so Muore4.
			var l_Attack = UnityEngine.Random.Range(1,100);
			if(l_Attack<16){
				audio.PlayOneShot(m_Sounds[(int)eSounds.Muore1+(int)Mathf.Log(l_Attack,2)]);
			}
			
			// Fruits flagged MustExplode get the full hit flash and a hit clip; the others get the
			// smaller wrong-hit flash and a wrong clip.
			if( (sender as Fruit).MustExplode){							
				EffectSpot(sender,l_fScale,EffectManager.eFx.HitSopra);
				audio.PlayOneShot(m_Sounds[(int)eSounds.Hit1+l_nIndexHit]);
			}				
			else{
				EffectSpot(sender,l_fScale,EffectManager.eFx.HitWrong);
				audio.PlayOneShot(m_Sounds[(int)eSounds.Wrong1+l_nIndexHit]);
			}
		}	
		else{

			// Any sender that is not a Fruit is treated as a Bonus. The hammer bonus gets its own
			// template, and the clip comes from the bonus itself rather than m_Sounds.
			if( (sender as Bonus).m_Type == Bonus.eType.Hammer){
				EffectSpot(sender,l_fScale,EffectManager.eFx.Hammer);
			}				
			else{
				EffectSpot(sender,l_fScale,EffectManager.eFx.HitBonus);
			}
			
			audio.PlayOneShot((sender as Bonus).m_SoundHit);
		}
		// The lower splash is added on every hit, fruit or bonus, on top of the upper effect.
		EffectSpot(sender,l_fScale,EffectManager.eFx.HitSotto);		
	}
	
	public void FruitExploded(object sender){					
		//assign ton and texture
		const int l_nScale = 1;
		
		switch((sender as Fruit).m_Type) {
			case (Fruit.eType.Papaya):
			case (Fruit.eType.Melone):
			audio.PlayOneShot(m_Sounds[(int)eSounds.Explode1]);
			break;
			case (Fruit.eType.MelaNera):
			audio.PlayOneShot(m_Sounds[(int)eSounds.MelaNeraRide]);
			break;
			default:
			audio.PlayOneShot(m_Sounds[(int)eSounds.Explode2]);
			break;
		}
				
		EffectSpot(sender,l_nScale,EffectManager.eFx.Explode);
		// EffectSpot returns the started effect so its material can be retextured here. The
		// texture is loaded from Resources as m_sTexturePath plus a colour name chosen by fruit
		// type.
		var l_Holder=EffectSpot(sender,l_nScale,EffectManager.eFx.Macchia);		
		switch((sender as Fruit).m_Type) {
			case (Fruit.eType.Ciliegia):
			case (Fruit.eType.Fragola):			
			l_Holder.gameObject.renderer.material.mainTexture=Resources.Load(m_sTexturePath+"Explode_Red") as Texture;
			break;			
			case (Fruit.eType.Arancia):
			case (Fruit.eType.Melone):			
			l_Holder.gameObject.renderer.material.mainTexture=Resources.Load(m_sTexturePath+"Explode_Orange") as Texture;
			break;
			case (Fruit.eType.MelaNera):
			l_Holder.gameObject.renderer.material.mainTexture=Resources.Load(m_sTexturePath+"Explode_MelaNera") as Texture;
			break;
			default:			
			l_Holder.gameObject.renderer.material.mainTexture=Resources.Load(m_sTexturePath+"Explode_Yellow") as Texture;
			break;
		}
	}
	
	/// <summary>
	/// Zero or negative scores spawn nothing. Every TextMesh under the spawned effect gets the
	/// number; for example, a score of 50 shows "50".
	/// </summary>
	public void ScoreAppear(object sender,int p_nScore){		
		if(p_nScore>0){			
			float l_fScale = 1f;
			var l_Holder=EffectSpot(sender,l_fScale,EffectManager.eFx.Score);
			foreach(TextMesh l_t in l_Holder.GetComponentsInChildren(typeof(TextMesh))){			
				l_t.text = p_nScore.ToString();			
			}
		}
	}
	  
	/// <summary>
	/// HandleLoopOver removes the first entry on each pass, so the loop ends once every active
	/// effect is destroyed.
	/// </summary>
	public void ResetFx(){
		while(m_FxAttivi.Count!=0){
			HandleLoopOver(m_FxAttivi[0],0);
		}
	}
	
	/// <summary>
	/// The sender must be a TableObject, since its position is the anchor. The tweens added here go
	/// into sequence 0 of the cloned template, which starts before returning.
	/// </summary>
	private TweenUser EffectSpot (object sender,float p_nScale,EffectManager.eFx p_nAnim){		
		var l_vPosition = (sender as TableObject).gameObject.transform.position;		
		var l_NewTween = Instantiate(m_FxTemplates[(int)p_nAnim]) as TweenUser;		
		var l_Size = new TweenSize();
		var l_Color = new TweenColor();

		switch(p_nAnim){
			case (EffectManager.eFx.HitSopra):
			l_vPosition.y += 2f;
			l_Size.Init(new float[]{1f,1f,1f},TweenEase.eFunction.Linear,0.2f,0,Tween.eTransform.Proportional);
			// The -1 targets for red, green and blue are masked out by SetIgnoredData, so only
			// alpha moves, fading the effect out.
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.1f,.2f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);	
			break;
			
			case (EffectManager.eFx.HitBonus):
			case (EffectManager.eFx.Hammer):
			l_vPosition.y += 2f;
			l_Size.Init(new float[]{1f,1f,1f},TweenEase.eFunction.Linear,.15f,0,Tween.eTransform.Proportional);
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.05f,.15f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);	
			break;

			case (EffectManager.eFx.HitWrong):
			l_vPosition.y += 2f;
			// The wrong-hit flash uses proportional size targets of 0.4 instead of 1, so it stays
			// smaller than a correct hit.
			l_Size.Init(new float[]{.4f,.4f,.4f},TweenEase.eFunction.Linear,0.2f,0,Tween.eTransform.Proportional);
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.2f,.3f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);	
			break;

			case (EffectManager.eFx.HitSotto):
			l_vPosition.y += .5f;
			l_Size.Init(new float[]{1f,1f,1f},TweenEase.eFunction.Linear,.15f,.1f,Tween.eTransform.Proportional);
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.2f,.2f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);	
			break;
			
			case (EffectManager.eFx.Explode):
			l_vPosition.y +=1f;
			l_Size.Init(new float[]{1f,1f,1f},TweenEase.eFunction.Linear,0.2f,0,Tween.eTransform.Proportional);
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.1f,.2f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);	
			break;
			
			case (EffectManager.eFx.Macchia):
			// The stain starts highest with a size target of 4. A relative position tween then
			// moves it 1.5 down on z, and a second size tween works on its z scale, both with
			// quadratic easing.
			l_vPosition.y +=4f;
			l_Size.Init(new float[]{4f,4f,4f},TweenEase.eFunction.Linear,.2f,0,Tween.eTransform.Proportional);
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.6f,.5f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			
			var l_Position = new TweenPosition();
			l_Position.Init(new float[]{0f,0f,-1.5f},TweenEase.eFunction.InQuad,.6f,.5f,Tween.eTransform.Relative);
			var l_Size2 = new TweenSize();
			l_Size2.Init(new float[]{0f,0f,.3f},TweenEase.eFunction.InQuad,.6f,.5f,Tween.eTransform.Proportional);
			
			l_NewTween.AddTween(l_Size,0);
			l_NewTween.AddTween(l_Color,0);				
			l_NewTween.AddTween(l_Position,0);	
			l_NewTween.AddTween(l_Size2,0);
			
			break;
			
			case (EffectManager.eFx.Score):
			l_vPosition.y +=3f;
			// The score text only fades and drifts 1.5 along z; it has no size tween.
			l_Color.Init(new float[]{-1f,-1f,-1f,0f},TweenEase.eFunction.Linear,.2f,.2f,Tween.eTransform.Absolute);
			l_Color.SetIgnoredData(new bool[]{true,true,true,false});
			var l_Position2 = new TweenPosition();
			l_Position2.Init(new float[]{0f,0f,1.5f},TweenEase.eFunction.Linear,.4f,0f,Tween.eTransform.Relative);		
			
			l_NewTween.AddTween(l_Color,0);	
			l_NewTween.AddTween(l_Position2,0);
			break;
			
		}
		
		// Position is set after the switch because each case adjusts l_vPosition.y.
		l_NewTween.gameObject.transform.position = l_vPosition;		
		// Subscribing before starting means the end of the sequence destroys the effect and
		// removes it from m_FxAttivi.
		l_NewTween.SequenceOver+=new TweenEvent(HandleLoopOver);
		l_NewTween.SequenceStart(0);
		m_FxAttivi.Add(l_NewTween);
		
		return l_NewTween;
	}
	
	
}
