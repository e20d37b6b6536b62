/*
 * Fill bar drawn as a rect with a solid-colour 1x1 texture background. Setting Value or Percent
 * clamps the value to Min..Max and resizes m_Coordinates in proportion to the full rect captured
 * at Start. The direction decides which edge moves.
 */
using UnityEngine;

public class ProgressBar : FrameTxtImg
{
	protected float m_nValue;
	
	public enum Direction {
		horizontal,
		downwards,
		upwards
	}
	
	public Direction MyDirection;
	public float Min;
	public float Max = 10;
	
	protected Rect m_StartingRect;
	
	public Color color = Color.white;
	private Texture2D texture;
	
	protected override void Start()
	{
		base.Start();
		SetColor(color);
		// Captured after base.Start so the full bar size is the resolved pixel rect; a Value set
		// before Start scales against an empty rect.
		m_StartingRect = m_Coordinates;
		
	}
	
	public float Value
	{
		get
		{
			return m_nValue;
		}
		set
		{
			m_nValue = Mathf.Clamp(value, Min, Max);
			SetRectValue();
		}
	}

	public float Percent
	{
		get
		{
			return (m_nValue - Min) / (Max - Min);
		}
		set
		{
			// Example: Min 0 and Max 10 with Percent 0.25 gives a value of 2.5.
			m_nValue = Mathf.Clamp(Min + value * (Max - Min), Min, Max);
			SetRectValue();
		}
	}
	
	public void SetColor(Color p_c)
	{
		color = p_c;
		// The texture is created once and repainted on each colour change.
		if(texture == null)
			texture = new Texture2D(1, 1);
		texture.SetPixel(0, 0, color);
		texture.Apply();
		m_Style.normal.background = texture;
		
	}

	protected void SetRectValue()
	{
		switch (MyDirection)
		{
		case Direction.horizontal:
			m_Coordinates.width = m_StartingRect.width * (m_nValue - Min) / (Max - Min);
		break;
		case Direction.downwards:
			m_Coordinates.height = m_StartingRect.height * (m_nValue - Min) / (Max - Min);
		break;
		case Direction.upwards:
			// The bottom edge stays fixed while the top moves. Example: a full height of 100 at
			// 30% moves yMin down by 70, giving a height of 30.
			m_Coordinates.yMin = m_StartingRect.yMin + m_StartingRect.height * (1 - (m_nValue - Min) / (Max - Min));
			m_Coordinates.height = m_StartingRect.height * (m_nValue - Min) / (Max - Min);
		break;
			
		}
		
		
		
		
	}
	

}
