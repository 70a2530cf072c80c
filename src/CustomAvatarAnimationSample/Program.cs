/*
 * Loads, animates and draws the avatars of a game built on the XNA avatar APIs, along with weapon
 * and shield models, and switches what is drawn by the current game state. In play, the upper body
 * takes its pose from a swinging clip (or a monkey clip). The leg bones, found by walking the
 * renderer's parent-bone table, are then overwritten from a running, strafing or standing clip
 * that thumbstick input selects. World-space bone matrices are rebuilt on each update so that a
 * weapon model can follow a single bone. Twelve spectator avatars share six preset animations,
 * which are advanced by a task on a separate thread. A change in signed-in gamers rebuilds the
 * avatar renderers.
 */
using CustomAvatarAnimation;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lotus.Threading;




namespace CustomAvatarAnimationSample
{
    /// <summary>
    /// This sample shows developers how to set up and use a custom animation for their avatar.
    /// </summary>
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        #region Variables
      
        /// <summary>
        /// Replaces the menu animation and builds a fresh expression, which DrawMenuAvatar later
        /// draws; Normal leaves the default AvatarExpression untouched.
        /// </summary>
        void ChangeAvatarAnimation(AvatarAnimationPreset ChangeTo, AvatarExpressionState Expression)
        {
            currentAnimation = new AvatarAnimation(ChangeTo);
            CurrentMenuExpression = new AvatarExpression();
            switch (Expression)
            {
                case AvatarExpressionState.Happy:
                    CurrentMenuExpression.Mouth = AvatarMouth.Laughing;
                    CurrentMenuExpression.LeftEye = AvatarEye.Happy;
                    CurrentMenuExpression.RightEye = AvatarEye.Happy;
                    CurrentMenuExpression.LeftEyebrow = AvatarEyebrow.Neutral;
                    CurrentMenuExpression.RightEyebrow = AvatarEyebrow.Neutral;
                    break;

                case AvatarExpressionState.Sad:
                    CurrentMenuExpression.Mouth = AvatarMouth.Sad;
                    CurrentMenuExpression.LeftEye = AvatarEye.Sad;
                    CurrentMenuExpression.RightEye = AvatarEye.Sad;
                    CurrentMenuExpression.LeftEyebrow = AvatarEyebrow.Sad;
                    CurrentMenuExpression.RightEyebrow = AvatarEyebrow.Sad;
                    break;
                case AvatarExpressionState.Normal:
                    //We dont really care
                    break;
            }
        }

        #endregion Variables

        /// <summary>
        /// Steps the menu animation by the frame time and places the avatar scaled, turned 90
        /// degrees about X, then moved to AvatarWinLosePosition.
        /// </summary>
        void UpdateWinLoseAvatar(GameTime gameTime)
        {
            UpdateGameCamera();
            currentAnimation.Update(gameTime.ElapsedGameTime, true);
            MenuavatarRenderer.World = Matrix.CreateScale(WinLoseAvatarScale) * Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(AvatarWinLosePosition);         
        }

        /// <summary>
        /// The pose is copied out of SwingingAnimation before it is advanced, so the drawn bones
        /// and bonesWorldSpace, which the bat uses, describe the same frame.
        /// </summary>
        void UpdateStoreAvatar(GameTime gameTime)
        {
            // A missing weapon model is restored first, so DrawStoreAvatar always has a model to
            // attach.
            if (ActiveWeaponModel == null)
            {
                ResetInitalWeapon();
                WeaponChanged = false;
            }
            UpdateGameCamera();
            if (MenuavatarRenderer.IsLoaded)
            {
                BonesToWorldSpace(MenuavatarRenderer, SwingingAnimation, bonesWorldSpace);
                for (int i = 0; i < avatarBoneTransforms.Count; i++)
                    avatarBoneTransforms[i] = SwingingAnimation.BoneTransforms[i];
                SwingingAnimation.Update(gameTime.ElapsedGameTime, true);
            }
            // Matrices compose left to right: scale, spin by StoreRotation about Y, stand upright
            // with 90 degrees about X, then translate.
            MenuavatarRenderer.World = Matrix.CreateScale(1) * Matrix.CreateRotationY(StoreRotation) * Matrix.CreateRotationX(MathHelper.ToRadians(90)) * Matrix.CreateTranslation(AvatarStorePosition);   
        }

