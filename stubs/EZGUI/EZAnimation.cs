// Stands in for EZ GUI's EZAnimation: the base of its tweens, with their modes, easing functions and
// delegates as the game passes them.
public class EZAnimation
{
	public enum ANIM_MODE
	{
		To
	}

	public delegate float Interpolator(float time, float start, float delta, float duration);

	public delegate void CompletionDelegate(EZAnimation anim);

	// Quartic ease in and out: from start at time 0 to start + delta at duration.
	public static float quarticInOut(float time, float start, float delta, float duration)
	{
		time /= duration / 2f;
		if (time < 1f)
			return delta / 2f * time * time * time * time + start;
		time -= 2f;
		return -delta / 2f * (time * time * time * time - 2f) + start;
	}
}
