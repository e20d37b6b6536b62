/*
 * Converts elapsed time and duration into an eased progress value using the classic easing curves.
 * The constructor picks one method from the eFunction value and keeps it in m_Function, and
 * Percent then forwards every call to it. Most curves give 0 at t=0 and 1 at t=d, but Back and
 * Elastic overshoot outside 0..1. No curve clamps its input, so t beyond d extrapolates. Each
 * OutIn variant and InOutBounce runs two sub-curves, one over each half of the duration, and
 * stitches them at 0.5.
 */
using UnityEngine;

public class TweenEase
{
    public enum eFunction {Linear, InQuad, OutQuad, InOutQuad, OutInQuad, InCubic, OutCubic, InOutCubic, OutInCubic, InQuart, OutQuart, InOutQuart, OutInQuart, InQuint, OutQuint, InOutQuint, OutInQuint, InSine, OutSine, InOutSine, OutInSine, InExpo, OutExpo, InOutExpo, OutInExpo, InCirc, OutCirc, InOutCirc, OutInCirc, InElastic, OutElastic, InOutElastic, OutInElastic, InBack, OutBack, InOutBack, OutInBack, InBounce, OutBounce, InOutBounce, OutInBounce};
    /// <summary>
    /// t is elapsed time and d is total duration; every curve divides by d, so a zero duration
    /// gives float Infinity or NaN rather than an exception.
    /// </summary>
    delegate float EaseFunction(float t, float d);

    EaseFunction m_Function;

	/// <summary>
	/// The delegate is chosen once here and never changes afterwards, so a TweenEase always applies
	/// the same curve.
	/// </summary>
	public TweenEase(eFunction p_Func)
	{
		switch(p_Func)
		{
		case eFunction.Linear:
			m_Function = Linear;
			break;
		case eFunction.InQuad:
			m_Function = InQuad;
			break;
		case eFunction.OutQuad:
			m_Function = OutQuad;
			break;
		case eFunction.InOutQuad:
			m_Function = InOutQuad;
			break;
		case eFunction.OutInQuad:
			m_Function = OutInQuad;
			break;
		case eFunction.InCubic:
			m_Function = InCubic;
			break;
		case eFunction.OutCubic:
			m_Function = OutCubic;
			break;
		case eFunction.InOutCubic:
			m_Function = InOutCubic;
			break;
		case eFunction.OutInCubic:
			m_Function = OutInCubic;
			break;
		case eFunction.InQuart:
			m_Function = InQuart;
			break;
		case eFunction.OutQuart:
			m_Function = OutQuart;
			break;
		case eFunction.InOutQuart:
			m_Function = InOutQuart;
			break;
		case eFunction.OutInQuart:
			m_Function = OutInQuart;
			break;
		case eFunction.InQuint:
			m_Function = InQuint;
			break;
		case eFunction.OutQuint:
			m_Function = OutQuint;
			break;
		case eFunction.InOutQuint:
			m_Function = InOutQuint;
			break;
		case eFunction.OutInQuint:
			m_Function = OutInQuint;
			break;
		case eFunction.InSine:
			m_Function = InSine;
			break;
		case eFunction.OutSine:
			m_Function = OutSine;
			break;
		case eFunction.InOutSine:
			m_Function = InOutSine;
			break;
		case eFunction.OutInSine:
			m_Function = OutInSine;
			break;
		case eFunction.InExpo:
			m_Function = InExpo;
			break;
		case eFunction.OutExpo:
			m_Function = OutExpo;
			break;
		case eFunction.InOutExpo:
			m_Function = InOutExpo;
			break;
		case eFunction.OutInExpo:
			m_Function = OutInExpo;
			break;
		case eFunction.InCirc:
			m_Function = InCirc;
			break;
		case eFunction.OutCirc:
			m_Function = OutCirc;
			break;
		case eFunction.InOutCirc:
			m_Function = InOutCirc;
			break;
		case eFunction.OutInCirc:
			m_Function = OutInCirc;
			break;
		case eFunction.InElastic:
			m_Function = InElastic;
			break;
		case eFunction.OutElastic:
			m_Function = OutElastic;
			break;
		case eFunction.InOutElastic:
			m_Function = InOutElastic;
			break;
		case eFunction.OutInElastic:
			m_Function = OutInElastic;
			break;
		case eFunction.InBack:
			m_Function = InBack;
			break;
		case eFunction.OutBack:
			m_Function = OutBack;
			break;
		case eFunction.InOutBack:
			m_Function = InOutBack;
			break;
		case eFunction.OutInBack:
			m_Function = OutInBack;
			break;
		case eFunction.InBounce:
			m_Function = InBounce;
			break;
		case eFunction.OutBounce:
			m_Function = OutBounce;
			break;
		case eFunction.InOutBounce:
			m_Function = InOutBounce;
			break;
		case eFunction.OutInBounce:
			m_Function = OutInBounce;
			break;
		}
	}