        /// <summary>
        /// Uses the animation and expression last set by ChangeAvatarAnimation together with the
        /// view and projection from UpdateGameCamera.
        /// </summary>
        void DrawMenuAvatar()
        {         
            MenuavatarRenderer.View = view;
            MenuavatarRenderer.Projection = projection;
            MenuavatarRenderer.Draw(currentAnimation.BoneTransforms, CurrentMenuExpression);
        }


        /// <summary>
        /// The bat is drawn after the avatar, with bonesWorldSpace from the latest
        /// UpdateStoreAvatar.
        /// </summary>
        void DrawStoreAvatar(Model model)
        {         
            MenuavatarRenderer.View = view;
            MenuavatarRenderer.Projection = projection;
            MenuavatarRenderer.Draw(avatarBoneTransforms, new AvatarExpression());
            DrawBaseballBat(model);
        }


        /// <summary>
        /// The order matters: avatarRenderer must exist before ResetAvatarForGame sets its World
        /// and before FindInfluencedBones reads its ParentBones.
        /// </summary>
        void LoadAvatar()
        {
            RandomDiscription = AvatarDescription.CreateRandom();
            LoadMenuAvatar();

            Expression = new AvatarExpression();
        
            Expression.Mouth = AvatarMouth.Angry;
            LoadShieldModel();
            avatarRenderer = new AvatarRenderer(RandomDiscription, true);

            ResetAvatarForGame();

            CricketModel = Content.Load<Model>("CricketBat");
            AxeModel = Content.Load<Model>("AxeModel");
            MaceModel = Content.Load<Model>("MaceModel");
            LightSword = Content.Load<Model>("LightSword");
            MalletModel = Content.Load<Model>("Mallet");             
            // animationData is reused for each clip; every player is built from it before the next
            // Load replaces it.
            animationData = Content.Load<CustomAvatarAnimationData>("Run");

            //create our custom avatar animation player.
            RunningAnimation = new CustomAvatarAnimationPlayer(animationData.Name, animationData.Length, animationData.Keyframes);
            animationData = Content.Load<CustomAvatarAnimationData>("Strafe Left");

            //create our custom avatar animation player.
            StrafingAnimation = new CustomAvatarAnimationPlayer(animationData.Name, animationData.Length, animationData.Keyframes);
            animationData = Content.Load<CustomAvatarAnimationData>("Swing Club");

            //create our custom avatar animation player.
            SwingingAnimation = new CustomAvatarAnimationPlayer(animationData.Name, animationData.Length, animationData.Keyframes);

            StandingAnimation = new AvatarAnimation(AvatarAnimationPreset.Stand0);

            #region Bone World Space Initalizaiton
            // Filled with 71 identity matrices so BonesToWorldSpace can write any index and look
            // up parents by index.
            bonesWorldSpace = new List<Matrix>(71);
            for (int i = 0; i < 71; i++)
                bonesWorldSpace.Add(Matrix.Identity);
            // LegBones ends up holding the right upper leg and its descendants followed by the
            // left upper leg and its descendants, which are the bones the legs clips override.
            List<int> BonesToFind = FindInfluencedBones(AvatarBone.LegLeftUpper, avatarRenderer.ParentBones);
            LegBones = FindInfluencedBones(AvatarBone.LegRightUpper, avatarRenderer.ParentBones);
            for (int i = 0; i < BonesToFind.Count; i++)
                LegBones.Add(BonesToFind[i]);
            #endregion Bone World Space Initalizaiton

            LoadStandAvatars();
        }


        /// <summary>
        /// Resets the game pose to 71 identity bone transforms and clears the bone chain.
        /// </summary>
        void ResetAvatarForGame()
        {
            avatarBoneChain.Clear();
         
            int NumBones = 71;

            avatarBoneTransforms = new List<Matrix>();

            for (int i = 0; i < NumBones; i++)
            {
                avatarBoneTransforms.Add(Matrix.Identity);
            }

            // Each is a list of its own, starting as a copy of avatarBoneTransforms.
            avatarWorldTransforms = new List<Matrix>(avatarBoneTransforms);
            // Each list is a separate copy, so writes to one in UpdateTransforms do not show
            // through the others.
            avatarLocalTransforms = new List<Matrix>(avatarBoneTransforms);

            avatarRenderer.World = Matrix.CreateTranslation(0, 0, 0);        
        }

