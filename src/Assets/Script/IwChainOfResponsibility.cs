/*
 * Passes every input callback and ListeningGroup on to the InputWrapperListener found on m_Father,
 * so this object's touches reach another object's handler. Start must run before any call, because
 * m_Deliver is only set there.
 */
using UnityEngine;

public class IwChainOfResponsibility : MonoBehaviour, InputWrapperListener
{	public GameObject m_Father ;
	
	private InputWrapperListener m_Deliver ; 

	private void Start()
	{	
		
		m_Deliver= (InputWrapperListener)m_Father.GetComponent("InputWrapperListener");
		Debug.Log("Nome del Deliver"+m_Deliver);
	}
	
	
	public void IwInputDown(InputWrapperEventArgs args)
	{	
		Debug.Log("Trasferimento");
		m_Deliver.IwInputDown(args);
	}
	public void IwInputMove(InputWrapperEventArgs args)
	{
		m_Deliver.IwInputMove(args) ;
	}
	public void IwInputUp(InputWrapperEventArgs args)
	{   
		m_Deliver.IwInputUp(args);
	}
	public void IwInputStopped(InputWrapperEventArgs args)
	{
		m_Deliver.IwInputStopped(args)  ;
	}
	public int ListeningGroup
	{	get {
		Debug.Log("Gruppo "+ m_Deliver.ListeningGroup);
			return m_Deliver.ListeningGroup;
			}
		set {m_Deliver.ListeningGroup = value;}
	}
	

	
}
