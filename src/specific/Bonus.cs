/*
 * Bonus object whose texture is loaded from the base path, the type name and a suffix.
 */
using UnityEngine;

public class Bonus : TableObject
{
    public enum eType
    {
        Any = -1, Coin, Coins, Money, Timer, Shake, Hammer
    };

    public eType m_Type;
	public AudioClip m_SoundHit;

	public Bonus () {}

	#region graphic

	protected override void SetTexture(string p_sSuffix){
		m_Sopra.renderer.material.mainTexture = (Texture)Resources.Load(m_sTexturePath + m_Type.ToString() + p_sSuffix);
	}

	public override eState State{
		get{return base.State;}
		set{
			base.State = value;
			// Dead becomes Disappeared at once; the second assignment is not Dead, so it does not
			// repeat.
			if (State == eState.Dead) State = eState.Disappeared;
		}
	}
    #endregion
}
