using UnityEngine;

/// <summary>
/// Carousel with one plane per texture. Each item runs looping sequence 0, and the item nearest
/// m_nPercentSelection is the selected one.
/// </summary>
public class TweenListRotatingPlanes : TweenListPilot {
	
	//quanto sarà effettivamente ingrandito
	public Vector3 m_vStartingSize = Vector3.one;
	//Dopo quanto tempo effettivo il centro sarà uno specifico elemento
	public float m_nPercentSelection = 0.5f;
	//Quanto il rettangolo selezionato sarà una frazione maggiore del rettangolo standard
	public float m_nEffettoIngrandimento = 2.0f;
	//Quanta rotazione serve per scorrere di 1 con il dito, [di solito 360f / 2 * numRette]
	public float m_nRiduttoreDitata = 500f;
	//Tolleranza per distinguere se è un click o una ditata [la somma quadra di quanto è diversa da ProhibitedArea]
	public float m_nTolleranzaClick = 6 * 6;
	
	//per inizializzare delle rette in generale
	public ElementoCatalogo m_Template;
	public Vector3 m_vStartingPosition;
	public Vector3 m_vStartingRotation;
	//Per qualsiasi cosa
	public Vector3[] m_vTraiettoria;
	
	private bool m_bSelectionIsPossible = false;
	private bool m_bAdjustRotationIsPossible = false;
	private bool m_bNewSelection = false;
	private int m_nElementoSelezionato = 0;
	private Vector2 m_vPosizioneDitata;
	
	public event EventAction<TweenListRotatingPlanes, int> Selezionato;
	protected override float PercentStart{ get{ return 0.0f; } }
	protected override int SequenceNumber{ get{ return 0; } }
	
	//Crea e inizializza il meccanismo tweening
	protected override void InitTweens ()
	{
	}
	
	//Conto quanti ce ne sono e quali sono questi
	public void ClearList()
	{
		m_nElementoSelezionato = 0;
		// Cancels pending movement so FixedUpdate stops stepping items that are about to be
		// destroyed.
		Stop();
		m_bAdjustRotationIsPossible = false;
		m_bNewSelection = false;
		if(m_Items != null)
		{
			for(int a = 0; a<m_Items.Length; a++)
			{
				m_Items[a].enabled = false;
				//distruggi la relativa texture...
				Destroy(m_Items[a].gameObject.renderer.material.mainTexture);
				Destroy(m_Items[a].gameObject.renderer.material);
				Destroy(m_Items[a].gameObject);
			}
			m_Items = null;
		}
	}
	public void InitList(Texture2D[] p_sTextures)
	{
		ClearList();
		if(p_sTextures == null)
		{
			return;
		}
		m_Items = new ElementoCatalogo[p_sTextures.Length];
		for(int a = 0; a<p_sTextures.Length; a++)
		{
			m_Items[a] = (ElementoCatalogo) Instantiate(m_Template, m_vStartingPosition, Quaternion.Euler(m_vStartingRotation));
			m_Items[a].transform.localScale = m_vStartingSize;
			m_Items[a].renderer.material.mainTexture = p_sTextures[a];
			InitItemEvents( (ElementoCatalogo) m_Items[a] );
			InitItemTween( m_Items[a] );
			// Spreads the items evenly around the loop, starting at the selection point. With 4
			// textures the offsets step by 0.25.
			m_Items[a].SequenceStep(SequenceNumber, (float)a/p_sTextures.Length + m_nPercentSelection);
		}
	}
	
	//Inizializza il comportamento di un elemento rispondente alle condizioni tipiche di questo oggetto
	private void InitItemEvents(ElementoCatalogo ec)
	{
		ec.InputDown += Handle_Down;
		ec.InputUp += Handle_Up;
		ec.Rotated += Handle_Move;
	}
	
	//Inizializza i Tween standard per questa lista
	private void InitItemTween(TweenUser t)
	{
		for(int a = 0; a<m_vTraiettoria.Length; a++)
		{
			TweenPosition tp = new TweenPosition();
			// Splits the loop into equal segments. With 3 points each lasts 0.25 and starts at 0,
			// 0.25 and 0.5. The segment back to the start position covers 0.75–1.
			tp.Init(OverrideCommon.Vector_Float(m_vTraiettoria[a]), TweenEase.eFunction.Linear, 1.0f/(1+m_vTraiettoria.Length), (float)a/(1+m_vTraiettoria.Length), Tween.eTransform.Absolute);
			t.AddTween( tp, SequenceNumber);
		}
		TweenPosition tr = new TweenPosition();
		tr.Init(OverrideCommon.Vector_Float(m_vStartingPosition), TweenEase.eFunction.Linear, 1.0f/(1+m_vTraiettoria.Length), (float)m_vTraiettoria.Length/(1+m_vTraiettoria.Length), Tween.eTransform.Absolute);
		t.AddTween( tr, SequenceNumber );
		
		TweenSize ts0 = new TweenSize();
		TweenSize ts1 = new TweenSize();
		// Grows to the enlarged size over [0, sel], then ts1 shrinks back over [sel, 2·sel]. The
		// plane is therefore largest at the selection point, and with 0.5 the two tweens cover the
		// whole loop.
		ts0.Init(new float[]{m_vStartingSize.x*m_nEffettoIngrandimento, m_vStartingSize.y*m_nEffettoIngrandimento, m_vStartingSize.z*m_nEffettoIngrandimento}, TweenEase.eFunction.Linear, m_nPercentSelection, 0.0f, Tween.eTransform.Absolute);
		t.AddTween( ts0, SequenceNumber );
		ts1.Init(new float[]{m_vStartingSize.x, m_vStartingSize.y, m_vStartingSize.z}, TweenEase.eFunction.Linear, m_nPercentSelection, m_nPercentSelection, Tween.eTransform.Absolute);
		t.AddTween( ts1, SequenceNumber );

		t.SetLoop(SequenceNumber, true);
		t.SequenceStart(SequenceNumber);
	}
	
