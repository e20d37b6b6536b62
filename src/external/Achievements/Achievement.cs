/*
 * Base for achievements. A subclass stores its progress in the string Value. Init loads a saved
 * value or m_sDefault, LevelStart decides whether the level counts, and the Achieved setter raises
 * ResultChanged when the flag flips.
 */
using UnityEngine;

public abstract class Achievement : MonoBehaviour
{
	public event EventWithoutParams ResultChanged;
	
	//variabili private
	
	private bool m_bAchieved = false;
	/// <summary>
	/// Stays false until Init finishes, so assigning Value inside Init changes Achieved without
	/// raising ResultChanged.
	/// </summary>
	private bool m_bStartingValueIsSet = false;
	protected bool m_bIsApplied = false;
	
	//variabili pubbliche
	public string Id;
	
	public string m_sDefault;
	public string m_sTexture;
	public string m_sTexturePreview;
	public int Mission;
	public eApplicable m_Applicable = eApplicable.Any;
	
	//proprietà
	public virtual bool Achieved { 
	    get { return m_bAchieved; } 
	    protected set { 
	        if (m_bAchieved != value){
				m_bAchieved = value;
				if (m_bStartingValueIsSet && ResultChanged != null) 
					ResultChanged(this);
			}
	    } 
	}
	
	public abstract string Value {
	    get;
	    set;
	}
	
	protected void NotifyChange(){
		if (ResultChanged != null) 
			ResultChanged(this);
	}
	
	/// <summary>
	/// The default check accepts a string with exactly one '/'. "3/10" splits into two parts and
	/// passes, while "3" or "1/2/3" fall back to m_sDefault.
	/// </summary>
	protected virtual bool IsStartingValueAcceptable(string p_sStartingValue){
		string[] s = p_sStartingValue.Split('/');
		return s.Length == 2;
	}
	
	public void Init(string p_sStartingValue){
		if (IsStartingValueAcceptable(p_sStartingValue)){
			Value = p_sStartingValue;
		} else {
			Value = m_sDefault;
		}
		m_bStartingValueIsSet = true;
	}
	
	/// <summary>
	/// Sets m_bIsApplied, which subclasses check before counting hits.
	/// </summary>
	public virtual void LevelStart(int p_nLevel){
		switch (m_Applicable){
		case eApplicable.Any:
		    m_bIsApplied = true;
		    break;
		case eApplicable.Blitz:
			m_bIsApplied = (int)LevelController.eMode.Blitz == p_nLevel;
			break;
		case eApplicable.Survival:
			m_bIsApplied = (int)LevelController.eMode.Survival == p_nLevel;
			break;
		case eApplicable.Fruits:
			m_bIsApplied = 0 <= p_nLevel;
			break;
		}
	}
	
	public virtual void LevelOver(bool p_bResult){}
	
	public virtual void HitResult(Fruit sender){}
	
	public enum eApplicable{
		Any = -1,
		Fruits = 0,
		Blitz = 1,
		Survival = 2
	}
}
