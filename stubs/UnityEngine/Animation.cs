// Stands in for UnityEngine's Animation, AnimationState and AnimationClip: the clips held and their states.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
    }

    /// <summary>
    /// Only clip and name here; Unity's state also has time, speed and weight.
    /// </summary>
    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states.Add(new AnimationState { clip = clip, name = newName });
        }

        public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
    }
}
