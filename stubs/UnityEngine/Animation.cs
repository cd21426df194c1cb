// Stand-in for Unity's engine: the legacy Animation component with its clips and states (play state only, nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Loop = 2 }

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public float time;
		public WrapMode wrapMode;

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		WrapMode mode;
		List<AnimationState> stateList = new List<AnimationState>();
		int statesOwner;

		public WrapMode wrapMode
		{
			get { return mode; }
			set { mode = value; foreach (AnimationState s in States()) s.wrapMode = value; }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null) return;
			States().RemoveAll(s => s.name == newName);
			States().Add(NewState(clip, newName));
		}

		// starts the named state from the beginning and stops the others; false when no clip has that name
		public bool Play(string name)
		{
			AnimationState target = Find(name);
			if (target == null) return false;
			foreach (AnimationState s in States()) s.enabled = false;
			target.enabled = true;
			target.time = 0f;
			return true;
		}

		// the default clip counts as a state under its own name
		AnimationState Find(string name)
		{
			if (clip != null && !States().Exists(s => s.name == clip.name)) States().Add(NewState(clip, clip.name));
			return States().Find(s => s.name == name);
		}

		AnimationState NewState(AnimationClip c, string name)
		{
			return new AnimationState { clip = c, name = name, wrapMode = c.wrapMode != WrapMode.Default ? c.wrapMode : mode };
		}

		// an Animation copied by Instantiate gets its own copies of the states
		List<AnimationState> States()
		{
			if (statesOwner != GetInstanceID())
			{
				stateList = stateList.ConvertAll(s => s.Copy());
				statesOwner = GetInstanceID();
			}
			return stateList;
		}
	}
}