        /// <summary>
        /// Rewinds all four players to zero so a new round starts each clip from its beginning.
        /// </summary>
        void ResetAnimations()
        {
            RunningAnimation.CurrentPosition = new TimeSpan(0);
            StrafingAnimation.CurrentPosition = new TimeSpan(0);
            StandingAnimation.CurrentPosition = new TimeSpan(0);
            SwingingAnimation.CurrentPosition = new TimeSpan(0);
        }

        void UpdateGameAvatar(GameTime gameTime)
        {

            if (Moving)
            {
                // Ticks = 20000 * Play.Speed * (|x| + |y|) of the left stick; with Speed 1 and
                // stick (1, 0) that is 20000 ticks, or 2 ms, so the clip plays faster as the stick
                // is pushed further.
                TimeSpan timeSpan = new TimeSpan((long)(20000f * Play.Speed * (Math.Abs(GS.ThumbSticks.Left.X) + Math.Abs(GS.ThumbSticks.Left.Y))));
                // Distance between stick and Play.Direction picks the clip: above 1.75 runs
                // forward, from 0.25 to 1.75 strafes at double rate, and up to 0.25 runs backward
                // with a negative step; at exactly 0 no clip advances and Strafing keeps its last
                // value.
                float distance = Vector2.Distance(GS.ThumbSticks.Left, Play.Direction);
                if (distance > 1.75f)
                {
                    Strafing = false;
                    RunningAnimation.Update(timeSpan, true);
                }
                else if (distance > 0.25f)
                {
                    Strafing = true;
                    StrafingAnimation.Update(timeSpan + timeSpan, true);
                }
                else if (distance > 0.0f)
                {
                    Strafing = false;
                    RunningAnimation.Update(-timeSpan, true);
                }
            }
            else
                StandingAnimation.Update(gameTime.ElapsedGameTime, true);

            // World is built before AvatarPosition is recomputed below, so the render uses the
            // position from the previous call.
            avatarRenderer.World = Matrix.CreateScale(0.6f) *  Matrix.CreateRotationY(-Play.Rotation + (float)(Math.PI)) * Matrix.CreateTranslation(AvatarPosition);
            // Position.X / 1280 - 0.5 maps 0..1280 onto -0.5..0.5, then it is negated and scaled;
            // for example X = 320 gives 0.25 * XAvatarOffsetFactor.
            AvatarPosition.X = -((Play.Position.X / 1280f) - 0.5f) * XAvatarOffsetFactor;
            AvatarPosition.Z = -((Play.Position.Y / 800f) - 0.5f) * YAvatarOffsetFactor;

            // Y sinks with horizontal distance from the middle: X = 640 gives 0, and X = 0 or 1280
            // gives -1.
            float ImaginaryHyp = 2.0f * Math.Abs(Play.Position.X / 1280f - 0.5f);
            AvatarPosition.Y = -ImaginaryHyp;


            if (avatarRenderer.IsLoaded)
            {
                if (!MonkeyOnPlayer)
                {
                    // World-space bones come from the upper-body clip only, before the leg
                    // override below, so the weapon follows the swing regardless of which legs
                    // clip is playing.
                    BonesToWorldSpace(avatarRenderer, SwingingAnimation, bonesWorldSpace);
                    for (int i = 0; i < avatarBoneTransforms.Count; i++)
                        avatarBoneTransforms[i] = SwingingAnimation.BoneTransforms[i];
                }
                else
                {
                    BonesToWorldSpace(avatarRenderer, MonkeyOnPlayerAnimation, bonesWorldSpace);
                    for (int i = 0; i < avatarBoneTransforms.Count; i++)
                        avatarBoneTransforms[i] = MonkeyOnPlayerAnimation.BoneTransforms[i];
                }

                // Only indices in LegBones are overwritten, so the upper body keeps the swing or
                // monkey pose while the legs take the movement clip.
                if (Moving)
                {
                    if (!Strafing)
                    {
                        for (int i = 0; i < LegBones.Count; i++)
                            avatarBoneTransforms[LegBones[i]] = RunningAnimation.BoneTransforms[LegBones[i]];
                    }
                    else
                    {
                        for (int i = 0; i < LegBones.Count; i++)
                            avatarBoneTransforms[LegBones[i]] = StrafingAnimation.BoneTransforms[LegBones[i]];
                    }
                }
                else
                {
                    IList<Matrix> boneTransforms = StandingAnimation.BoneTransforms;
                    for (int i = 0; i < LegBones.Count; i++)
                        avatarBoneTransforms[LegBones[i]] = boneTransforms[LegBones[i]];
                }
            }
            // While the renderer is still loading, the flag is held true so that UpdateTransforms
            // runs once on the first update after loading finishes, and then the flag is cleared.
            if (!avatarRenderer.IsLoaded)
            {
                //if our avatar isnt loaded that means we are using the delayed loading
                //method.  While we get our avatar.  We use the RandomDescription to use a regular
                //avatar while we get the gamer avatar to be loaded.
                isAvatarInitialized = true;
            }
            else if (isAvatarInitialized)
            {
                isAvatarInitialized = false;
                UpdateTransforms(avatarWorldTransforms, avatarLocalTransforms, avatarRenderer.World, avatarRenderer.BindPose, avatarBoneTransforms, avatarRenderer.ParentBones);
            }
        }

