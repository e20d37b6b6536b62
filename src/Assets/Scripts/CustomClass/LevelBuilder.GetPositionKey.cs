/*
 * Finds an object's position key by scanning the entries of m_ThingsOnTable.
 */
using System.Collections;

using UnityEngine;

public partial class LevelBuilder{
	private bool GetPositionKey(TableObject p_Object, out Vector2 p_vPositionKey){
		foreach(DictionaryEntry l_TableElem in m_ThingsOnTable){
			if((TableObject)l_TableElem.Value == p_Object){
				p_vPositionKey = (Vector2)l_TableElem.Key;
				return true;
			}
		}
		// When the object is absent, the key is Vector2.zero and the result false; otherwise the
		// first matching entry wins.
		p_vPositionKey = Vector2.zero;
		return false;
	}
}
