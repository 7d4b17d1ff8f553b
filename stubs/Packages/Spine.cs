// Stand-in for the Spine runtime (Spine, Spine.Unity): SkeletonGraphic and SkeletonAnimation with
// their AnimationState, plain. Setting or queuing an animation is taken and nothing is played or
// drawn.
namespace Spine
{
	public class TrackEntry { }

	public class AnimationState
	{
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) { return new TrackEntry(); }
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) { return new TrackEntry(); }
	}
}

namespace Spine.Unity
{
	public class SkeletonGraphic : UnityEngine.UI.MaskableGraphic
	{
		readonly AnimationState state = new AnimationState();
		public AnimationState AnimationState => state;
	}

	public class SkeletonAnimation : UnityEngine.MonoBehaviour
	{
		public AnimationState state = new AnimationState();
	}
}