        /// <summary>
        /// One rotation step of iterative inverse kinematics: curBone is turned so that the
        /// direction to the end effector swings toward goal, with both directions measured in the
        /// bone's own space.
        /// </summary>
        static void UpdateBone(IList<Matrix> transforms, int curBone, int endEffector, Vector3 goal, IList<Matrix> worldTransforms, IList<Matrix> localTransforms)
        {
            Matrix curWorldTransform = worldTransforms[curBone];
            
            Vector3 localGoal = Vector3.Transform(goal, Matrix.Invert(curWorldTransform));

            Matrix effectorWorldTransform = worldTransforms[endEffector];

            // The effector's position relative to the current bone is the translation of its world
            // matrix multiplied by the inverse of the bone's world matrix.
            Vector3 localEffector = Matrix.Multiply(effectorWorldTransform, Matrix.Invert(curWorldTransform)).Translation;

            localEffector.Normalize();
            localGoal.Normalize();
            
            //create a rotation axis
            Vector3 rotateAxis = Vector3.Cross(localEffector, localGoal);

            //transform that rotation axis into bone's parent's space
            rotateAxis = Vector3.TransformNormal(rotateAxis, localTransforms[curBone]);

            //make sure it's normalized, again, for safety
            rotateAxis.Normalize();

            //We now have the axis, now we need the angle to rotate about that axis
            //use a dot product to find the cos of the angle between the vectors
            float cosAngle = Vector3.Dot(localGoal, localEffector);
            // Floating-point error can push the dot product of two unit vectors just past 1 or -1,
            // where Acos would return NaN.
            cosAngle = MathHelper.Clamp(cosAngle, -1.0f, 1.0f);

            //take the arc-cos of that angle for use in our Rotation matrix
            float rotationAngle = (float)System.Math.Acos(cosAngle);
            rotationAngle = MathHelper.WrapAngle(rotationAngle);
            
            Matrix createdRotation = Matrix.CreateFromAxisAngle(rotateAxis, rotationAngle);
            // The rotation is applied after the existing transform, so it accumulates on top of
            // the bone's current animation value.
            transforms[curBone] = transforms[curBone] * createdRotation;
        }

        /// <summary>
        /// Collects a bone and all of its descendants by scanning forward once. A child is added
        /// when its parent is already in the list, so this depends on every parent index being
        /// lower than its children's. For example, starting at 5 with parentBones[7] = 5 and
        /// parentBones[9] = 7 yields 5, 7, 9.
        /// </summary>
        List<int> FindInfluencedBones(AvatarBone avatarBone, ReadOnlyCollection<int> parentBones)
        {
            List<int> BonesFound = new List<int>();
            BonesFound.Add((int)avatarBone);
            for(int i = BonesFound[0] + 1; i < parentBones.Count; i++)
                if (BonesFound.Contains(parentBones[i])) 
                    BonesFound.Add(i);
            return BonesFound;
        }

