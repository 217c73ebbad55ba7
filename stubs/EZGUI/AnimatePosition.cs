// Stands in for EZ GUI's AnimatePosition: moves an object's local position to the target. The move
// finishes at once (no tween over the duration); the start and end delegates are called.
using UnityEngine;

public class AnimatePosition : EZAnimation
{
	public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate completedDelegate)
	{
		AnimatePosition anim = new AnimatePosition();
		if (startDelegate != null)
			startDelegate(anim);
		sub.transform.localPosition = dest;
		if (completedDelegate != null)
			completedDelegate(anim);
		return anim;
	}
}
