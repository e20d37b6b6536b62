using UnityEngine;

/// <summary>
/// A fixed ring of 7 planes is reused for any number of textures. Textures are swapped onto the far
/// slots as the ring turns.
/// </summary>
public class TweenListRotatingPlanesConstant : TweenListPilot {
	
	//per inizializzare delle rette in generale
	public ElementoCatalogo m_Template;
	public GameObject m_Cornice;
	public Vector3 m_vStartingPosition;
	public Vector3 m_vStartingRotation;
	//Per qualsiasi cosa
	public Vector3[] m_vTraiettoria;
	//Le texture della lista
	private Texture2D[] m_Disegni;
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
	/// <summary>
	/// SetAllTextures and Handle_SequenceOver hard-code slots 0–6 and the offsets 3 and 4, so this
	/// must stay 7.
	/// </summary>
	private int m_nElemsVisible = 7;
	
	//Interni
	private bool m_bSelectionIsPossible = false;
	private bool m_bAdjustRotationIsPossible = false;
	private bool m_bNewSelection = false;
	private int m_nElementoSelezionato = 0;
	private int m_nValoreSelezionato = 0;
	private int m_nValoreTempOnTop = 0;
	private Vector2 m_vPosizioneDitata;
	
	
	//Eventi miei
	public event EventAction<TweenListPilot, int> Selezionato;
	public event EventAction<TweenListPilot, int> TempSelezione;
	
	protected override float PercentStart{ get{ return 0.0f; } }
	protected override int SequenceNumber{ get{ return 0; } }
	
	//Crea e inizializza il meccanismo tweening
	protected override void InitTweens ()
	{
		// Items are created here and replace whatever m_Items held.
		m_Items = new ElementoCatalogo[ m_nElemsVisible ];
		for(int a = 0; a<m_nElemsVisible; a++)
		{
			m_Items[a] = (ElementoCatalogo) Instantiate(m_Template, m_vStartingPosition, Quaternion.Euler(m_vStartingRotation));
			InitItemEvents( (ElementoCatalogo) m_Items[a] );
			InitItemTween( m_Items[a] );
		}
		// The ring starts hidden and empty until InitList supplies textures.
		ClearList();
		SelectionChange();
	}
	
	public void ClearList()
	{
		m_nElementoSelezionato = 0;
		m_nValoreTempOnTop = 0;
		m_nValoreSelezionato = 0;
		m_Cornice.renderer.enabled = false;
		if(m_Disegni != null)
		{
			for(int a = 0; a<m_Disegni.Length; a++)
			{
				// Destroys the textures given to InitList, so the list owns them after that call.
				Destroy(m_Disegni[a]);
			}
		}
		m_Disegni = null;
		Resources.UnloadUnusedAssets();
		for(int a = 0; a < m_nElemsVisible; a++)
		{
			// Puts item a at a/7 past the selection point, so item 0 is selected.
			m_Items[a].SequenceGoTo(SequenceNumber, (float)a/m_nElemsVisible+m_nPercentSelection);
			m_Items[a].renderer.enabled = false;
			((ElementoCatalogo)m_Items[a]).ListeningGroup = -1;
		}
	}
	
	//Primo caricamento, in caso cambia bisogna ridare tutti i colori
	public void InitList(Texture2D[] p_Textures)
	{
		ClearList();
		if(p_Textures == null)
		{
			return;
		}
		m_Disegni = p_Textures;
		SetAllTextures();
		for(int a = 0; a < m_Items.Length; a++)
		{
			m_Items[a].renderer.enabled = true;
			((ElementoCatalogo)m_Items[a]).ListeningGroup = 0;
		}
	}
	
	//Inizializza il comportamento di un elemento rispondente alle condizioni tipiche di questo oggetto
	private void InitItemEvents(ElementoCatalogo ec)
	{
		ec.InputDown += Handle_Down;
		ec.InputUp += Handle_Up;
		ec.Rotated += Handle_Move;
		ec.SequenceOver += Handle_SequenceOver;
	}
	
	//Inizializza i Tween standard per questa lista
	private void InitItemTween(TweenUser t)
	{
		for(int a = 0; a<m_vTraiettoria.Length; a++)
		{
			TweenPosition tp = new TweenPosition();
			tp.Init(OverrideCommon.Vector_Float(m_vTraiettoria[a]), TweenEase.eFunction.Linear, 1.0f/(1+m_vTraiettoria.Length), (float)a/(1+m_vTraiettoria.Length), Tween.eTransform.Absolute);
			t.AddTween( tp, SequenceNumber);
		}
		TweenPosition tr = new TweenPosition();
		tr.Init(OverrideCommon.Vector_Float(m_vStartingPosition), TweenEase.eFunction.Linear, 1.0f/(1+m_vTraiettoria.Length), (float)m_vTraiettoria.Length/(1+m_vTraiettoria.Length), Tween.eTransform.Absolute);
		t.AddTween( tr, SequenceNumber );
		
		TweenSize ts0 = new TweenSize();
		TweenSize ts1 = new TweenSize();
		ts0.Init(new float[]{m_vStartingSize.x*m_nEffettoIngrandimento, m_vStartingSize.y*m_nEffettoIngrandimento, m_vStartingSize.z*m_nEffettoIngrandimento}, TweenEase.eFunction.Linear, m_nPercentSelection, 0.0f, Tween.eTransform.Absolute);
		t.AddTween( ts0, SequenceNumber );
		ts1.Init(new float[]{m_vStartingSize.x, m_vStartingSize.y, m_vStartingSize.z}, TweenEase.eFunction.Linear, m_nPercentSelection, m_nPercentSelection, Tween.eTransform.Absolute);
		t.AddTween( ts1, SequenceNumber );

		t.SetLoop(SequenceNumber, true);
		t.SequenceStart(SequenceNumber);
	}
	