        /// <summary>
        /// Bone 0 is placed with rootWorldTransform; every later bone multiplies its animated local
        /// matrix (animation times bind pose) by its parent's world matrix. This needs parents to
        /// come before their children in the list.
        /// </summary>
        public static void UpdateTransforms(IList<Matrix> worldTransforms, IList<Matrix> localTransforms, Matrix rootWorldTransform, IList<Matrix> bindPose, IList<Matrix> animationTransforms, IList<int> parentBones)
        {
            localTransforms[0] = Matrix.Multiply(animationTransforms[0], bindPose[0]);
            worldTransforms[0] = Matrix.Multiply(localTransforms[0], rootWorldTransform);

            for (int i = 1; i < worldTransforms.Count; i++)
            {
                Matrix localTransform = Matrix.Multiply(animationTransforms[i], bindPose[i]);
                Matrix parentTransform = worldTransforms[parentBones[i]];
                localTransforms[i] = localTransform;
                worldTransforms[i] = Matrix.Multiply(localTransform, parentTransform);
            }
        }

        /// <summary>
        /// Draws the game avatar with the composed bone list and a default expression.
        /// </summary>
        void DrawAvatar()
        {
            avatarRenderer.View = view;
            avatarRenderer.Projection = projection;
            avatarRenderer.Draw(avatarBoneTransforms, new AvatarExpression());
        }

        /// <summary>
        /// Builds world matrices for all 71 bones from a custom clip. A parent of -1 marks a root
        /// bone, which uses the renderer's World; every other bone reads a parent entry already
        /// written earlier in this same loop.
        /// </summary>
        static void BonesToWorldSpace(AvatarRenderer renderer, CustomAvatarAnimationPlayer animation, List<Matrix> boneToUpdate)
        {
            IList<Matrix> bindPose = renderer.BindPose;
            IList<Matrix> boneTransforms = animation.BoneTransforms;
            IList<int> parentBones = renderer.ParentBones;
            for (int i = 0; i < 71; i++)
            {
                Matrix parentTransform = parentBones[i] == -1 ? renderer.World : boneToUpdate[parentBones[i]];
                boneToUpdate[i] = Matrix.Multiply(Matrix.Multiply(boneTransforms[i], bindPose[i]), parentTransform);
            }
        }

        /// <summary>
        /// Same computation as the overload above, for a preset AvatarAnimation.
        /// </summary>
        static void BonesToWorldSpace(AvatarRenderer renderer, AvatarAnimation animation, List<Matrix> boneToUpdate)
        {
            IList<Matrix> bindPose = renderer.BindPose;
            IList<Matrix> boneTransforms = animation.BoneTransforms;
            IList<int> parentBones = renderer.ParentBones;
            for (int i = 0; i < 71; i++)
            {
                Matrix parentTransform = parentBones[i] == -1 ? renderer.World : boneToUpdate[parentBones[i]];
                boneToUpdate[i] = Matrix.Multiply(Matrix.Multiply(boneTransforms[i], bindPose[i]), parentTransform);
            }
        }

        void DrawBaseballBat(Model model)
        {
            // SpriteBatch leaves the depth buffer off, where XNA 3.1 restored it; models need it.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Scale is applied after the translation, so AxeScale also scales
            // baseballBatPosOffset.
            Matrix BatWorld = Matrix.CreateRotationX(AxeRotation.X) * Matrix.CreateRotationY(AxeRotation.Y) * Matrix.CreateRotationZ(AxeRotation.Z) * Matrix.CreateTranslation(baseballBatPosOffset) * Matrix.CreateScale(AxeScale);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    // Multiplying by bone 49's world matrix makes the model follow that bone's
                    // position and orientation.
                    effect.World = BatWorld * bonesWorldSpace[49];
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }

        void LoadShieldModel()
        {
            ShieldModel = Content.Load<Model>("Shield");
        }

        /// <summary>
        /// ShieldCount works as a countdown: each call while it is positive uses one tick and keeps
        /// the shield active.
        /// </summary>
        void UpdateShield()
        {
            if (ShieldCount > 0)
            {
                ShieldCount--;
                ShieldActive = true;
            }
            else
                ShieldActive = false;
            if (ShieldActive)
            {
                // Spin rate grows with strength: 100 gives 0.75 radians per call and 50 gives
                // 0.375; WrapAngle keeps the angle within -pi..pi.
                ShieldRotationSpeed = ((ShieldStrength / 100f) * 0.75f);
                ShieldRotation = MathHelper.WrapAngle(ShieldRotation + ShieldRotationSpeed);
                if (ShieldStrength < 10f)
                    ShieldActive = false;
            }
        }

