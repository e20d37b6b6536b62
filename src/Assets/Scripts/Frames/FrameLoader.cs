/*
 * At Awake, loads the "Frames" text resource into a static table that maps frame names to
 * fractional rects. Frame.Start reads this table by GameObject name, so this component's Awake
 * must run before those frames start.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

class FrameLoader : MonoBehaviour
{
	protected static Hashtable Positions = new Hashtable();
	
	void Awake()
	{
		Debug.Log("Camera: " + Camera.main.pixelWidth + " " + Camera.main.pixelHeight);
		
		TextAsset asset = (TextAsset)Resources.Load("Frames", typeof(TextAsset));
        if (asset == null) 
			return;
			
		string[] lines = asset.text.Split('\n');
		
		foreach (string l in lines)
        {
			// Each line is tab-separated: name, x, y, width, height, parsed with invariant culture
			// so a dot is always the decimal separator.
			if(l == string.Empty) continue;
			
        	string[] words = l.Split('\t');
			
			// Hashtable.Add throws on a repeated name, which stops the remaining lines from
			// loading.
			Positions.Add(words[0], new Rect(	float.Parse(words[1], CultureInfo.InvariantCulture), 
												float.Parse(words[2], CultureInfo.InvariantCulture), 
												float.Parse(words[3], CultureInfo.InvariantCulture), 
												float.Parse(words[4], CultureInfo.InvariantCulture)));
		}
	}
	
	public static Rect GetScreenPercent(string p_sFrame)
	{
		if(!Positions.ContainsKey(p_sFrame))
		{
			Debug.LogError("Non trovate le coordinate di un frame");
			Debug.LogError(p_sFrame);

			// An unknown name logs an error and falls back to the whole area, from 0,0 with size
			// 1,1.
			return new Rect(0, 0, 1, 1);
		}
			
		return (Rect)Positions[p_sFrame];
	}
	
}
