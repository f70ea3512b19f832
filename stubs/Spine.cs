// Stand-in for the Spine runtime (Spine, Spine.Unity), a skeleton animation renderer. The art is
// missing, so every clip has the same length; a track entry's time advances with the skeleton's
// Update times its timeScale, a looping entry wraps and a non-looping one stops at its end.
using UnityEngine;

namespace Spine {
	public class TrackEntry {
		public string animationName;
		public bool loop;
		public float trackTime;
		public float AnimationEnd { get { return AnimationState.clipLength; } }
		public float AnimationTime { get { return loop ? trackTime % AnimationEnd : Mathf.Clamp(trackTime, 0f, AnimationEnd); } }
	}

	public class AnimationState {
		/// <summary>The length of every clip, in seconds.</summary>
		public static float clipLength = 1f;
		public TrackEntry current;

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			current = new TrackEntry { animationName = animationName, loop = loop };
			return current;
		}

		public void Update(float delta) {
			if (current != null) current.trackTime += delta;
		}
	}
}

namespace Spine.Unity {
	public class SkeletonRenderer : MonoBehaviour {
		public float timeScale = 1f;
		public Spine.AnimationState AnimationState = new Spine.AnimationState();

		public void Update() {
			AnimationState.Update(Time.deltaTime * timeScale);
		}
	}

	/// <summary>A skeleton on the UI canvas.</summary>
	public class SkeletonGraphic : SkeletonRenderer { }

	/// <summary>A skeleton in the world.</summary>
	public class SkeletonAnimation : SkeletonRenderer { }
}
