using UnityEngine;

public class TweenListFrame2d : TweenListPilot
{
	public float m_nEmptySpace;
	private Rect m_FirstElement;
	
	protected override float PercentStart{
		get{ return 1.0f; }
	}

	protected override int SequenceNumber{
		get{ return 0; }
	}
	
	protected override void Start()
	{
		//container dell'intera lista
		Rect AllContainer = new Rect(0, 0, Screen.width, Screen.height);
		foreach(TweenUser user in m_Items)
		{
			Frame f = user.gameObject.GetComponent(typeof(Frame)) as Frame;
			f.SetContainer( AllContainer );
		}
		// Read after SetContainer and before base.Start, because base.Start runs InitTweens, and
		// ElementSize and HowManyOnScreen read this rect. An empty m_Items throws here.
		m_FirstElement = (m_Items[0].GetComponent(typeof(Frame)) as Frame).m_Coordinates;
		base.Start();
	}
	protected override void InitTweens ()
	{
		// If every item fits on screen nothing scrolls, so each item gets an idle tween at a fixed
		// slot.
		if(m_Items.Length <= HowManyOnScreen)
		{
			InitTweensIdle();
		}
		else
		{
			InitTweensNormal();
		}
	}
	
	
	//Tween generici per una scrollview frame 2d
	private void InitTweensIdle(){
		for(int i=0; i< m_Items.Length; i++)
		{
			Frame f = m_Items[i].GetComponent(typeof(Frame)) as Frame;
			//la posizione iniziale è quella del primo elemento + la sua grandezza * l'elemento corrente
			f.m_Coordinates.x = m_FirstElement.x + (ElementSize+DistanceBetweenElements)*i;
			TweenIdle ti = new TweenIdle();
			ti.Init(null, TweenEase.eFunction.Linear, 1.0f, 0.0f, Tween.eTransform.Relative);
			m_Items[i].AddTween( ti, SequenceNumber );
			m_Items[i].SetLoop(SequenceNumber, true);
			m_Items[i].SequenceStart(SequenceNumber);
		}
	}
	
	private void InitTweensNormal(){
		//grandezza della barra di scrolling
		float ForScrollBar;
		float DisegniVisibili = HowManyOnScreen;
		// Tween duration in sequence percent. With 10 items and 4 visible this is (20-4)/(10-4) ≈
		// 2.67. This branch runs only when Length > HowManyOnScreen, so the divisor is positive.
		ForScrollBar = (m_Items.Length*2 - DisegniVisibili)/(m_Items.Length-DisegniVisibili);
		//ognuno dovrà percorrere tutto lo schermo e mezzo
		Vector2 travelWay = new Vector2(ElementSize+DistanceBetweenElements, 0) * (m_Items.Length*2 - DisegniVisibili);
		for(int a = 0; a < m_Items.Length; a++)
		{
			Frame f = m_Items[a].GetComponent(typeof(Frame)) as Frame;
			//specula della posizione iniziale
			f.m_Coordinates.x = m_FirstElement.x - (m_Items.Length-DisegniVisibili)*(ElementSize+DistanceBetweenElements);	
			//il movimento da fare inizialmente per metterlo in posizione...
			float nPermamente = (m_Items.Length - DisegniVisibili + a)/(m_Items.Length - DisegniVisibili);
			TweenFramePosition tr = new TweenFramePosition();
			tr.Init(OverrideCommon.Vector_Float(travelWay), TweenEase.eFunction.Linear, ForScrollBar, 0.0f, Tween.eTransform.Relative);
			// Only the x axis moves. The y value is ignored.
			tr.SetIgnoredData(new bool[]{false, true});
			m_Items[a].AddTween(tr, SequenceNumber);
			m_Items[a].SetLoop(SequenceNumber, true);
			m_Items[a].SequenceStart(SequenceNumber);
			m_Items[a].SequenceGoTo(SequenceNumber, nPermamente);
		}		
	}
	
	//Calcola la distanza da accumulare ogni volta
	protected float DistanceBetweenElements{
		get{
			// In percent mode the gap is a screen percentage, so it is converted into the same
			// units as the element width.
			if((m_Items[0].GetComponent(typeof(Frame)) as Frame).m_bUsePercentCoordinates)
			{
				return Frame.ScreenPercentToCoordinates(new Rect(0, 0, m_nEmptySpace, 1.0f)).width;
			}
			return m_nEmptySpace;
		}
	}
	//Calcola quanto è grande ogni elemento
	protected float ElementSize{
		get{
			return m_FirstElement.width;
		}
	}
	//Calcola quanti elementi ci stanno sul display in totale
	protected int HowManyOnScreen{
		get{
			//la mia area disponibile è da m_FirstElement.x a Screen.width
			float availableSpace = Screen.width - m_FirstElement.x;
			int nret = 0;
			// Counts elements whose full width still fits, charging one gap after each. 1000 px,
			// width 200 and gap 50 give 1000, 750, 500, 250 → 4.
			while(availableSpace >= ElementSize)
			{
				nret ++;
				availableSpace -= (ElementSize + DistanceBetweenElements);
			}
			return nret;
		}
	}
}
