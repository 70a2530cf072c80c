// Stand-in for Xbox LIVE's gamer services (Microsoft.Xna.Framework.GamerServices), a host service
// the console gives: the Guide, signed-in gamers and the avatar system. Only the members the game
// calls. Nobody is signed in and the game runs as an unpaid trial; the Guide buys and sends
// nothing; avatars draw nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

[assembly: InternalsVisibleTo("HighStakesMonkeyFight.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Keeps gamer services running each frame; the stand-in has nothing to pump.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }

    public static class Guide
    {
        /// <summary>
        /// The game is not bought: true unless a test sets it.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>
        /// The Guide overlay never opens here.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        /// <summary>
        /// Opens no marketplace and buys nothing.
        /// </summary>
        public static void ShowMarketplace(PlayerIndex player) { }

        /// <summary>
        /// Sends no message.
        /// </summary>
        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients) { }

        /// <summary>
        /// There is one storage device, picked at once.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            IAsyncResult result = new SelectedDevice(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return new StorageDevice();
        }

        class SelectedDevice : IAsyncResult
        {
            public SelectedDevice(object state) { AsyncState = state; }
            public object AsyncState { get; private set; }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public class Gamer
    {
        static readonly List<SignedInGamer> signedIn = new List<SignedInGamer>();

        /// <summary>
        /// Empty: nobody signs in here unless a test adds a gamer.
        /// </summary>
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection(signedIn);

        public string Gamertag { get; internal set; }

        internal static void SignIn(SignedInGamer gamer) { signedIn.Add(gamer); }

        internal static void SignOutAll() { signedIn.Clear(); }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string gamertag, PlayerIndex playerIndex, bool isSignedInToLive)
        {
            Gamertag = gamertag;
            PlayerIndex = playerIndex;
            IsSignedInToLive = isSignedInToLive;
            Avatar = AvatarDescription.CreateRandom();
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get; private set; }
        public AvatarDescription Avatar { get; private set; }
    }

    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        internal SignedInGamerCollection(IList<SignedInGamer> list) : base(list) { }
    }

    public class AvatarDescription
    {
        public static AvatarDescription CreateRandom() { return new AvatarDescription(); }
    }

    public enum AvatarBone { Root = 0, LegLeftUpper = 2, LegRightUpper = 3 }

    public enum AvatarMouth { Neutral, Laughing, Sad, Angry }
    public enum AvatarEye { Neutral, Happy, Sad }
    public enum AvatarEyebrow { Neutral, Sad }

    public struct AvatarExpression
    {
        public AvatarMouth Mouth { get; set; }
        public AvatarEye LeftEye { get; set; }
        public AvatarEye RightEye { get; set; }
        public AvatarEyebrow LeftEyebrow { get; set; }
        public AvatarEyebrow RightEyebrow { get; set; }
    }

    public enum AvatarAnimationPreset { Stand0, Celebrate, Clap, MaleLaugh, MaleSurprised, Wave, MaleCry, MaleIdleLookAround }

    /// <summary>
    /// Draws nothing; gives the skeleton of the 71 avatar bones, each parent before its children.
    /// The legs hang from bone 1: the left leg is 2, 6, 10, 14 and the right leg 3, 7, 11, 15.
    /// </summary>
    public class AvatarRenderer
    {
        internal const int BoneCount = 71;
        static readonly ReadOnlyCollection<Matrix> bindPose;
        static readonly ReadOnlyCollection<int> parentBones;

        static AvatarRenderer()
        {
            Matrix[] pose = new Matrix[BoneCount];
            int[] parents = new int[BoneCount];
            parents[0] = -1;
            pose[0] = Matrix.Identity;
            int spine = 0;
            for (int i = 1; i < BoneCount; i++)
            {
                pose[i] = Matrix.CreateTranslation(0, 0.05f, 0);
                if (i == 2 || i == 3)
                    parents[i] = 1;
                else if (i >= 6 && i <= 15 && (i % 4 == 2 || i % 4 == 3))
                    parents[i] = i - 4;
                else
                {
                    parents[i] = spine;
                    spine = i;
                }
            }
            bindPose = new ReadOnlyCollection<Matrix>(pose);
            parentBones = new ReadOnlyCollection<int>(parents);
        }

        public AvatarRenderer(AvatarDescription description) : this(description, true) { }

        public AvatarRenderer(AvatarDescription description, bool useLoadingEffect)
        {
            World = View = Projection = Matrix.Identity;
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public bool IsLoaded { get { return true; } }
        public ReadOnlyCollection<Matrix> BindPose { get { return bindPose; } }
        public ReadOnlyCollection<int> ParentBones { get { return parentBones; } }

        public void Draw(IList<Matrix> bones, AvatarExpression expression) { }
    }

    /// <summary>
    /// A preset animation: its position moves on and loops, every bone at rest.
    /// </summary>
    public class AvatarAnimation
    {
        static readonly ReadOnlyCollection<Matrix> restPose = RestPose();

        static ReadOnlyCollection<Matrix> RestPose()
        {
            Matrix[] pose = new Matrix[AvatarRenderer.BoneCount];
            Array.Fill(pose, Matrix.Identity);
            return new ReadOnlyCollection<Matrix>(pose);
        }

        public AvatarAnimation(AvatarAnimationPreset preset)
        {
            Length = TimeSpan.FromSeconds(2);
        }

        public TimeSpan Length { get; private set; }
        public TimeSpan CurrentPosition { get; set; }
        public ReadOnlyCollection<Matrix> BoneTransforms { get { return restPose; } }

        public void Update(TimeSpan elapsed, bool loop)
        {
            long position = (CurrentPosition + elapsed).Ticks;
            CurrentPosition = new TimeSpan(loop ? position % Length.Ticks : Math.Min(position, Length.Ticks));
        }
    }
}
