// Stand-in for DragonBones' Unity runtime (DragonBones), not its code: an armature that plays
// named clips. The clips are art and blank here, so each lasts a fixed time: played n times it
// completes after n lengths, played -1 times it loops. Nothing is drawn.
using UnityEngine;

namespace DragonBones
{
    /// <summary>Character data set in the editor; the scripts only hold fields of it.</summary>
    public class ArmatureData { }

    public class Armature
    {
        public bool flipX;
    }

    public class AnimationState
    {
        internal string name;
        internal int playTimes;
        internal float time;
        internal bool playing = true;

        internal bool isCompleted => playTimes > 0 && time >= playTimes * Animation.ClipLength;
    }

    public class Animation
    {
        /// <summary>Seconds a blank clip lasts.</summary>
        public const float ClipLength = 1f;

        AnimationState last;

        /// <summary>The clip last played, or "" when none is.</summary>
        public string lastAnimationName => last?.name ?? "";

        public bool isCompleted => last != null && last.isCompleted;

        /// <summary>Plays the named clip playTimes times (-1 loops); no name resumes the last one.</summary>
        public AnimationState Play(string animationName = null, int playTimes = -1)
        {
            if (animationName == null)
            {
                if (last != null)
                    last.playing = true;
                return last;
            }
            last = new AnimationState { name = animationName, playTimes = playTimes };
            return last;
        }

        public void Stop()
        {
            if (last != null)
                last.playing = false;
        }

        /// <summary>Clears every clip.</summary>
        public void Reset() => last = null;

        internal void Advance(float dt)
        {
            if (last != null && last.playing)
                last.time += dt;
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        public readonly Animation animation = new Animation();
        public readonly Armature armature = new Armature();
        public int sortingOrder;

        void Update() => animation.Advance(Time.deltaTime);
    }
}
