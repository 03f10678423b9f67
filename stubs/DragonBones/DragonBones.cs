// Stand-in for the DragonBones skeleton animation plug-in: the armature remembers the animation last played.
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
    public class Animation
    {
        public List<string> animationNames = new List<string> { "idle" };
        public string lastAnimationName;
        public void Play(string animationName, int playTimes = -1) { lastAnimationName = animationName; }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public new Animation animation = new Animation();
    }
}
