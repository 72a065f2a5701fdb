// Stand-in for the Spine runtime (not the real Spine runtime): SkeletonAnimation only keeps the name of the
// animation last set, so the host can show it.
namespace Spine
{
    public class AnimationState
    {
        public string current;

        public void SetAnimation(int trackIndex, string animationName, bool loop)
        {
            current = animationName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : UnityEngine.MonoBehaviour
    {
        // Not copied by Instantiate: each copy gets its own state.
        [System.NonSerialized] Spine.AnimationState state;

        public Spine.AnimationState AnimationState => state ?? (state = new Spine.AnimationState());
    }
}
