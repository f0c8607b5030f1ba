//easing of t in 0..d from b to b + c
public class EaseUtil
{
	public static float EaseOutCube(float t, float b, float c, float d)
	{
		t = t / d - 1;
		return c * (t * t * t + 1) + b;
	}
}
