/*
 * Interpolates a fixed-length vector of floats from start to end values, optionally through up to
 * four ordered control points, using a Bernstein polynomial whose degree follows the number of
 * control points. Callers fill m_nValuesStart and m_nValuesEnd directly. IntermediateValuesSet and
 * IntermediateValuesRemove change the control points and reselect m_Function. Compute evaluates
 * every dimension into m_nValuesResult, which is the same array on every call, so a returned array
 * is overwritten by the next Compute.
 */
using UnityEngine;

public class TweenInterpolation
{
    public float[] m_nValuesStart;
    public float[] m_nValuesEnd;
    public float[] m_nValuesResult;
    /// <summary>
    /// Four control-point slots, each preallocated to the dimension count.
    /// </summary>
    float[][] m_nValuesInt = new float[4][];
    int m_nDimension;
    /// <summary>
    /// Index of the last filled control-point slot; -1 means none, which gives straight linear
    /// interpolation.
    /// </summary>
    int m_nHighestInterpolation = -1;
    delegate float InterpolationFunction(int p_nDimension, float p_nPercent);

    InterpolationFunction m_Function;

    public TweenInterpolation(int p_nDimension)
    {
        m_nDimension = p_nDimension;
        m_Function = Compute2Points;
        m_nValuesStart = new float[m_nDimension];
        m_nValuesEnd = new float[m_nDimension];
        m_nValuesResult = new float[m_nDimension];
        m_nValuesInt[0] = new float[m_nDimension];
        m_nValuesInt[1] = new float[m_nDimension];
        m_nValuesInt[2] = new float[m_nDimension];
        m_nValuesInt[3] = new float[m_nDimension];
    }

    public float[] IntermediateValuesGet(int p_nValue)
    {
        return m_nValuesInt[p_nValue];
    }

    /// <summary>
    /// Points must be added without gaps: with none set, setting index 1 is rejected because -1
    /// &lt; 0. The caller's array is stored by reference in place of the preallocated one. An index
    /// of 4 or more would throw IndexOutOfRangeException.
    /// </summary>
    public void IntermediateValuesSet(int p_nInt, float[] p_nValues)
    {
        if (m_nHighestInterpolation < p_nInt - 1)
        {
            Debug.LogError("TweenInterpolation::Trying to set point " + p_nInt + " without point " + (p_nInt - 1));
            return;
        }
        m_nValuesInt[p_nInt] = p_nValues;
        m_nHighestInterpolation = Mathf.Max(m_nHighestInterpolation, p_nInt);
        SetInterpolationFunction();
    }

    /// <summary>
    /// Later slots are shifted down element by element into the arrays already stored. If a slot
    /// holds an array passed to IntermediateValuesSet, the caller's array is overwritten. The last
    /// slot keeps its old values, but it lies beyond m_nHighestInterpolation and so is ignored.
    /// </summary>
    public void IntermediateValuesRemove(int p_nInt)
    {
        if (m_nHighestInterpolation < p_nInt)
        {
            Debug.LogError("TweenInterpolation::Trying to remove non existent point " + p_nInt);
            return;
        }
        for (int i = p_nInt + 1; i < 4; i++)
        {
            for (int j = 0; j < m_nDimension; j++)
            {
                m_nValuesInt[i - 1][j] = m_nValuesInt[i][j];
            }
        }
        m_nHighestInterpolation--;
        SetInterpolationFunction();
    }

    /// <summary>
    /// The degree is one more than the number of control points. Any value outside -1..3 leaves the
    /// current function in place.
    /// </summary>
    void SetInterpolationFunction()
    {
        switch (m_nHighestInterpolation)
        {
            case -1:
                m_Function = Compute2Points;
                break;
            case 0:
                m_Function = Compute3Points;
                break;
            case 1:
                m_Function = Compute4Points;
                break;
            case 2:
                m_Function = Compute5Points;
                break;
            case 3:
                m_Function = Compute6Points;
                break;
        }
    }