	//Imposta le texture giuste sui display
	private void SetAllTextures()
	{
		// Slots 0–3 show the selected texture and the next three. Slots 4–6 show the three before
		// it (offsets -3..-1). With fewer than 7 textures, textures repeat.
		for(int a = 0; a <= 3; a++)
		{
			m_Items[a].renderer.material.mainTexture = m_Disegni[(m_nValoreSelezionato + a) % m_Disegni.Length];
		}
		for(int a = 4; a <= 6; a++)
		{
			// Adding Length*10 keeps the dividend positive, because C# % keeps the sign. With 5
			// textures, selection 0 and slot 4, (50-3)%5 = 2.
			m_Items[a].renderer.material.mainTexture = m_Disegni[(m_Disegni.Length*10 + m_nValoreSelezionato + a - m_nElemsVisible) % m_Disegni.Length];
		}
	}
	
	private void Handle_SequenceOver(TweenUser sender, int p_nSeq)
	{
		// Does nothing until InitList has supplied textures.
		if(m_Disegni == null)
		{
			return;
		}
		int PrevSel = m_nElementoSelezionato;
		SelectionChange();
		if(m_nElementoSelezionato == PrevSel)
		{
			return;
		}
		
		// The two slots opposite the selected one in a ring of 7. With selection 0 they are 4 and
		// 3; these are the slots retextured.
		int curr0 = (m_nElementoSelezionato + 4) % m_nElemsVisible;
		int curr1 = (m_nElementoSelezionato + 3) % m_nElemsVisible;
		int InOut = -1;
		// Only a step to the next index counts as forward. Any other change, including a jump,
		// counts as one step back.
		if(m_nElementoSelezionato == (PrevSel+1) % m_nElemsVisible)
		{
			InOut = 1;
		}
		
		m_nValoreTempOnTop = (m_Disegni.Length*10 + m_nValoreTempOnTop + InOut) % m_Disegni.Length;
		
		if(TempSelezione != null)
		{
			TempSelezione(this, m_nValoreTempOnTop);
		}
		
		// Slot selected+3 gets texture value+3 and slot selected+4 gets value-3, matching the
		// SetAllTextures layout.
		int In = (m_Disegni.Length*10 + m_nValoreTempOnTop + 3) % m_Disegni.Length;
		int Out = (m_Disegni.Length*10 + m_nValoreTempOnTop - 3) % m_Disegni.Length;
		
		m_Items[curr1].renderer.material.mainTexture = m_Disegni[In];
		m_Items[curr0].renderer.material.mainTexture = m_Disegni[Out];
	}
	
	public int SelezioneCorrente{
		get{ return m_nValoreSelezionato; }
		set{
			if(value < 0 || value >= m_Disegni.Length)
			{
				return;
			}
			m_nValoreSelezionato = value;
			m_nValoreTempOnTop = value;
			// Resets the ring to the layout SetAllTextures assumes, with item 0 holding the
			// selected texture.
			m_nElementoSelezionato = 0;
			for(int a = 0; a<m_Items.Length; a++)
			{
				m_Items[a].SequenceGoTo(SequenceNumber, (float)a/m_Items.Length+m_nPercentSelection);
			}
			// The frame is shown only when there are textures.
			m_Cornice.renderer.enabled = m_Disegni.Length != 0;
			SetAllTextures();
		}
	}
	
	//L'elemento nella posizione centrale che soddisfa le ricerche dell'utente [3[0/1/2/3/4] per cornice].
	private void SelectionChange()
	{
		// Unlike the other lists, this only updates the index and raises no event.
		for(int a = 0; a<m_Items.Length; a++)
		{
			if(Mathf.Abs(m_nPercentSelection - m_Items[a].PercentExecution(SequenceNumber)) < Mathf.Abs(m_nPercentSelection - m_Items[m_nElementoSelezionato].PercentExecution(SequenceNumber)))
			{
				m_nElementoSelezionato = a;
			}
		}
	}
	
	//Un tocco su un elemento
	private void Handle_Down(object sender)
	{
		Stop();
		m_bSelectionIsPossible = true;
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
		// The frame is hidden while the finger drags.
		m_Cornice.renderer.enabled = false;
		m_bSelectionIsPossible &= ( ((ElementoCatalogo)sender).m_vLatestPerceivedInput - m_vPosizioneDitata ).sqrMagnitude <= m_nTolleranzaClick;
		//Tanfò facendo X di Unità di spostamento centrale di un dito ruoto tutte quelle in X giri
		if(!m_bSelectionIsPossible)
		{
			Move ( ((ElementoCatalogo)sender).Rotation / m_nRiduttoreDitata);
		}
		// Textures are updated on every drag event so swaps keep pace with the finger.
		Handle_SequenceOver(null, SequenceNumber);
	}
	
	//Le operazioni di ogni aggiornamento
	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		if(!Moving && m_bAdjustRotationIsPossible)
		{
			AdjustRotation();
		}
		if(!Moving && m_bNewSelection)
		{
			m_Cornice.renderer.enabled = true;
			// Runs before committing, so m_nValoreTempOnTop reflects the ring's final snapped
			// position.
			Handle_SequenceOver(null, SequenceNumber);
			m_bNewSelection = false;
			m_nValoreSelezionato = m_nValoreTempOnTop;
			if(Selezionato != null)
			{
				Selezionato(this, m_nValoreSelezionato);
			}
		}
	}
	
	//Prepara l'aggiustamento necessario della rotazione
	private void AdjustRotation()
	{
		// Starts at a full loop, so any item wins. The result is the nearest item's signed offset.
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