    /// <summary>
    /// Plain ratio with no clamping: t=1, d=4 gives 0.25, and t=5, d=4 gives 1.25.
    /// </summary>
    float Linear (float t, float d) {
		return t / d;
	}
	
	/// <summary>
	/// t is normalised in place before squaring: t=2, d=4 makes t 0.5 and returns 0.25.
	/// </summary>
	float InQuad (float t, float d) {
		return ( t/=d )*t;
	}

	float OutQuad (float t, float d) {
		return -( t/=d )*(t-2);
	}

	/// <summary>
	/// Dividing by d/2 maps the first half to t in [0,1). The second half uses --t to shift into
	/// [0,1]: t=3, d=4 gives t=1.5, then 0.5, then -0.5*(0.5*-1.5 - 1) = 0.875.
	/// </summary>
	float InOutQuad(float t, float d) {
		if ((t/=d/2) < 1) return 0.5f*t*t;
		return -0.5f * ((--t)*(t-2) - 1);
	}

	/// <summary>
	/// Doubling t runs a full OutQuad over the first half and scales it into 0..0.5. The second
	/// half restarts at zero and is lifted into 0.5..1. For t=1, d=4: OutQuad(2,4) = 0.75, which is
	/// halved to 0.375.
	/// </summary>
	float OutInQuad(float t, float d) {
		if (t < d/2) return OutQuad (t*2, d)*0.5f;
		return InQuad((t*2)-d, d)*0.5f + 0.5f;
	}

	float InCubic (float t, float d) {
		return ( t/=d )*t*t;
	}

	/// <summary>
	/// t/d-1 shifts progress into [-1,0], so the cube rises to 0 at the end: t=2, d=4 gives
	/// -0.125+1 = 0.875.
	/// </summary>
	float OutCubic(float t, float d) {
		return ((t = t/d-1) * t * t + 1);
	}

	float InOutCubic(float t, float d) {
		if ((t/=(d/2)) < 1) return 0.5f*t*t*t;
		return 0.5f*((t-=2)*t*t + 2);
	}

	float OutInCubic(float t, float d) {
		if (t < d/2) return OutCubic(t*2, d)*0.5f;
		return InCubic((t*2)-d, d)*0.5f + 0.5f;
	}

	float InQuart (float t, float d) {
		return (t/=d) * t * t * t;
	}

	float OutQuart(float t, float d) {
		return -((t = t/d -1) * t * t * t - 1f);
	}

	float InOutQuart(float t, float d) {
		if ((t /= (d/2)) < 1) return 0.5f * t * t * t * t;
		return -0.5f * ((t -= 2) * t * t * t - 2);
	}

	float OutInQuart(float t, float d) {
		if (t < d/2) return OutQuart(t*2, d)*0.5f;
		return InQuart((t*2)-d, d)*0.5f + 0.5f;
	}

	float InQuint (float t, float d) {
		return (t/=d) * t * t * t * t;
	}

	float OutQuint(float t, float d) {
		return ((t = t/d -1) * t * t * t * t + 1);
	}

	float InOutQuint(float t, float d) {
		if ((t /= d * 0.5f) < 1) return 0.5f * t * t * t * t * t;
		return 0.5f * ((t -= 2) * t * t * t * t + 2);
	}

