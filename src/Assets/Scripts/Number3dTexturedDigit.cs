/*
 * Displays a digit by setting the material texture to Numbers[value].
 */
using UnityEngine;
[RequireComponent(typeof(Renderer))]
public class Number3dTexturedDigit : MonoBehaviour {
	
	public Texture[] Numbers;
	
	public int Value
	{
		set
		{
			renderer.material.mainTexture = Numbers[value];
		}
	}

}
