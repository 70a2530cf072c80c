/*
 * Part of the main game class: it saves and loads the screen adjuster, reads, sorts and draws high
 * scores, loads the game's textures, render targets, sounds and explosion pools, and keeps the
 * player and the monkey-on-back state. Every method works on fields of the class, so these parts
 * talk only through that shared state. LoadActualGame has to run before the draw and update
 * methods, because it creates the render targets, textures and pools they use. Sounds come from
 * LoadSoundEffects, which starts the theme music. The chatter pool is created there too, and
 * UpdateMonkeyChatterSounds keeps the number playing in step with the monkey count. The screen
 * adjuster is written as XML by SaveAdjuster and read back by LoadAdjuster, from the same
 * container and file name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelleLix;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
namespace CustomAvatarAnimationSample
{
    /// <summary>
    /// The main game.
    /// </summary>
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {


        #region // Screen Adjuster

        /// <summary>
        /// Draw every thing for the Screen Adjuster.
        /// </summary>
        private void DrawScreenAdjuster()
        {

            // Deferred sorting draws in call order, so the court is the background, the adjuster
            // draws over it, and the overlay texture ends up on top of both.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(Court, Vector2.Zero, Color.White);
            ScreenTester.Draw(ref spriteBatch);
            spriteBatch.Draw(ScreenAdjusterOverlay, Vector2.Zero, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Save progress made with the screen adjuster
        /// </summary>
        private void SaveAdjuster(StorageDevice storageDevice)
        {

            // Any exception is swallowed here. On failure operationPending keeps its old value and
            // the stream and container are left as they were; it is cleared only when the whole
            // write succeeds.
            try
            {
                StorageContainer container =
                    storageDevice.OpenContainer("High Stakes Monkey Fight");

                string filePath = Path.Combine(container.Path, "Monkey0000A.sav");
                // FileMode.Create truncates an existing save, so after this call the file holds
                // only the adjuster written here, in the form LoadAdjuster reads.
                FileStream fileStream = System.IO.File.Open(filePath, FileMode.Create);
                // The serializer type and the file name must stay the same as in LoadAdjuster, or
                // a saved adjuster can no longer be read back.
                XmlSerializer serializer = new XmlSerializer(typeof(MonkeyPoop.ScreenAdjuster));
                serializer.Serialize(fileStream, ScreenTester);
                fileStream.Close();
                container.Dispose();
                operationPending = false;

            }
            catch
            {


            }



        }

        /// <summary>
        /// Load the save file for the screen adjuster
        /// </summary>
        private void LoadAdjuster(StorageDevice storageDevice)
        {

            try
            {
             
                // The container is kept in a field rather than a local, so the catch block below
                // can still dispose it if a later step throws.
                container = storageDevice.OpenContainer("High Stakes Monkey Fight");

                string filePath = Path.Combine(container.Path, "Monkey0000A.sav");
           

                // With no save file, the current ScreenTester is kept unchanged and only the
                // pending flag is cleared. ScreenSizeLoaded is then left as it was.
                if (File.Exists(filePath))
                {
                    using FileStream fileStream = (System.IO.File.Open(filePath, FileMode.Open));
                    XmlSerializer deserializer = new XmlSerializer(typeof(MonkeyPoop.ScreenAdjuster));
                    // The overlay texture is not saved, so the adjuster read back takes the one
                    // it replaces.
                    Texture2D adjustOverlay = ScreenTester.ScreenTexture;
                    ScreenTester = (MonkeyPoop.ScreenAdjuster)deserializer.Deserialize(fileStream);
                    ScreenTester.Load(ref adjustOverlay);

                    fileStream.Close();
                    operationPending = false;
                    container.Dispose();
                    // The assignment inside the argument stores the new Z in AvatarPosition and
                    // also passes it on. For example, UpLeft.Y = 400 gives 400/800 - 0.5 = 0, so Z
                    // = 0. UpLeft.Y = 200 gives -0.25, so Z = 0.25 * AvatarStandOffsetFactor.
                    ChangeStandAvatarsPos(new Vector3(3, 0, AvatarPosition.Z = -((ScreenTester.UpLeft.Y / 800f - 0.5f) * AvatarStandOffsetFactor)));
                    ScreenSizeLoaded = true;
                }
                else
                {
                    container.Dispose();
                    operationPending = false;

                }


            }

            catch (Exception)
            {

                // On failure only the container is released. operationPending stays set and
                // ScreenSizeLoaded is not changed, so the load counts as not done.
                if (container != null)
                {
                    if (!container.IsDisposed)
                    {
                        container.Dispose();

                    }
                }
            }
        }

        #endregion




        #region // high score

        /// <summary>
        /// take care of all initial data related to high scores
        /// </summary>
        /// <param name="index">player index for the controller</param>
        private void GetAllInitialData(PlayerIndex index)
        {

            // Arms the global high score component for the given controller. It also allocates the
            // 50-entry LocalScores array that GetHighScores later fills, so it must run before
            // that.
            Highscores.HighscoreComponent.Global.GoodToGetStorage = true;
            Highscores.HighscoreComponent.Global.Enabled = true;
            Highscores.HighscoreComponent.Global.playerIndex = index;
            LocalScores = new Highscores.Highscore[50];

        }

        /// <summary>
        /// Adds the players score and all other fields to the highscores
        /// </summary>
        /// <param name="Score">to add</param>
        /// <param name="Index">players controller index <see cref="PlayerIndex"/></param>
        /// <param name="InfoString">Serialized string containing weapon and avatar</param>
        private void AddHighScore(long Score, PlayerIndex Index, string InfoString)
        {

            // A cheating run adds nothing and does not refresh the lists. In trial mode, or with
            // no storage, the score is skipped but the lists are still refreshed.
            if (!Cheating)
            {
                if (!Guide.IsTrialMode && Highscores.HighscoreComponent.Global.storage_ != null)
                {
                    Highscores.HighscoreComponent.Global.SetNewScore(Index, Score, InfoString);
                    LocalInfoFound = true;


                }

                GetHighScores();
            }


        }

        /// <summary>
        /// Look through the current players local high scores for the persisted 
        /// player weapon and avatar information
        /// </summary>
        private void FindLocalInfo()
        {

            // NameFromPlayer returns "Guest" when no gamer is signed in on that index, so local
            // info is looked up only for a signed-in player.
            string name = NameFromPlayer(firstPlayerIndex);

            if (name != "Guest")
            {
                for (int i = 0; i < NumLocalScores; i++)
                {
                    // Every matching entry overwrites the money and loadout string, so if several
                    // match, the last one in the list wins. DetermineWeaponsEnabledFromLoad runs
                    // once per match.
                    if (LocalScores[i].Gamer == name)
                    {
                        LocalInfoFound = true;
                        PlayerTotalMoney = LocalScores[i].Score;
                        PlayerStuffString = LocalScores[i].Message;
                        DetermineWeaponsEnabledFromLoad();
                    }

                }



            }


        }

        /// <summary>
        /// finds the gamertag of the signed in player
        /// </summary>
        /// <param name="player">player index of the signed in gamer </param>
        /// <returns>gamertag of signed in gamer</returns>
        public static string NameFromPlayer(PlayerIndex player)
        {
            string name = "Guest";
            // Takes the first signed-in gamer whose index matches. If none is found, "Guest" is
            // returned unchanged.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (gamer.PlayerIndex == player)
                {
                    name = gamer.Gamertag;
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// retrieves high scores from official leaderboard
        /// </summary>
        private void GetHighScores()
        {
            // Duplicates are purged both before and after the lists are fetched. The return values
            // become the counts that the draw and sort loops use as their bounds.
            Highscores.HighscoreComponent.Global.PurgeDuplicates(firstPlayerIndex);
            NumGlobalScores = Highscores.HighscoreComponent.Global.GetHighscores(GlobalScores);
            NumLocalScores = Highscores.HighscoreComponent.Global.GetHighscores(LocalScores, firstPlayerIndex);
            Highscores.HighscoreComponent.Global.PurgeDuplicates(firstPlayerIndex);
        }

        /// <summary>
        /// sorts the scores from highest to lowest
        /// </summary>
        /// <param name="ScoresToSort">array of highscores to sort</param>
        private void SortScores(ref Highscores.Highscore[] ScoresToSort)
        {
            // A selection sort from high to low. Each pass finds the largest remaining score,
            // moves it to the output and removes it. Only the first NumLocalScores entries are
            // sorted, whatever array is passed in, so the array must hold at least that many;
            // later entries are left untouched.
            List<Highscores.Highscore> Scores = new List<Highscores.Highscore>(50);
            List<Highscores.Highscore> SortedScores = new List<Highscores.Highscore>(50);

            for (int i = 0; i < NumLocalScores; i++)
            {
                Scores.Add(ScoresToSort[i]);
            }

            long highest = 0;
            int highestIndex = 0;

            while (Scores.Count > 0)
            {

                for (int i = 0; i < Scores.Count; i++)
                {
                    // The strict comparison keeps the first of equal scores, so ties keep their
                    // input order. For example, [5, 9a, 9b] sorts to [9a, 9b, 5]. If every
                    // remaining score is zero, highestIndex stays 0 and the first one is taken.
                    if (Scores[i].Score > highest)
                    {

                        highest = Scores[i].Score;

                        highestIndex = i;
                    }
                }

                SortedScores.Add(Scores[highestIndex]);
                Scores.RemoveAt(highestIndex);
                highest = 0;
                highestIndex = 0;

            }

            for (int i = 0; i < SortedScores.Count; i++)
            {

                ScoresToSort[i] = SortedScores[i];
            }

        }

        /// <summary>
        /// draw the high scores
        /// </summary>
        private void DrawGlobalScores()
        {

            float x = 900f;
            float y = 250f;
            float ystep = 38f;
            float scale = 1f;

            Color Top10Color = Color.DarkRed;
            Color GlobalColor = Color.Black;

            // Up to three local rows, 38 pixels apart, starting at y = 250: 250, 288 and 326. Each
            // row has a 50x50 loadout icon at x = 860, raised 10 pixels, the gamertag at x = 900
            // and the score at x = 1100.
            for (int i = 0; i < System.Math.Min(3,NumLocalScores); i++)
            {
                //Image of players avatar
                DrawPlayerStuff(new Rectangle((int)(x - 40), (int)(y + (int)(i * ystep)-10), 50, 50), LocalScores[i].Message);
                //max score
                string Score = LocalScores[i].Score.ToString();
                //name of high score player
                spriteBatch.DrawString(spriteFont, LocalScores[i].Gamer.ToString(), new Vector2(x, y + i * ystep), Top10Color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0);

                spriteBatch.DrawString(spriteFont, Score, new Vector2(x + 200, y + i * ystep), Top10Color, 0f, Vector2.Zero, scale, SpriteEffects.None, 0);



            }

            // The global block starts 150 pixels lower, at y = 400, and shows at most seven rows
            // with the same columns and spacing.
            y += 150f;
            for (int i = 0; i < System.Math.Min(7,NumGlobalScores); i++)
            {

                DrawPlayerStuff(new Rectangle((int)(x - 40), (int)(y + (int)(i * ystep)-10), 50, 50), GlobalScores[i].Message);

                string Score = GlobalScores[i].Score.ToString();

                spriteBatch.DrawString(spriteFont, GlobalScores[i].Gamer.ToString(), new Vector2(x, y + i * ystep), GlobalColor, 0f, Vector2.Zero, scale, SpriteEffects.None, 0);

                spriteBatch.DrawString(spriteFont, Score, new Vector2(x + 200, y + i * ystep), GlobalColor, 0f, Vector2.Zero, scale, SpriteEffects.None, 0);


            }

        }
        #endregion




        #region //Graphics


        /// <summary>
        /// Load custom game environment
        /// </summary>
        private void LoadActualGame()
        {
            // Order matters here. LoadRenderTargets sets the presentation parameters that
            // AddPoopToScreen later reuses, and the poop and explosion assets must exist before
            // the first update or draw.
            LoadAvatar();

            LoadPlayer();
            LoadBloodTrails();
            LoadUpgrades();
            // Load textures for guiding player
            Stands = Content.Load<Texture2D>("Border");

            // Load textures for start screens
            WinScreen = Content.Load<Texture2D>("WinScreen");
            LoseScreen = Content.Load<Texture2D>("LoseScreen");
            PauseScreen = Content.Load<Texture2D>("PauseScreen");
            HowToPlay = Content.Load<Texture2D>("HowToPlay");

            // background image
            LoadRenderTargets();


            Court = Content.Load<Texture2D>("Court");
            BackgroundImage = Court;

            LoadPartExplosions();
            PoopSprite = Content.Load<Texture2D>("PoopSprite");


            PoopImage = Content.Load<Texture2D>("PoopImage");
            DeflectedPoopImage = Content.Load<Texture2D>("PoopSmash");

            Blank = Content.Load<Texture2D>("Blank");

            // PoopOverlay starts as the Blank texture object itself, not a copy. AddPoopToScreen
            // then writes its pixels in place with SetData.
            PoopOverlay = Blank;
            poop = new Poop(ref PoopSprite, 2, 2, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            // Scratch buffer that AddPoopToScreen fills from the render target and writes back
            // into the overlay. It is allocated once so that no new array is made per hit.
            PoopData = new Color[1024000];

            LoadMovieInstances();
            LoadScreenTester();
        }


        /// <summary>
        /// Load laser blood explosions
        /// </summary>
        private void LoadPartExplosions()
        {
            PartTexture = Content.Load<Texture2D>("Body");
            BloodTexture = Content.Load<Texture2D>("BloodSplatter");

            // A fixed pool of twelve part explosions. Each is loaded below with the same body and
            // blood textures and the same parameters.
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());
            PartExplosions.Add(new MonkeyPartSplatter.BodyPartExplosion());

            for (int i = 0; i < PartExplosions.Count; i++)
            {
                PartExplosions[i].Load(ref PartTexture, ref BloodTexture, 3, 3, 3, 3, 5);
            }
        }

        /// <summary>
        /// Load explosion models (animated)
        /// </summary>
        private void LoadMovieInstances()
        {
            BloodExplosions = new List<MovieInstance>();
            PoopExplostions = new List<MovieInstance>();

            // Each explosion kind gets a pool of six instances that share one sprite sheet: 9
            // frames by 4 rows for dirt, 5 by 4 for poop. At most six of each can play at once.
            Texture2D TempTexture = Content.Load<Texture2D>("DirtExplosion3");
            int FramesPerRow = 9;
            int NumberOfRows = 4;

            for (int i = 0; i < 6; i++)
            {
                BloodExplosions.Add(new MovieInstance(FramesPerRow, NumberOfRows, ref TempTexture, true));
            }

            TempTexture = Content.Load<Texture2D>("PoopExplosion");
            FramesPerRow = 5;
            NumberOfRows = 4;

            for (int i = 0; i < 6; i++)
            {
                PoopExplostions.Add(new MovieInstance(FramesPerRow, NumberOfRows, ref TempTexture, true));
            }
        }

        /// <summary>
        /// Start a movie instance
        /// </summary>
        /// <param name="Position">Position on screen to start</param>
        private void ActivateMovieInstance(ref Vector2 Position)
        {
            // Starts the first finished instance and then ends the loop by pushing i to Count. If
            // all six are still playing, the request is dropped and nothing is shown.
            for (int i = 0; i < BloodExplosions.Count; i++)
            {
                if (BloodExplosions[i].done)
                {
                    BloodExplosions[i].Activate(Position);
                    i = BloodExplosions.Count;
                }
            }
        }
        /// <summary>
        /// Same pool rule as ActivateMovieInstance, applied to the poop explosions.
        /// </summary>
        private void ActivatePoopInstance(ref Vector2 Position)
        {
            for (int i = 0; i < PoopExplostions.Count; i++)
            {
                if (PoopExplostions[i].done)
                {
                    PoopExplostions[i].Activate(Position);
                    i = PoopExplostions.Count;
                }
            }
        }

        /// <summary>
        /// Update all movie instances
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        private void UpdateMovieInstances(GameTime gameTime)
        {
            // Only running instances advance. A finished one stays idle until an Activate call
            // reuses it.
            for (int i = 0; i < BloodExplosions.Count; i++)
            {
                if (!BloodExplosions[i].done)
                {
                    BloodExplosions[i].Update(gameTime);
                }
            }

            for (int i = 0; i < PoopExplostions.Count; i++)
            {
                if (!PoopExplostions[i].done)
                {
                    PoopExplostions[i].Update(gameTime);
                }
            }
        }

        /// <summary>
        /// Draw movie instances
        /// </summary>
        private void DrawMovieInstances()
        {
            // Calls spriteBatch.Draw without Begin or End, so the caller must already have an open
            // batch. Each instance draws the frame its sourceRect currently selects.
            for (int i = 0; i < BloodExplosions.Count; i++)
            {
                if (!BloodExplosions[i].done)
                {
                    spriteBatch.Draw(BloodExplosions[i].Sprite,
                        BloodExplosions[i].destinationRect,
                        BloodExplosions[i].sourceRect,
                        Color.White);
                }
            }
        }



        /// <summary>
        /// Same as DrawMovieInstances for the poop pool, and it also needs an open sprite batch.
        /// </summary>
        private void DrawPoopMovieInstances()
        {
            for (int i = 0; i < PoopExplostions.Count; i++)
            {
                if (!PoopExplostions[i].done)
                {
                    spriteBatch.Draw(PoopExplostions[i].Sprite,
                        PoopExplostions[i].destinationRect,
                        PoopExplostions[i].sourceRect,
                        Color.White);
                }
            }
        }

        /// <summary>
        /// Loads a render target
        /// </summary>
        private void LoadRenderTargets()
        {
            // The presentation parameters are stored so that AddPoopToScreen can recreate a target
            // of the same size and format.
            pp = GraphicsDevice.PresentationParameters;

            // All three targets match the back buffer's size, format and multisampling. With
            // DiscardContents, a target's contents are not kept once it is set again, so each use
            // has to redraw everything it needs.
            BackgroundRender = new RenderTarget2D(
                GraphicsDevice,
                pp.BackBufferWidth,
                pp.BackBufferHeight,
                false,
                GraphicsDevice.DisplayMode.Format,
                pp.DepthStencilFormat,
                pp.MultiSampleCount,
                RenderTargetUsage.DiscardContents);


            ScreenRender = new RenderTarget2D(
                GraphicsDevice,
                pp.BackBufferWidth,
                pp.BackBufferHeight,
                false,
                GraphicsDevice.DisplayMode.Format,
                pp.DepthStencilFormat,
                pp.MultiSampleCount,
                RenderTargetUsage.DiscardContents);

            SpareRender = new RenderTarget2D(
                GraphicsDevice,
                pp.BackBufferWidth,
                pp.BackBufferHeight,
                false,
                GraphicsDevice.DisplayMode.Format,
                pp.DepthStencilFormat,
                pp.MultiSampleCount,
                RenderTargetUsage.DiscardContents);
        }

        /// <summary>
        /// Smashes a piece of poop into the poop overlay
        /// </summary>
        private void AddPoopToScreen()
        {
            // Positions the next piece from the shared random source before it is drawn into the
            // overlay below.
            poop.AddPoop(ref RockRand);



            PoopCount++;
            // A new render target is created on every call, and the previous one is released.
            ScreenRender.Dispose();
            ScreenRender = new RenderTarget2D(
               GraphicsDevice,
               pp.BackBufferWidth,
               pp.BackBufferHeight,
               false,
               GraphicsDevice.DisplayMode.Format,
               pp.DepthStencilFormat,
               pp.MultiSampleCount,
               RenderTargetUsage.DiscardContents);
            GraphicsDevice.SetRenderTarget(ScreenRender);
            // The target is cleared to pure white so that the loop below can tell untouched pixels
            // from the newly drawn poop.
            GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, new Color(255, 255, 255), 1, 0);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The overlay so far is drawn first and the new piece on top, so each call adds one
            // piece to everything stuck before it.
            spriteBatch.Draw(PoopOverlay, Vector2.Zero, Color.White);

            spriteBatch.Draw(PoopSprite, poop.Position, poop.SourceRect, Color.White, poop.Rotation,
            poop.Origin, poop.Scale, SpriteEffects.None, 1);
            spriteBatch.End();
            // Must unbind before the target is read; its contents cannot be read while it is
            // still set.
            GraphicsDevice.SetRenderTarget(null);




            // TempTexture is the same object as ScreenRender, not a copy, so the read below takes
            // the pixels just drawn.
            TempTexture = ScreenRender;// to get data from the screen we draw to the background and preform a GetData 
            TempTexture.GetData<Color>(PoopData);


            // Every pixel that is still exactly white gets alpha zero. This makes the cleared area
            // see-through while the drawn poop stays. A pure-white pixel inside the sprite itself
            // is changed in the same way.
            for (int i = 0; i < PoopData.Length; i++)
            {
                if (PoopData[i] == Color.White)// for some reason this one must be converted
                {
                    PoopData[i] = new Color(Color.Red, 0);
                }
            }
            PoopOverlay.SetData<Color>(PoopData);
        }


        #endregion


        #region //sound OLD

        /// <summary>
        /// load a sound to the game
        /// </summary>
        private void LoadSoundEffects()
        {
            // The theme loops at 75% volume from the moment the sounds load. CrowdCheer is loaded
            // here but not started.
            CrowdCheer = Content.Load<Song>("CrowdCheer");
            MainTheme = Content.Load<Song>("MonkeyTheme");

            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = .75f;
            MediaPlayer.Play(MainTheme);

            Hit = Content.Load<SoundEffect>("HitSound");
            // Both entries of the miss array hold the same swish sound. The saber array holds two
            // different ones, and ResetInitalWeapon points ActiveMiss at the plain array.
            Miss[0] = Content.Load<SoundEffect>("MissSwish");
            Miss[1] = Content.Load<SoundEffect>("MissSwish");

            SaberHit = Content.Load<SoundEffect>("SaberHit");
            SaberMiss[0] = Content.Load<SoundEffect>("SaberMiss1");
            SaberMiss[1] = Content.Load<SoundEffect>("SaberMiss2");


            // Twenty instances of one chatter sound form the pool, so at most twenty chatters can
            // play at once.
            SoundEffect TempSound = Content.Load<SoundEffect>("Chatter");
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());
            MonkeyChatterList.Add(TempSound.CreateInstance());

            // Each instance starts stopped and does not loop, so it ends on its own. AddChatter
            // can then find it again by its Stopped state.
            for (int i = 0; i < MonkeyChatterList.Count; i++)
            {
                MonkeyChatterList[i].Stop();
                MonkeyChatterList[i].IsLooped = false;
            }

        }

        /// <summary>
        /// Update the monkey chatter by starting or stopping the preloaded sound instances
        /// to match the number of monkeys.
        /// </summary>
        private void UpdateMonkeyChatterSounds()
        {
            // Counts down every call. A new chatter may start only after this counter has gone
            // below zero.
            int NumberOfPlayingMonkeys = 0;

            NextChatterSoundCount--;

            for (int i = 0; i < MonkeyChatterList.Count; i++)
            {
                if (MonkeyChatterList[i].State == SoundState.Playing)
                {
                    NumberOfPlayingMonkeys++;
                }
            }


            // Too few chatters playing, capped by the pool size: start one and wait a random
            // RockRand.Next(30) calls before the next. Too many, more playing than there are
            // monkeys: stop one per call. For example, 3 monkeys and 5 playing stops one each call
            // until 3 remain.
            if (System.Math.Min(Monkeys.Count, MonkeyChatterList.Count) > NumberOfPlayingMonkeys)
            {
                if (NextChatterSoundCount < 0)
                {
                    AddChatter();

                    NextChatterSoundCount = RockRand.Next(30);
                }
            }
            else if (Monkeys.Count < NumberOfPlayingMonkeys)
            {
                RemoveChatter();

            }


        }

        /// <summary>
        /// Plays a chatter sound that is not playing
        /// </summary>
        private void AddChatter()
        {

            // Plays the first stopped instance and ends the loop. Paused instances are not reused,
            // and if none is stopped nothing happens.
            for (int i = 0; i < MonkeyChatterList.Count; i++)
            {
                if (MonkeyChatterList[i].State == SoundState.Stopped)
                {
                    MonkeyChatterList[i].Play();
                    i = MonkeyChatterList.Count;
                }

            }
        }

        /// <summary>
        /// Removes a chatter for games with few monkeys
        /// </summary>
        private void RemoveChatter()
        {
            // Stops only the first playing instance it finds, so the count drops by at most one
            // per call.
            for (int i = 0; i < MonkeyChatterList.Count; i++)
            {
                if (MonkeyChatterList[i].State == SoundState.Playing)
                {
                    MonkeyChatterList[i].Stop();

                    i = MonkeyChatterList.Count;
                }
            }
        }


        #endregion


        #region // Player

        /// <summary>
        /// Load everything needed for the player
        /// </summary>
        private void LoadPlayer()
        {
            //how I add loadout
            RegularSuit = Content.Load<Texture2D>(@"Regular");
            // Loads the suits, the weapon textures, the player image and the poop mask. It creates
            // the Player from PlayerImage, with the mallet as the default weapon image.
            GreySuit = Content.Load<Texture2D>(@"Grey");
            RedSuit = Content.Load<Texture2D>(@"Red");

            Mallet = Content.Load<Texture2D>(@"Hammer");
            Mace = Content.Load<Texture2D>(@"Mace");
            Axe = Content.Load<Texture2D>(@"Axe");
            LightSaber = Content.Load<Texture2D>(@"LightSaber");

            PlayerImage = Content.Load<Texture2D>(@"MonkeyOnPlayer");

            PlayerWeaponImage = Mallet;// default

            PlayerImageMask = Content.Load<Texture2D>(@"Playerpoop");

            //Loading
            Play = new Player(ref PlayerImage);

            // The monkey-on-back frames are loaded here so that DrawMonkeyOnPlayer has both
            // textures before its first use.
            LoadMonkeyOnPlayer();
        }

        /// <summary>
        /// Any initial data that needs to be loaded
        /// <see cref=" LoadPlayer "/>
        /// </summary>
        private void LoadPlayerInitialData()
        {

        }





        /// <summary>
        /// resets player weapon to it's initial state
        /// </summary>
        private void ResetInitalWeapon()
        {
            // Mallet defaults: swing range 110 scaled by RangeModifier, max health 75, speed 5,
            // and the plain hit and miss sounds. The player's health is set from MaxHealth by
            // ResetPlayer, not here.
            ActiveWeaponModel = MalletModel;
            Play.SwingAngle = .7f;
            Play.SwingRange = 110f * RangeModifier;

            PlayerWeaponImage = Mallet;
            Play.MaxHealth = 75f;
            Play.WeaponSwingCountValue = 20;
            ActiveHit = Hit;
            ActiveMiss = Miss;
            Play.WeaponSpeed = 5f;
        }

        /// <summary>
        /// Places player at initial state
        /// </summary>
        private void ResetPlayer()
        {
            Play.ResetPlayer();

            ShieldStrength = 100f;
            ShieldCount = 0;

            Play.SwingSpeedCount = 0;
            Play.SpeedCount = 0;

            // The mallet defaults apply only while WeaponChanged is false. Once it is set, later
            // resets keep the current weapon and its stats.
            if (!WeaponChanged)
            {
                WeaponChanged = true;
                ResetInitalWeapon();
            }

            ResetAnimations();

            // This runs after ResetInitalWeapon, so on the first reset health starts at the
            // mallet's 75.
            Play.Health = Play.MaxHealth;
        }

        /// <summary>
        /// I actually draw the monkey on top of the player for clipping reasons
        /// The methods are in here for neatness
        /// </summary>
        private void DrawPlayer()
        {
            // The player sprite is drawn only while a monkey is on the player, turned by Pi, which
            // is a half turn from Play.Rotation.
            if(MonkeyOnPlayer)
            {
                spriteBatch.Draw(PlayerImage, Play.Position, Play.SourceRect, 
                    Color.White, Play.Rotation-MathHelper.Pi, 
                    Play.Origin, Play.DrawScale,
                    SpriteEffects.None, 0);

            }
        }

        /// <summary>
        /// Checks for a collision between the player swing range and the incoming monkey
        /// <see cref="PlayerAABMCollisions"/>
        /// <see cref="PlayerMonkeyCollision"/>
        /// </summary>
        /// <param name="monkeyIndex">most likely a monkey index in the monkey list</param>
        /// <returns>True if collision</returns>
        private bool CheckPlayerMonkeyCollision(int monkeyIndex)
        {
            // Also records the smallest distance seen in ClosestMonkeyDistance.
            // UpdateMonkeyOnPlayer uses that value to decide whether a monkey jumps on.
            Dist = Vector2.Distance(Play.Position, Monkeys[monkeyIndex].Position);

            if (Dist < ClosestMonkeyDistance) { ClosestMonkeyDistance = Dist; }

            if (Dist < Play.SwingRange)
            {
                // A unit vector from the monkey toward the player, set only when the monkey is
                // within swing range.
                DesiredMonkeyDirection = Vector2.Normalize(Play.Position - Monkeys[monkeyIndex].Position);
                return true;
            }

            return false;
        }

        /// <summary>
        /// PROTOTYPE!!! auto aiming for the player away from obstacles
        /// is similar to player movement controls
        /// </summary>
        private void PlayerAutoAim()
        {
            // auto aims for closest monkey in list, similar to the code
            // in player movement
            float Dist;
            // Monkeys 1000 or more away are ignored. LockedMonkey stays -1 when the list is empty
            // or none is closer.
            float ClosestMonkey = 1000;
            int LockedMonkey = -1;
            for (int i = 0;i < Monkeys.Count;i++)
            {
                Dist = Vector2.Distance(Play.Position, Monkeys[i].Position);

                if (Dist < ClosestMonkey)
                {
                    ClosestMonkey = Dist;
                    LockedMonkey = i;
                }
                
            }

            if(LockedMonkey>-1)
            {
                DesiredMonkeyDirection = Vector2.Normalize(Play.Position - Monkeys[LockedMonkey].Position);
                // WrapAngle keeps the angle in (-Pi, Pi], so adding TwoPi gives a target in (Pi,
                // 3Pi]. Play.Rotation is compared against that range.
                DesiredPlayerRotation = MathHelper.TwoPi + MathHelper.WrapAngle((float)System.Math.Atan2((double)DesiredMonkeyDirection.X, (double)(-DesiredMonkeyDirection.Y)) - MathHelper.Pi);

                float NewDirection = .1f;

                // Turns 0.1 per call toward the target and stops inside a 0.1 band. For example,
                // with a target of 4.0 and a rotation of 3.8, it steps to 3.9 and then stays,
                // since 3.9 + 0.1 is not less than 4.0.
                if (Play.Rotation + NewDirection < DesiredPlayerRotation)
                {
                    Play.Rotation += NewDirection;
                }
                else if (Play.Rotation - NewDirection > DesiredPlayerRotation)
                {
                    Play.Rotation -= NewDirection;
                }

            }
           

        }

        /// <summary>
        /// resets the (player controlled) monkey on player state
        /// </summary>
        private void ResetMonkeyOnPlayer()
        {
            // Restores the full closeness countdown and zeroes the off-player counter, so at least
            // 301 more updates must pass before a monkey can jump on again.
            MonkeyCloseCount = MonkeyCloseCountValue;
            MonkeyOnPlayer = false;
            TimesXPressed = 0;
            MonkeyOnPlayerCount = 0;
        }

        /// <summary>
        /// Monkey has jumped on the player, reduce movement and deal damage over time.
        /// </summary>
        private void UpdateMonkeyOnPlayer()
        {
            if (MonkeyOnPlayer)
            {
                // While a monkey is on the player, the speed goal is half the weapon's speed.
                // Vibration is requested on every such update.
                Play.DesiredSpeed = Play.WeaponSpeed / 2f;

                // Reset to 25 and decremented to -1, so one health point is lost every 26 updates.
                // Health is held at zero rather than going below it.
                LoseHPCount--;
                if (LoseHPCount < 0)
                {
                    LoseHPCount = 25;

                    if (Play.Health > 0)
                    {
                        Play.Health--;
                    }
                    else
                    {
                        Play.Health = 0f;
                    }
                }

                ControllerVibration = 1f;

                // Each X press counted by CheckInput adds one. The ninth press (more than 8)
                // throws the monkey off.
                if (CheckInput(Buttons.X))
                {
                    TimesXPressed++;

                    if (TimesXPressed > 8)
                    {
                        ResetMonkeyOnPlayer();
                    }
                }
            }
            else
            {
                // Jumps become possible only after the counter passes 300. From then on, a monkey
                // closer than 120 with no active shield runs MonkeyCloseCount down one per update
                // until it goes below zero. Moving away or raising the shield refills that
                // countdown.
                MonkeyOnPlayerCount++;

                if (MonkeyOnPlayerCount > 300)
                {
                    if (ClosestMonkeyDistance < 120f && !ShieldActive)
                    {
                        MonkeyCloseCount--;

                        if (MonkeyCloseCount < 0)
                        {

                            MonkeyOnPlayer = true;

                            MonkeyOnPlayerCount = 0;
                        }
                    }
                    else
                    {
                        MonkeyCloseCount = MonkeyCloseCountValue;
                    }
                }



            }

        }

        /// <summary>
        /// Loads monkey jumping on player and back
        /// </summary>
        private void LoadMonkeyOnPlayer()
        {
            MonkeyOnBack = Content.Load<Texture2D>("MonkeyOnBack");
            MonkeyOnBack2 = Content.Load<Texture2D>("MonkeyOnBack2");

        }

        /// <summary>
        /// draws the monkey on the player's back, alternating between two frames
        /// </summary>
        private void DrawMonkeyOnPlayer()
        {
            if (MonkeyOnPlayer)
            {
                // Counting down from 20, values 19 to 11 show the first frame (nine updates) and
                // 10 to -1 show the second (twelve updates). At -1 the counter goes back to 20 and
                // the cycle starts again.
                MonkeyOnBackCount--;
                if (MonkeyOnBackCount > 10)
                {
                    spriteBatch.Draw(MonkeyOnBack, Vector2.Zero, Color.White);
                }
                else if (MonkeyOnBackCount <= 10)
                {
                    spriteBatch.Draw(MonkeyOnBack2, Vector2.Zero, Color.White);
                    if (MonkeyOnBackCount < 0)
                    {

                        MonkeyOnBackCount = 20;
                    }
                }
            }
        }





        #endregion

    }
}
