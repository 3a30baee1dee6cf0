// The animator controllers of the scenes' animated objects, as their controller assets would hold
// them: which clip a trigger starts, given the animator's parameters, and the events in each clip.
using System;
using UnityEngine;

public static class Animations
{
	static AnimationClip Clip (float length, params object[] events)
	{
		AnimationClip clip = new AnimationClip { length = length, events = new AnimationEvent[events.Length / 2] };
		for (int i = 0; i < events.Length; i += 2)
		{
			string[] call = ((string)events[i + 1]).Split(':');
			AnimationEvent e = new AnimationEvent { time = (float)events[i], functionName = call[0] };
			if (call.Length > 1)
			{
				e.intParameter = int.Parse(call[1]);
			}
			clip.events[i / 2] = e;
		}
		return clip;
	}

	static void Attach (Animator animator, Func<Animator, string, AnimationClip> clipFor)
	{
		animator.runtimeAnimatorController = new RuntimeAnimatorController { clipFor = clipFor };
	}

	/// <summary>
	/// The character: each step clip reports the step as it starts and ends after a room's walk.
	/// With a LocomotionVariation set the step first uses the lever, cube or switch of the room it
	/// starts in (the cube throw is long, and may be cancelled) and only then reports the step; an
	/// exit clip ends in ExitReached.
	/// </summary>
	public static void Character (Animator animator, float moveTime)
	{
		Attach(animator, (a, trigger) =>
		{
			if (trigger == "entry")
			{
				return Clip(2f, 0.1f, "EnablePonyTail", 2f, "IntroComplete");
			}
			if (trigger == "swayWrap")
			{
				return Clip(0.3f, 0.3f, "SwayComplete");
			}
			if (trigger == "wrongHint")
			{
				return Clip(1f, 1f, "HintErrorComplete");
			}
			CharacterAnimation.Direction step;
			if (!Enum.TryParse(trigger, out step) || step >= CharacterAnimation.Direction.idle)
			{
				return null;
			}
			if (trigger.EndsWith("Exit"))
			{
				return Clip(4f, 0.05f, "AnimStarted:0", 0.5f, "PlayAtExitSFX", 3.5f, "ExitReached");
			}
			switch (a.GetInteger("LocomotionVariation"))
			{
				case 2:
					return Clip(6.5f, 0.05f, "AnimStarted:1", 6.1f, "FinishItemInteraction", 6.2f, "AnimStarted:0", 6.5f, "AnimComplete");
				case 1:
				case 3:
					return Clip(1.5f, 0.05f, "AnimStarted:1", 0.7f, "FinishItemInteraction", 0.8f, "AnimStarted:0", 1.5f, "AnimComplete");
				default:
					return Clip(moveTime, 0.05f, "AnimStarted:0", moveTime, "AnimComplete");
			}
		});
	}

	/// <summary>The power core: its interaction throws the cube into the exit.</summary>
	public static void PowerCore (Animator animator)
	{
		Attach(animator, (a, trigger) => trigger == "Interaction" ? Clip(1f, 0.5f, "PlayThrowAnimation") : null);
	}
}