	float OutInQuint(float t, float d) {
		if (t < d/2f) return OutQuint (t*2, d)*0.5f;
		return InQuint((t*2)-d, d)*0.5f + 0.5f;
	}

	float InSine (float t, float d) {
		return -Mathf.Cos(t/d * (Mathf.PI *0.5f)) + 1;
	}

	float OutSine(float t, float d) {
		return Mathf.Sin(t/d * (Mathf.PI *0.5f));
	}

	float InOutSine(float t, float d) {
		return -0.5f * (Mathf.Cos((Mathf.PI)*t/d) - 1);
	}

	float OutInSine(float t, float d) {
		if (t < d/2) return OutSine(t*2, d)*0.5f;
		return InSine((t*2)-d, d)*0.5f + 0.5f;
	}
	
	/// <summary>
	/// At t=0 the formula would give 2^-10 - 0.001, which is slightly negative, so 0 is returned
	/// directly; at t=d the result is 1 - 0.001 = 0.999 rather than 1.
	/// </summary>
	float InExpo (float t, float d) {
		return (t == 0) ? 0 : Mathf.Pow(2, 10 * (t/d - 1)) - 0.001f;
	}

	/// <summary>
	/// The 1.001 factor makes the curve reach about 1.00002 at t=d, so an exact t==d returns 1
	/// instead. At t=0 the formula already yields 0.
	/// </summary>
	float OutExpo(float t, float d) {
		return (t == d) ? 1 : 1.001f * (-Mathf.Pow(2, -10 * t/d) + 1);
	}

	/// <summary>
	/// The endpoints are handled by exact float comparisons. In between, the small 0.0005 offset
	/// and the 0.50025 factor nudge each half so it lines up near 0 and 1.
	/// </summary>
	float InOutExpo(float t, float d) {
		if (t == 0) return 0;
		if (t == d) return 1;
		if ((t/=d*0.5f) < 1) return 0.5f * Mathf.Pow(2, 10 * (t - 1)) - 0.0005f;
		return (0.5f+0.00025f)*((-Mathf.Pow(2, -10 * --t)) + 2);
	}
	
	float OutInExpo(float t, float d) {
		if (t < d/2) return OutExpo(t*2, d)*0.5f;
		return InExpo((t*2)-d, d)*0.5f + 0.5f;
	}
	
	float InCirc (float t, float d) {
		return -(Mathf.Sqrt(1 - ((t/=d)*t)) - 1);
	}

	float OutCirc(float t, float d) {
		return Mathf.Sqrt(1 - ((t = t/d - 1)*t));
	}

	float InOutCirc (float t, float d) {
		if ((t/=d*0.5f) < 1) return -0.5f * (Mathf.Sqrt(1 - t*t) - 1);
		return 0.5f * (Mathf.Sqrt(1 - (t-=2) * t) + 1);
	}

	float OutInCirc(float t, float d) {
		if (t < d/2) return OutCirc(t*2, d)* 0.5f;
		return InCirc((t*2)-d, d)*0.5f + 0.5f;
	}

	/// <summary>
	/// p is the oscillation period, 0.3 of the duration, and s is a quarter period phase shift.
	/// After t is normalised and reduced by 1, t*d turns it back into time units so the sine
	/// completes one cycle every p. The early returns pin both endpoints exactly.
	/// </summary>
	float InElastic (float t, float d) {
		if (t==0) return 0;  if ((t/=d)==1f) return 1;
		float p=d*0.3f;  float s=p/4f;
		return -(Mathf.Pow(2,10*(t-=1f)) * Mathf.Sin( (t*d-s)*(2f*Mathf.PI)/p ));
	}

	float OutElastic(float t, float d) {
		if (t==0) return 0;  if ((t/=d)== 1) return 1;
		float p=d*0.3f;  float s=p/4;
		return Mathf.Pow(2, -10*t) * Mathf.Sin( (t*d-s)*(2*Mathf.PI)/p ) + 1;
	}

