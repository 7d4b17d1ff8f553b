using Sirenix.OdinInspector;
using Spine.Unity;
using UnityEngine;

public class AutoNextStatePlaneAircraftField : MonoBehaviour
{
	private SkeletonGraphic skeGraphic;
	const string NAME_STATE_1 = "animation";
	const string NAME_STATE_2 = "animation idle";
	public string nameStateOff;

	void Awake()
	{
		skeGraphic = GetComponent<SkeletonGraphic>();
	}

	void OnEnable()
	{
		// On every enable the intro plays once. The idle loop is queued on the same track and
		// starts when the intro ends.
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_1, false);
		skeGraphic.AnimationState.AddAnimation(0, NAME_STATE_2, true, 0f);
	}

	//state off

	public void ForceStateOff()
	{
		// An empty nameStateOff leaves the current animation running.
		if (!string.IsNullOrEmpty(nameStateOff))
		{
			skeGraphic.AnimationState.SetAnimation(0, nameStateOff, false);
		}
	}

	[Button]
	void Test1()
	{
		skeGraphic.AnimationState.SetAnimation(0, nameStateOff, false);
	}

	[Button]
	void Test2()
	{
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_1, false);
	}

	[Button]
	void Test3()
	{
		skeGraphic.AnimationState.SetAnimation(0, NAME_STATE_2, false);
	}
}