        void DrawShield()
        {
            // SpriteBatch leaves the depth buffer off, where XNA 3.1 restored it; models need it.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // The shield is built in the avatar's local space and then multiplied by
            // avatarRenderer.World, so it follows the avatar's position and facing.
            Matrix ShieldWorld = Matrix.CreateRotationY(ShieldRotation) * Matrix.CreateTranslation(ShieldPosition) * Matrix.CreateScale(AxeScale);
            foreach (ModelMesh mesh in ShieldModel.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = ShieldWorld * avatarRenderer.World;
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }
        void UpdateGameCamera()
        {
            // The eye sits at (0, 0, -cameraRadius) looking at the origin, and the X rotation is
            // applied before the look-at; the result is stored in the shared view and projection
            // used by every draw method.
            view = Matrix.CreateRotationY(MathHelper.ToRadians(0)) * Matrix.CreateRotationX(MathHelper.ToRadians(-96.73212f)) * Matrix.CreateLookAt(new Vector3(0, 0, -cameraRadius), new Vector3(0, 0, 0), Vector3.Up);
            float aspectRatio = GraphicsDevice.Viewport.AspectRatio;
            projection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), aspectRatio, 1.0f, 1000.0f);
        }

        AvatarAnimationPreset GetNewAnimation()
        {
            // Next(5) returns 0 to 4, so each of the five presets is equally likely.
            switch (RockRand.Next(5))
            {
                case 0:
                    return AvatarAnimationPreset.Celebrate;
                case 1:
                    return AvatarAnimationPreset.Clap;
                case 2:
                    return AvatarAnimationPreset.MaleLaugh;
                case 3:
                    return AvatarAnimationPreset.MaleSurprised;
                case 4:
                    return AvatarAnimationPreset.Wave;
                default:
                    return AvatarAnimationPreset.Celebrate;
            }
        }

        /// <summary>
        /// Builds 12 spectators that share 6 animations; the camera is updated first so each
        /// renderer receives valid view and projection matrices.
        /// </summary>
        void LoadStandAvatars()
        {
            Vector3 StartPos = new Vector3(3, 0 , 1.5f);
            StandAvatars = new List<AvatarRenderer>();
            StandAnimations = new List<AvatarAnimation>();
            UpdateGameCamera();
            for (int i = 0; i < 12; i++)
            {
                StandAvatars.Add(new AvatarRenderer(AvatarDescription.CreateRandom()));
                StandAvatars[i].View = view;
                StandAvatars[i].Projection = projection;
            }

            for(int i = 0; i < 6; i++)
                StandAnimations.Add(new AvatarAnimation(GetNewAnimation()));

            

            ChangeStandAvatarsPos(StartPos);
        }

        void ChangeStandAvatarsPos(Vector3 StartPos)
        {             
            for (int i = 0; i < StandAvatars.Count; i++)
            {
                // Spectators are half size and spaced 0.5 apart along X: from StartPos (3, 0,
                // 1.5), avatar 0 is at X = 3 and avatar 11 is at X = -2.5.
                StandAvatars[i].World = Matrix.CreateScale(0.5f) * Matrix.CreateTranslation(new Vector3(StartPos.X - ((float)i * 0.5f), StartPos.Y, StartPos.Z));
            }
        }

        void UpdateStandAvatars()
        {
            // The per-frame spectator update is handed to AvatarAnimationThread instead of running
            // in the caller.
            AvatarAnimationThread.AddTask(new ThreadTask(AvatarAnimationThreadTask));
        }

        void AvatarAnimationThreadTask()
        {
            for (int i = 0; i < StandAnimations.Count; i++)
            {
                StandAnimations[i].Update(StandTimeSpan, true);
            }
            // Set once every animation has been advanced by StandTimeSpan, so other code can tell
            // that a fresh pose is ready.
            AnimationsUpdated = true;
        }

        void DrawStandAvatars()
        {
            try
            {
                for (int i = 0; i < StandAvatars.Count; i++)
                {
                    // Animations are assigned round-robin: avatar i gets index (start + i) mod 6.
                    // Twelve is a multiple of six, so after a full pass AnimationIndex returns to
                    // its starting value and each avatar keeps the same animation on every frame.
                    StandAvatars[i].Draw(StandAnimations[AnimationIndex].BoneTransforms, new AvatarExpression());
                    if (AnimationIndex < StandAnimations.Count - 1)
                        AnimationIndex++;
                    else
                        AnimationIndex = 0;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// A change in the signed-in count is only flagged while the Guide is shown; otherwise the
        /// count is just tracked, so the next Guide visit compares against the current number.
        /// </summary>
        void DetermineIfSomeoneSignedOut()
        {
            if (Guide.IsVisible)
            {
                if (NumSignedInGamers != Gamer.SignedInGamers.Count)
                {
                    ReloadAvatar = true;
                    NumSignedInGamers = Gamer.SignedInGamers.Count;
                }
            }
            else
                NumSignedInGamers = Gamer.SignedInGamers.Count;
            if (ReloadAvatar)
            {
                // Both renderers are rebuilt from the avatar of the gamer at firstPlayerIndex; if
                // no such gamer is signed in, the random description is used instead.
                foreach (SignedInGamer g in Gamer.SignedInGamers)
                {
                    if (g.PlayerIndex == firstPlayerIndex)
                    {
                        avatarRenderer = new AvatarRenderer((AvatarDescription)g.Avatar);
                        MenuavatarRenderer = new AvatarRenderer((AvatarDescription)g.Avatar);
                        ReloadAvatar = false;
                        break;
                    }
                }
                if (ReloadAvatar)
                {
                    avatarRenderer = new AvatarRenderer(RandomDiscription, true);
                    MenuavatarRenderer = new AvatarRenderer(RandomDiscription, true);
                    ReloadAvatar = false;
                }
            }
        }

        #region Drawing

        /// <summary>
        /// Store, AngerMeter and Reset draw the menu first and then their overlay on top; a running
        /// transition is drawn last, over everything.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.SlateBlue);
            switch (CurrentGameState)
            {
                case GameState.Intro:
                    DrawIntro();
                    break;
                case GameState.Menu:
                    DrawMenu();
                    break;
                case GameState.ScreenTester:
                    DrawScreenAdjuster();
                    break;
                case GameState.Store:
                    DrawMenu();
                    DrawStore();
                    break;
                case GameState.AngerMeter:
                    DrawMenu();
                    DrawBetMenu();
                    break;
                case GameState.Reset:
                    DrawMenu();
                    DrawResetMenu();
                    break;
                case GameState.Credits:
                    DrawCredits();
                    break;
                case GameState.Game:
                    DrawActualGame(gameTime);
                    break;
            }

            if (TransitionActive)
                DrawTransition();

            base.Draw(gameTime);
        }
        #endregion


        #region Voids

        /// <summary>
        /// A sprite chosen at random from a grid sprite sheet and placed randomly on the screen.
        /// </summary>
        class Poop
        {
            public Vector2 Position;
            public Vector2 Origin;
            public Rectangle SourceRect;
            public Rectangle DestRec;
            public float Rotation;
            public float Scale;


            private int Cols;
            private int Rows;

            private int ScreenW;
            private int ScreenH;

            public Poop(ref Texture2D SpriteSheet, int Col, int Row, int ScreenWidth, int ScreenHeight)
            {
                // Cell size is the sheet size divided by the grid, for example a 256x128 sheet
                // with 4 columns and 2 rows gives 64x64 cells.
                SourceRect = new Rectangle(0, 0, SpriteSheet.Width / Col, SpriteSheet.Height / Row);
                Cols = Col;
                Rows = Row;

                ScreenH = ScreenHeight;
                ScreenW = ScreenWidth;
            }

            /// <summary>
            /// Picks a random cell, a position inside the screen, a rotation of 0 to pi/2 and a
            /// scale of 0.75 to 2.25; DestRec keeps the unscaled cell size.
            /// </summary>
            public void AddPoop(ref Random Rand)
            {
                SourceRect.X = Rand.Next(Cols) * SourceRect.Width;
                SourceRect.Y = Rand.Next(Rows) * SourceRect.Height;
                Position = new Vector2((float)(Rand.NextDouble() * ScreenW), (float)(Rand.NextDouble() * ScreenH));
                DestRec = new Rectangle((int)Position.X, (int)Position.Y, SourceRect.Width, SourceRect.Height);
                Rotation = (float)(Rand.NextDouble() * MathHelper.PiOver2);
                Scale = (float)(Rand.NextDouble() * 1.5) + 0.75f;
            }
        }

        [STAThread]
        static void Main(string[] args)
        {
            // The using block disposes the game once Run returns.
            using (CustomAvatarAnimationSampleGame game = new CustomAvatarAnimationSampleGame())
            {
                game.Run();
            }
        }
        #endregion
    }
}
