using UnityEngine;

//Questa è la base generale della lista, non è specializzata per alcun modello di naviagazione
//In poche parole un semplice "resettable feasible sequence"
public abstract class TweenListPilot : MonoBehaviour {
	//Gli elementi del carosello
	public TweenUser[] m_Items;
	//in che misura la lista è stata percorsa
	private float m_nPercentCurrent;
	/// <summary>
	/// Movement requested but not yet applied. FixedUpdate drains it and Stop clears it.
	/// </summary>
	private float m_nPercentRequiredMod;
	public float m_nMovementPerFrame = 0.01f;
	
	public enum eListType
    {
    	Da_0_a_1,
        ScorrimentoContinuo,
    }  
    public eListType m_ListType; 
	
	protected abstract float PercentStart{ get; }
	protected abstract int SequenceNumber{ get; }

	protected abstract void InitTweens();
	
	protected float Movement{
		get{return m_nPercentRequiredMod; }
	}
	
	protected virtual void Start () {
		InitTweens();
		// Set after InitTweens, so the subclass's tween setup never sees this value.
		m_nPercentCurrent = PercentStart;
	}
	
	//Ferma la lista
	public virtual void Stop(){
		m_nPercentRequiredMod = 0.0f;
	}
	
	//Se voglio che la lista possa fermarsi da sola
	protected virtual void FixedUpdate(){
		float nStep = 0.0f;
		if(m_nPercentRequiredMod!=0)
		{
			float ValAssolutoDaPercorrere = Mathf.Abs(m_nPercentRequiredMod);
			// The last step takes exactly what remains, so the pending value reaches 0. With 0.025
			// pending and a step of 0.01, the steps are 0.01, 0.01, 0.005.
			if(ValAssolutoDaPercorrere <= m_nMovementPerFrame)
			{
				nStep = m_nPercentRequiredMod;
			}else{
				nStep = m_nMovementPerFrame * (m_nPercentRequiredMod/ValAssolutoDaPercorrere);
			}
			m_nPercentRequiredMod -= nStep;
			m_nPercentCurrent += nStep;
			foreach(TweenUser user in m_Items)
			{
				user.SequenceStep(SequenceNumber, nStep);
			}
		}
	}

	//Muovi la lista del parametro dato
	public virtual void Move(float p_nPercent)
	{
		//True se presente limiti alla lista
		float NewRequest = m_ListType==eListType.Da_0_a_1 ? Mathf.Clamp(p_nPercent, -m_nPercentCurrent-m_nPercentRequiredMod, 1.0f-m_nPercentCurrent-m_nPercentRequiredMod) : p_nPercent;
		m_nPercentRequiredMod += NewRequest;
	}

	public virtual float Position{
		get{return m_nPercentCurrent; }
		set{
			//True se presente limiti alla lista
			m_nPercentRequiredMod = m_ListType==eListType.Da_0_a_1 ? Mathf.Clamp(value - m_nPercentCurrent, -m_nPercentCurrent, 1.0f-m_nPercentCurrent) : value;
			PositionSet();
		}
	}
	
	public virtual bool Moving{
		get{return m_nPercentRequiredMod!=0;}
	}
	
	/// <summary>
	/// Applies the whole pending delta to every item in one step, then clears it. Moving is false
	/// afterwards.
	/// </summary>
	protected virtual void PositionSet(){
		foreach(TweenUser user in m_Items)
		{
			user.SequenceStep(SequenceNumber, m_nPercentRequiredMod);
		}
		m_nPercentCurrent += m_nPercentRequiredMod;
		m_nPercentRequiredMod = 0.0f;
	}	
}
