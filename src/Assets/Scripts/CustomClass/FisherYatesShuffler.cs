/*
 * Shuffles an array in place by the Fisher–Yates method.
 */
using UnityEngine;

public class FisherYatesShuffler<T>{
	public void Shuffle(T[] p_Items){
		for(int l_nIndex = p_Items.Length - 1; l_nIndex > 0; l_nIndex--){
			// Integer Random.Range excludes its max, so index i swaps with any of 0..i, itself
			// included; arrays of 0 or 1 items stay as they are.
			int l_nSwap = Random.Range(0, l_nIndex + 1);
			T l_Temp = p_Items[l_nIndex];
			p_Items[l_nIndex] = p_Items[l_nSwap];
			p_Items[l_nSwap] = l_Temp;
		}
	}
}
