/*
 * Plays a Spine UI intro animation on each enable, then loops idle; ForceStateOff switches to a
 * configured off animation.
 */
using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;

public class AutoNextStatePlaneAircraftField : MonoBehaviour
{
	private SkeletonGraphic skeGraphic;
	const string NAME_STATE_INTRO = "animation";
	const string NAME_STATE_IDLE = "animation idle";
	public string nameStateOff;

	void Awake()
	{
		skeGraphic = GetComponent<SkeletonGraphic>();
	}

	void OnEnable()
	{
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_INTRO, false);
		// With a delay of 0, the queued idle starts when the intro ends, on the same track 0, and
		// loops.
		skeGraphic.AnimationState.AddAnimation(0, NAME_STATE_IDLE, true, 0f);
	}

	//state off

	public void ForceStateOff()
	{
		// An empty or null off name leaves the current animation playing; the test button below
		// skips this check.
		if (!string.IsNullOrEmpty(nameStateOff))
		{
			skeGraphic.AnimationState.SetAnimation(0, nameStateOff, false);
		}
	}

	[Button]
	void TestStateOff()
	{
		skeGraphic.AnimationState.SetAnimation(0, nameStateOff, false);
	}

	[Button]
	void TestStateIntro()
	{
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_INTRO, false);
	}

	[Button]
	void TestStateIdle()
	{
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_IDLE, false);
	}
}
