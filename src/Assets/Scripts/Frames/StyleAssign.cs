/*
 * During Awake, gives every FrameTxtImg under the listed containers, except those in
 * m_ExcludeList, its own copies of the shared normal and highlight styles, and assigns disabled
 * buttons the shared disabled style. Running in Awake lets this happen before the frames' Start
 * copies their styles.
 */
using System.Collections.Generic;

using UnityEngine;

public class StyleAssign : MonoBehaviour
{
    public GameObject[] m_Containers;
	public List<FrameTxtImg> m_ExcludeList;

    public GUIStyle m_Style;
    public GUIStyle m_StyleHighlight;
    public GUIStyle m_StyleDisabled;

    void Awake()
    {
        foreach(GameObject go in m_Containers)
        {
            foreach(FrameTxtImg f in go.GetComponentsInChildren<FrameTxtImg>())
            {
				if(!m_ExcludeList.Contains(f))
				{
            		// Separate copies mean texture and font changes on one frame do not reach the
            		// others; the disabled style, by contrast, is one shared instance.
            		f.m_Style = new GUIStyle(m_Style);
            		f.m_StyleTextHighlight = new GUIStyle(m_StyleHighlight);
            		if(f is FrameBtn2State)
						((FrameBtn2State)f).m_StyleDisabled = m_StyleDisabled;
				}
            }
        }
    }
}
