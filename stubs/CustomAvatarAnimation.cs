// Stand-in for the outside custom avatar animation sample code, which no package registry serves:
// the animation data loaded through the content pipeline and a player that plays its keyframes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace CustomAvatarAnimation
{
    /// <summary>
    /// One bone's transform from a point in time on.
    /// </summary>
    public class Keyframe
    {
        public int Bone;
        public TimeSpan Time;
        public Matrix Transform;
    }

    /// <summary>
    /// A named clip of keyframes, as the content pipeline loads it.
    /// </summary>
    public class CustomAvatarAnimationData
    {
        public string Name;
        public TimeSpan Length;
        public List<Keyframe> Keyframes;
    }

    /// <summary>
    /// Plays keyframes over the 71 avatar bones.
    /// </summary>
    public class CustomAvatarAnimationPlayer
    {
        readonly TimeSpan length;
        readonly List<Keyframe> keyframes;
        readonly Matrix[] boneTransforms = new Matrix[AvatarRenderer.BoneCount];
        TimeSpan currentPosition;

        public CustomAvatarAnimationPlayer(string name, TimeSpan length, IList<Keyframe> keyframes)
        {
            Name = name;
            this.length = length;
            this.keyframes = new List<Keyframe>(keyframes);
            // A stable sort keeps the file order of keyframes that share a time.
            this.keyframes.Sort((a, b) => a.Time.CompareTo(b.Time));
            BoneTransforms = new ReadOnlyCollection<Matrix>(boneTransforms);
            CurrentPosition = TimeSpan.Zero;
        }

        public string Name { get; private set; }

        public TimeSpan Length { get { return length; } }

        /// <summary>
        /// Per bone, the transform of its latest keyframe at or before CurrentPosition; identity
        /// for a bone with none yet.
        /// </summary>
        public ReadOnlyCollection<Matrix> BoneTransforms { get; private set; }

        /// <summary>
        /// Setting it seeks: the bone transforms follow at once.
        /// </summary>
        public TimeSpan CurrentPosition
        {
            get { return currentPosition; }
            set
            {
                currentPosition = value;
                for (int i = 0; i < AvatarRenderer.BoneCount; i++)
                    boneTransforms[i] = Matrix.Identity;
                foreach (Keyframe keyframe in keyframes)
                {
                    if (keyframe.Time > currentPosition)
                        break;
                    boneTransforms[keyframe.Bone] = keyframe.Transform;
                }
            }
        }

        /// <summary>
        /// Moves the position on by elapsed (back for a negative span). Looping wraps it around
        /// Length; otherwise it stops at either end.
        /// </summary>
        public void Update(TimeSpan elapsed, bool loop)
        {
            long position = (currentPosition + elapsed).Ticks;
            if (loop && length.Ticks > 0)
            {
                position %= length.Ticks;
                if (position < 0)
                    position += length.Ticks;
            }
            else
            {
                position = Math.Max(0, Math.Min(position, length.Ticks));
            }
            CurrentPosition = new TimeSpan(position);
        }
    }
}