	float InOutElastic (float t, float d) {
		// After dividing by d/2, the value 2 means t==d. This variant uses a longer period, 0.45
		// of the duration.
		if (t==0) return 0;  if ((t/=d*0.5f)==2) return 1;
		float p=d*(0.3f*1.5f);
		float s=p/4;
		if (t < 1) return -0.5f*(Mathf.Pow(2,10*(t-=1))*Mathf.Sin( (t*d-s)*(2*Mathf.PI)/p ));
		return Mathf.Pow(2,-10*(t-=1))*Mathf.Sin((t*d-s)*(2*Mathf.PI)/p )*0.5f + 1;
	}

	float OutInElastic(float t, float d) {
		if (t < d/2f) return OutElastic (t*2f, d)*0.5f;
		return InElastic((t*2f)-d, d)*0.5f + 0.5f;
	}

	/// <summary>
	/// s controls how far the curve dips below 0 before rising. At t/d=0.5: 0.25*(2.70158*0.5 -
	/// 1.70158) is about -0.088.
	/// </summary>
	float InBack (float t, float d) {
		float s = 1.70158f;
		return (t/=d) * t * ((s+1) * t - s);
	}

	float OutBack(float t, float d) {
		float s = 1.70158f;
		return ((t = t/d-1) * t * ((s+1) * t + s) + 1);
	}

	float InOutBack(float t, float d) {
		float s = 1.70158f;
		// The s*=1.525 inside the expression runs before the trailing -s or +s is read, because C#
		// evaluates left to right. Both terms therefore use s of about 2.595, which gives a deeper
		// overshoot than InBack.
		if ((t/=d*0.5f) < 1) return 0.5f * (t*t * (((s*=(1.525f))+1)*t - s));
		return 0.5f*((t-=2)*t * (((s*=(1.525f))+1)*t + s) + 2);
	}

	float OutInBack(float t, float d) {
		if (t < d/2f) return OutBack (t*2f, d)*0.5f;
		return InBack((t*2)-d, d)*0.5f + 0.5f;
	}

	/// <summary>
	/// Mirrors OutBounce in time and value. At t=0 this is 1 - OutBounce(d, d) = 1 - 1 = 0.
	/// </summary>
	float InBounce (float t, float d) {
		return 1 - OutBounce(d-t, d);
	}

	/// <summary>
	/// Four parabolic arcs split at 1/2.75, 2/2.75 and 2.5/2.75 of the duration. Each arc is
	/// re-centred on its own vertex, where it reaches 0.75, 0.9375 or 0.984375. 7.5625 is 2.75
	/// squared, so the first arc hits exactly 1 at t/d = 1/2.75.
	/// </summary>
	float OutBounce(float t, float d) {
		if ((t/=d) < (1/2.75f)) {
			return (7.5625f*t*t);
		} else if (t < (2/2.75f)) {
			return (7.5625f*(t-=(1.5f/2.75f))*t + 0.75f);
		} else if (t < (2.5f/2.75f)) {
			return (7.5625f*(t-=(2.25f/2.75f))*t + 0.9375f);
		} else {
			return (7.5625f*(t-=(2.625f/2.75f))*t + 0.984375f);
		}
	}

	/// <summary>
	/// Unlike the OutIn variants, this one runs the In curve first and then the Out curve, each
	/// over half the duration.
	/// </summary>
	float InOutBounce (float t, float d) {
		if (t < d/2) return InBounce (t*2, d)*0.5f;
		return OutBounce ((t*2)-d, d)*0.5f + 0.5f;
	}

	float OutInBounce(float t, float d) {
		if (t < d/2) return OutBounce(t*2, d)*0.5f;
		return InBounce((t*2)-d, d)*0.5f + 0.5f;
	}

    /// <summary>
    /// Returns the selected curve's value unclamped, so callers must accept values outside 0..1 for
    /// overshooting curves.
    /// </summary>
    public float Percent(float p_nTime, float p_nDuration)
    {
		return m_Function(p_nTime,p_nDuration);
    }
}