    /// <summary>
    /// Linear interpolation. Eased percents outside 0..1 extrapolate past the start or end.
    /// </summary>
    float Compute2Points(int p_nDimension, float p_nPercent)
    {
        return (m_nValuesEnd[p_nDimension] - m_nValuesStart[p_nDimension]) * p_nPercent + m_nValuesStart[p_nDimension];
    }

    /// <summary>
    /// Quadratic Bernstein blend. At percent 0.5 it gives 0.25*start + 0.5*point0 + 0.25*end, so
    /// the curve passes through the ends but not through the control point.
    /// </summary>
    float Compute3Points(int p_nDimension, float p_nPercent)
	{
		float t = 1.0f - p_nPercent;
		return t*(1-p_nPercent)*m_nValuesStart[p_nDimension] + 2*t*p_nPercent*m_nValuesInt[0][p_nDimension] + p_nPercent*p_nPercent*m_nValuesEnd[p_nDimension];
	}

	float Compute4Points(int p_nDimension, float p_nPercent)
	{
		float t = 1.0f - p_nPercent;
		return t*t*t*m_nValuesStart[p_nDimension] + 3*t*t*p_nPercent*m_nValuesInt[0][p_nDimension] + 3*t*p_nPercent*p_nPercent*m_nValuesInt[1][p_nDimension] + p_nPercent*p_nPercent*p_nPercent*m_nValuesEnd[p_nDimension];
	}

	float Compute5Points(int p_nDimension, float p_nPercent)
	{
		float t = 1.0f - p_nPercent;
		return t*t*t*t*m_nValuesStart[p_nDimension] + 4*t*t*t*p_nPercent*m_nValuesInt[0][p_nDimension] + 6*t*t*p_nPercent*p_nPercent*m_nValuesInt[1][p_nDimension] + 4*t*p_nPercent*p_nPercent*p_nPercent*m_nValuesInt[2][p_nDimension] + p_nPercent*p_nPercent*p_nPercent*p_nPercent*m_nValuesEnd[p_nDimension];
	}

	/// <summary>
	/// Quintic blend using binomial weights 1, 5, 10, 10, 5, 1 over start, the four points and end.
	/// </summary>
	float Compute6Points(int p_nDimension, float p_nPercent)
	{
		float t = 1.0f - p_nPercent;
		return t*t*t*t*t*m_nValuesStart[p_nDimension] + 5*t*t*t*t*p_nPercent*m_nValuesInt[0][p_nDimension] + 10*t*t*t*p_nPercent*p_nPercent*m_nValuesInt[1][p_nDimension] + 10*t*t*p_nPercent*p_nPercent*p_nPercent*m_nValuesInt[2][p_nDimension] + 5*t*p_nPercent*p_nPercent*p_nPercent*p_nPercent*m_nValuesInt[3][p_nDimension] + p_nPercent*p_nPercent*p_nPercent*p_nPercent*p_nPercent*m_nValuesEnd[p_nDimension];
	}
	
    public float[] Compute(float p_nPercent)
    {
        for (int i = 0; i < m_nDimension; i++)
        {
            m_nValuesResult[i] = m_Function(i, p_nPercent);
        }
        return m_nValuesResult;
    }

    /// <summary>
    /// Ignored dimensions copy their default instead of interpolating. Both arrays must hold at
    /// least m_nDimension entries.
    /// </summary>
    public float[] Compute(float p_nPercent, bool[] p_bIgnoredDimensions, float[] p_nDefaultValues)
    {
        for (int i = 0; i < m_nDimension; i++)
        {
            if (p_bIgnoredDimensions[i] == false)
            {
                m_nValuesResult[i] = m_Function(i, p_nPercent);
            }
            else
            {
                m_nValuesResult[i] = p_nDefaultValues[i];
            }
        }
        return m_nValuesResult;
    }
}