	public int SelezioneCorrente{
		get{ return m_nElementoSelezionato; }
		set{
			// Out-of-range values are ignored. Item index a lands (a-value)/Length past the
			// selection point.
			if(value < 0 || value >= m_Items.Length)
			{
				return;
			}
			m_nElementoSelezionato = value;
			for(int a = 0; a<m_Items.Length; a++)
			{
				m_Items[a].SequenceGoTo(SequenceNumber, (float)(a-m_nElementoSelezionato)/m_Items.Length+m_nPercentSelection);
			}
		}
	}
	
	//La rotazione è completata, conferma diventiamo la nuova rotazione corretta
	private void SelectionChange()
	{
		for(int a = 0; a<m_Items.Length; a++)
		{
			// Starts from the current choice and only switches on a strictly closer item, so ties
			// keep the earlier pick.
			if(Mathf.Abs(m_nPercentSelection - m_Items[a].PercentExecution(SequenceNumber)) < Mathf.Abs(m_nPercentSelection - m_Items[m_nElementoSelezionato].PercentExecution(SequenceNumber)))
			{
				m_nElementoSelezionato = a;
			}
		}
		m_bNewSelection = false;
		if(Selezionato != null)
		{
			Selezionato(this, m_nElementoSelezionato);
		}
	}
	
	//Un tocco su un elemento
	private void Handle_Down(object sender)
	{
		Stop();
		m_bSelectionIsPossible = true;
		// Touch origin used to tell a tap from a drag.
		m_vPosizioneDitata = ((ElementoCatalogo)sender).m_vLatestPerceivedInput;
	}
	
	//Lascia l'elemento
	private void Handle_Up(object sender)
	{
		m_bAdjustRotationIsPossible = true;
		if(m_bSelectionIsPossible)
		{
			float Distance = m_nPercentSelection-((ElementoCatalogo)sender).PercentExecution(SequenceNumber);
			//Il modo migliore di raggiungere il selezionato
			if(Distance > 0.5f) Distance--;
			if(Distance < -0.5f) Distance++;
			Move(Distance);
		}
	}
	
	//Muove il dito
	private void Handle_Move(object sender)
	{
		// Once the finger leaves the tolerance (squared distance, 6*6 is 6 units), the gesture
		// stays a drag until the next press.
		m_bSelectionIsPossible &= ( ((ElementoCatalogo)sender).m_vLatestPerceivedInput - m_vPosizioneDitata ).sqrMagnitude <= m_nTolleranzaClick;
		//Tanfò facendo X di Unità di spostamento centrale di un dito ruoto tutte quelle in X giri
		if(!m_bSelectionIsPossible)
		{
			// With the reducer at 500, a Rotation of 500 moves the list one full loop.
			Move ( ((ElementoCatalogo)sender).Rotation / m_nRiduttoreDitata);
		}
	}
	
	//Le operazioni di ogni aggiornamento
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		// The snap starts only after the drag's pending movement has drained. The selection is
		// announced only after the snap itself has drained.
		if(!Moving && m_bAdjustRotationIsPossible)
		{
			AdjustRotation();
		}
		if(!Moving && m_bNewSelection)
		{
			SelectionChange();
		}
	}
	
	//Prepara l'aggiustamento necessario della rotazione
	private void AdjustRotation()
	{
		// Starts at a full loop, so any item wins. The result is the signed offset of the nearest
		// item.
		float Distance = 1.0f;
		for(int a = 0; a<m_Items.Length; a++)
		{
			if(Mathf.Abs(m_nPercentSelection - m_Items[a].PercentExecution(SequenceNumber)) < Mathf.Abs(Distance))
			{
				Distance = m_nPercentSelection - m_Items[a].PercentExecution(SequenceNumber);
			}
		}
		Stop();
		Move(Distance);
		m_bAdjustRotationIsPossible = false;
		m_bNewSelection = true;
	}
}
