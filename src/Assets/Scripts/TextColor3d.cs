/*
 * Colors a numeric TextMesh by thresholds and, at low values, pulses it between red and the blink
 * color. SetValue picks the color and blink state, and Update then animates it while blinking.
 * Awake must run before SetValue so the mesh is cached.
 */
using UnityEngine;

public class TextColor3d : MonoBehaviour {
	public Color m_Green = Color.green;
	public Color m_Yellow = Color.yellow;
	public Color m_Red = Color.red;
	public Color m_Blink = Color.black;
	public int m_nYellowValue=5;
	public int m_nRedValue=3;
	public int m_nBlinkValue=1;
	public float m_nBlinkFreq=3f;
	private float m_nBlinkMod=-1f;
	
	private bool m_bBlinking=false;
	private float m_nBlinkTime=0f;
	private TextMesh m_Mesh;
	
	// Use this for initialization
	void Awake () {
		this.m_Mesh = (TextMesh)gameObject.GetComponent(typeof(TextMesh));	
	}
	
	public void SetValue(int p_nValue, string p_sFormat){
		this.m_Mesh.text = p_nValue.ToString(p_sFormat);
		m_nBlinkTime = 0;
		m_nBlinkMod = -1f;
		// With defaults, values above 5 are green, 4 to 5 are yellow, and 3 or less are red; 1 or
		// less also blinks.
		if(p_nValue>this.m_nYellowValue){
			gameObject.renderer.material.color = this.m_Green;	
		}else if(p_nValue>this.m_nRedValue){
			gameObject.renderer.material.color = this.m_Yellow;	
		}else{
			gameObject.renderer.material.color = this.m_Red;
		}
		this.m_bBlinking = p_nValue<=this.m_nBlinkValue;
	}
	
	
	// Update is called once per frame
	void Update () {
		if(this.m_bBlinking){
			// Ramps between 0 and 1 at m_nBlinkFreq per second; starting at 0 with mod -1, the
			// first frame clamps at 0 and flips upward.
			m_nBlinkTime = Mathf.Clamp01(m_nBlinkTime +Time.deltaTime*m_nBlinkFreq*this.m_nBlinkMod);
			if(m_nBlinkTime==0 || m_nBlinkTime==1)
			{
				m_nBlinkMod = -this.m_nBlinkMod;
			}
			Color newColor = new Color(m_Blink.r*m_nBlinkTime +m_Red.r*(1-m_nBlinkTime),m_Blink.g*m_nBlinkTime +m_Red.g*(1-m_nBlinkTime),m_Blink.b*m_nBlinkTime +m_Red.b*(1-m_nBlinkTime));
			gameObject.renderer.material.color = newColor;
		}
	}
}
