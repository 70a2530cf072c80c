/*
 * Runs the intro screen, the main menu and its reset and quit prompts, the credits, the fireball
 * screen transition, the sign-in notice, the marketplace and tell-a-friend prompts, and the waving
 * avatar on the menu. Load methods fill the textures, sounds and menu entries. Each screen's
 * Update method reads input and changes CurrentGameState, either at once or through
 * ActivateTransition, which stores the target state so UpdateTransition can switch it halfway
 * through the animation. The Draw methods render through the shared spriteBatch. Counters such as
 * signInCount and StartCount are shared between update and draw calls.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using CustomAvatarAnimation;


namespace CustomAvatarAnimationSample
{
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        //intro Monkey
        private void UpdateIntroMonkey()
        {
            // poopthrowcount rises every update and is reset only on a throw, so one throw can
            // happen at most every 11 updates, whichever players press.
            poopthrowcount++;
            introMonkey.Animation.Update();
            // StateChangeCount is a cooldown in updates: a switch into Running waits until it
            // drops below zero.
            introMonkey.StateChangeCount--;
            float maxMag = 0;
            // maxMag carries over from one player to the next, so the strongest stick among all
            // four pads sets the direction. A stick at exactly zero never wins, so Direction keeps
            // its last value when every stick is released.
            for (PlayerIndex PlayerI = PlayerIndex.One; PlayerI <= PlayerIndex.Four; PlayerI++)
            {
                // The left stick is checked first; the right stick counts only when the left one
                // did not beat the current maximum.
                if (GamePad.GetState(PlayerI).ThumbSticks.Left.Length() > maxMag)
                {
                    maxMag = GamePad.GetState(PlayerI).ThumbSticks.Left.Length();
                    introMonkey.Direction.X = GamePad.GetState(PlayerI).ThumbSticks.Left.X;
                    // Thumbstick Y is positive upward, while screen Y grows downward, hence the
                    // negation.
                    introMonkey.Direction.Y = -GamePad.GetState(PlayerI).ThumbSticks.Left.Y;
                }
                else if (GamePad.GetState(PlayerI).ThumbSticks.Right.Length() > maxMag)
                {
                    maxMag = GamePad.GetState(PlayerI).ThumbSticks.Right.Length();
                    introMonkey.Direction.X = GamePad.GetState(PlayerI).ThumbSticks.Right.X;
                    introMonkey.Direction.Y = -GamePad.GetState(PlayerI).ThumbSticks.Right.Y;
                }

                // Any trigger or A, B or Y on any pad throws. Throws share the single
                // poopthrowcount gate.
                if (GamePad.GetState(PlayerI).Triggers.Left > 0 ||
                    GamePad.GetState(PlayerI).Triggers.Right > 0 ||
                    GamePad.GetState(PlayerI).IsButtonDown(Buttons.A) ||
                    GamePad.GetState(PlayerI).IsButtonDown(Buttons.B) ||
                    GamePad.GetState(PlayerI).IsButtonDown(Buttons.Y))
                {
                    if (poopthrowcount > 10)
                    {
                        Poops.Add(new ThrownPoop(ref introMonkey.Position, ref introMonkey.Direction));
                        poopthrowcount = 0;
                    }
                }
            }
            // The .01 dead zone stops stick drift from starting the run animation.
            if (maxMag > .01f)
            {
                if (introMonkey.Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                {
                    // Direction already has length maxMag, so speed grows with the square of the
                    // tilt. Full tilt moves 1*1*5 = 5 pixels per update; half tilt moves 0.5*0.5*5
                    // = 1.25.
                    introMonkey.Position += introMonkey.Direction * maxMag * 5;
                }
                else
                {
                    // Movement only starts on a later update, once the animation is Running. The
                    // first frames of stick input only request the change.
                    if (introMonkey.StateChangeCount < 0)
                    {
                        introMonkey.Animation.ChangeAnimation(BasicAnimation.Animation.Running);
                        introMonkey.StateChangeCount = 20;
                    }
                }
            }
            else
            {
                // Stopping needs no cooldown, but it sets one of 20 updates, which delays the next
                // switch back to Running.
                if (introMonkey.Animation.CurrentAnimation == BasicAnimation.Animation.Running)
                {
                    introMonkey.Animation.ChangeAnimation(BasicAnimation.Animation.Standing);
                    introMonkey.StateChangeCount = 20;
                }
            }
            // Each thrown object moves by PoopSpeed along its stored direction and spins 0.1
            // radians per update until its lifeTime falls below zero.
            for (int j = 0; j < Poops.Count; j++)
            {
                Poops[j].Position += Poops[j].Direction * PoopSpeed;
                Poops[j].Rotation += .1f;
                Poops[j].lifeTime--;

                if (Poops[j].lifeTime < 0)
                {

                    Poops.RemoveAt(j);
                    // Stepping j back keeps the element that slid into slot j after RemoveAt from
                    // being skipped.
                    j--;
                }

            }
            // Atan2(X, -Y) gives 0 when facing up (0,-1) and PI/2 when facing right (1,0), so
            // rotation is measured clockwise from up in screen space.
            introMonkey.Rotation = (float)(Math.Atan2(introMonkey.Direction.X, -(introMonkey.Direction.Y)));
            CheckIntroWorldPosition(ref introMonkey.Position);
        }

        /// <summary>
        /// Wraps a position that leaves the play area to the opposite side. Each landing value is
        /// chosen so the following checks leave it alone: 700 is not above 700, 110 is not below
        /// 100, 100 is not below 90, and 1200 is not above 1200. Crossing the top lands on the
        /// bottom edge. Crossing the bottom lands at 110, just inside the top.
        /// </summary>
        private void CheckIntroWorldPosition(ref Vector2 Pos) {
            if (Pos.Y < 100) {
                Pos.Y = 700;
            }
            if (Pos.Y > 700) {
                Pos.Y = 110;
            }

            if (Pos.X > 1200) {
                Pos.X = 100;
            }
            if (Pos.X <90) {
                Pos.X = 1200;
            }
        }

        private void UpdateIntro()
        {
            // The monkey keeps moving while content loads; leaving the intro is only allowed once
            // EverythingLoaded is set.
            UpdateIntroMonkey();
        
            if (EverythingLoaded)
            {

                // Enter goes on with whatever firstPlayerIndex already holds, and it does not
                // rebuild the avatar renderers.
                if (CheckInput(Keys.Enter))
                {
                    ActivateTransition(GameState.Menu);
                    IntroThread.KillImmediately();
                    GetAllInitialData(firstPlayerIndex);
                }
                for (PlayerIndex PlayerI = PlayerIndex.One; PlayerI <= PlayerIndex.Four; PlayerI++)
                {
                    // The lowest-numbered pad pressing Start becomes the first player. The break
                    // after the transition stops later pads from overriding it.
                    if (GamePad.GetState(PlayerI).Buttons.Start == ButtonState.Pressed)
                    {

                        firstPlayerIndex = PlayerI;
                        PlayerName = NameFromPlayer(PlayerI);
                        ActivateTransition(GameState.Menu);
                        IntroThread.KillImmediately();
                        GetAllInitialData(firstPlayerIndex);
                        // Both renderers take the avatar of the gamer signed in on that pad. If no
                        // gamer matches, the renderers stay as they were, including the random
                        // menu avatar from LoadMenuAvatar.
                        foreach (SignedInGamer gamer in SignedInGamer.SignedInGamers)
                        {
                            if (gamer.PlayerIndex == PlayerI)
                            {
                                avatarRenderer = new AvatarRenderer(gamer.Avatar);
                                MenuavatarRenderer = new AvatarRenderer(gamer.Avatar);
                                break;
                            }
                        }

                        break;
                    }
                }
            }
        }

        private void DrawIntro()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(IntroScreen, Vector2.Zero, Color.White);
            if (EverythingLoaded)
            {
                // StartCount is counted per draw call, so the blink follows the frame rate. After
                // a reset to 40, the prompt is hidden for values 39 to 20 and shown for 19 down to
                // -1, about half of a 41-frame cycle.
                StartCount--;

                
                if (StartCount < 20)
                {
                    if (StartCount < 0)
                    {
                        StartCount = 40;
                    }
                    spriteBatch.Draw(PressStart, Vector2.Zero, Color.White);
                }
               
            }
            else
            {

                spriteBatch.Draw(Loading, Vector2.Zero, Color.White);

            }
            // With deferred sorting, later calls draw on top: background, then the prompt or
            // loading image, then the projectiles, then the monkeys.
            DrawPoops();
            DrawIntroMonkeys();
            spriteBatch.End();
        }


        //menu
        private void LoadMenu()
        {
            spriteFont = Content.Load<SpriteFont>("Akka");
            MenuBackground = Content.Load<Texture2D>("MainMenuBackground");
            MainMenuTrial = Content.Load<Texture2D>("MainMenuBackgroundTrial");
            MenuSelect = Content.Load<SoundEffect>("MenuSelect");
            QuitScreenTrial = Content.Load<Texture2D>("QuitTrialScreen");
            QuitScreen = Content.Load<Texture2D>("QuitScreen");
            LoadBuyScreen();
            MenuClick = Content.Load<SoundEffect>("Click");
            // The menu entries sit 60 pixels apart from (200,350): Play at y 350, Store 410,
            // Resize Screen 470, Reset Money 530, Who Are We? 590 and Quit 650. Their order must
            // match the case numbers in UpdateMenu.
            float y = 0;
            float DistBetweenButtons = 1;
            Vector2 SpaceBetweenButtons = new Vector2(0, 60);
            Vector2 ButtonPos = new Vector2(200, 350);
            MainMenuOptions.Add(new MenuOption("Play", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons));y++;
            MainMenuOptions.Add(new MenuOption("Store", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons)); y++;
            MainMenuOptions.Add(new MenuOption("Resize Screen", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons)); y++;
            MainMenuOptions.Add(new MenuOption("Reset Money", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons)); y++;
            MainMenuOptions.Add(new MenuOption("Who Are We?", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons)); y++;
            MainMenuOptions.Add(new MenuOption("Quit", ButtonPos + y * SpaceBetweenButtons * DistBetweenButtons)); y++;
        }

        private void UpdateMenu(GameTime gameTime)
        {
            // signInCount also falls in DrawBuyScreen while a notice shows. Here it falls every
            // menu update and gates the quit prompt below.
            signInCount--;
            // One-time menu setup: clears the quit prompt, calls ActivateMovieInstance five times
            // with the same point (-200,-400), and starts the waving avatar.
            if (MainMenuFirstRun)
            {
                
                ExitMode = false;
                MainMenuFirstRun = false;
                Vector2 temp = new Vector2(-200, -400);
                ActivateMovieInstance(ref temp);
                ActivateMovieInstance(ref temp);
                ActivateMovieInstance(ref temp);
                ActivateMovieInstance(ref temp);
                ActivateMovieInstance(ref temp);
                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
            }
            UpdateCheating();

            UpdateMenuAvatar(gameTime);
            updateLeaderboardCount++;
            // updateLeaderboardCount keeps rising while storage_ is null, so scores are fetched on
            // the first update after storage appears, then at most every 101 updates. Local info
            // is not looked up in trial mode.
            if (Highscores.HighscoreComponent.Global.storage_ != null && updateLeaderboardCount > 100)
            {
                updateLeaderboardCount = 0;
                GetHighScores();
                if (!LocalInfoFound && !Guide.IsTrialMode)
                {
                    FindLocalInfo();
                }
            }
            if (!ExitMode)
            {

                if (CheckInput(Buttons.LeftThumbstickUp) || CheckInput(Buttons.RightThumbstickUp) || CheckInput(Buttons.DPadUp) || CheckInput(Keys.Up))
                {
                    // Up on index 0 wraps to the last entry (5); down on the last entry wraps to
                    // 0.
                    MainMenuSelectedIndex = (MainMenuSelectedIndex == 0) ? (MainMenuOptions.Count - 1) : (MainMenuSelectedIndex - 1);
                    MenuClick.Play();
                }
                if (CheckInput(Buttons.LeftThumbstickDown) || CheckInput(Buttons.RightThumbstickDown) || CheckInput(Buttons.DPadDown) || CheckInput(Keys.Down))
                {
                    MenuClick.Play();
                    MainMenuSelectedIndex = (MainMenuSelectedIndex == MainMenuOptions.Count - 1) ? (0) : (MainMenuSelectedIndex + 1);
                }

                if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
                {
                    MenuSelect.Play();
                    MainMenuFirstRun = false;
                    switch (MainMenuSelectedIndex)
                    {
                        // Play switches state at once, without a transition. The screen adjuster
                        // is loaded from storage only the first time and never in trial mode.
                        case 0:
                            CurrentGameState = GameState.AngerMeter;

                            if (!ScreenSizeLoaded && !Guide.IsTrialMode)
                            {
                                LoadAdjuster(Highscores.HighscoreComponent.Global.storage_);
                            }

                            CurrentBetMenuState = BetMenuState.SelectBetMoney;
                            ResetMonkeyJawsClosed();
                            break;
                        case 1:
                            
                            CurrentGameState = GameState.Store;
                            SetUpStore(PlayerStuffString);
                            break;
                        case 2:
                            ActivateTransition(GameState.ScreenTester);
                            break;
                        case 3:
                            CurrentGameState = GameState.Reset;
                            
                            break;
                        case 4:
                            ActivateTransition(GameState.Credits);
                            break;
                        // Quit only raises the confirmation overlay; the else branch below handles
                        // its answer.
                        case 5:
                            ExitMode = true;
                            break;
                    }
                }
            }
            else
            {
                // While signInCount is still 1 or more, the quit prompt ignores input.
                if(signInCount < 1)
                {
                if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
                {
                    Quit();
                }

                if (CheckInput(Buttons.B) || CheckInput(Keys.B))
                {
                    ExitMode = false;
                }
                }
            }

            // If we are in trial mode see if we need to bring up the buy screen
             if (Guide.IsTrialMode)
            {
            // X on any pad opens the buy flow for the first pad found pressing it. This repeats
            // each update while X is held, and ActivateBuyScreen skips the marketplace call while
            // the guide is visible.
            for (PlayerIndex PlayerI = PlayerIndex.One; PlayerI <= PlayerIndex.Four; PlayerI++)
            {
                if (GamePad.GetState(PlayerI).Buttons.X == ButtonState.Pressed)
                {
                   ActivateBuyScreen(PlayerI);
                   break;
                }
            }
            }

        }


       //reset menu
        private void LoadResetMenu()
        {
            ResetMenuTexture = Content.Load<Texture2D>("ResetMenuTexture");
        }
        private void UpdateResetMenu()
        {
            // Both answers play the select sound at MenuVolume with no pitch or pan shift and
            // return straight to the menu; only A or Enter clears the money.
            if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
            {
                MenuSelect.Play(MenuVolume, 0, 0);
                ResetPlayerMoney();
                CurrentGameState = GameState.Menu;
            }

            if (CheckInput(Buttons.B) || CheckInput(Keys.B))
            {
                MenuSelect.Play(MenuVolume, 0, 0);                
                CurrentGameState = GameState.Menu;
            }
        }

        private void DrawResetMenu()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(ResetMenuTexture, Vector2.Zero, Color.White);
            spriteBatch.End();
        }


        private void DrawMenu()
        {
            float size;
            Color textColor;
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // Trial mode shows a different background and skips the global score table.
            if (Guide.IsTrialMode)
            {
                spriteBatch.Draw(MainMenuTrial, Vector2.Zero, Color.White);
            }
            else
            {
                spriteBatch.Draw(MenuBackground, Vector2.Zero, Color.White);
            if (Highscores.HighscoreComponent.Global.storage_ != null)
            {
                DrawGlobalScores();
            }
            }
            for (int i = 0; i < MainMenuOptions.Count; i++)
            {
                if (i == MainMenuSelectedIndex)
                {
                    textColor = MainMenuSelectedColor;
                    size = 1.5f;
                }
                else
                {
                    textColor = MainMenuColor;
                    size = 1.3f;
                }
                // Each entry is drawn twice, first in black one pixel down and right as a shadow,
                // then in its colour on top. The selected entry is scaled 1.5 instead of 1.3.
                spriteBatch.DrawString(spriteFont, MainMenuOptions[i].Text, MainMenuOptions[i].Position + Vector2.One, Color.Black, 0, Vector2.Zero, size, SpriteEffects.None, 0);
                spriteBatch.DrawString(spriteFont, MainMenuOptions[i].Text, MainMenuOptions[i].Position, textColor, 0, Vector2.Zero, size, SpriteEffects.None, 0);

            }
            if (LocalInfoFound == false)
            {
                DrawPlayerScore();
            }

            if (ExitMode)
            {
                if (Guide.IsTrialMode)
                {
                    spriteBatch.Draw(QuitScreenTrial, Vector2.Zero, Color.White);
                }
                else
                {
                    spriteBatch.Draw(QuitScreen, Vector2.Zero, Color.White);
                }
            }
            // DrawBuyScreen issues sprite draws without its own Begin, so it must stay inside this
            // Begin/End pair.
            DrawBuyScreen();
            spriteBatch.End();
            // UpdateMenu may already have switched to Store or AngerMeter on this frame; the
            // avatar is then skipped so it does not draw over those screens.
            if (CurrentGameState != GameState.Store && CurrentGameState != GameState.AngerMeter)
                 DrawMenuAvatar();
            
        }

        private void Quit()
        {

            // The avatar animation thread is stopped before Exit.
            AvatarAnimationThread.KillImmediately();
            this.Exit();
        }

        private void DrawPlayerScore()
        {
            float startx = 900;
            float starty = 250;
            float scorebuffer = 38;
            float scoreSize = 1;
            Color scoreColor = Color.DarkRed;
            Color packageColor = Color.Black;
            // num stays 0, so a single row is drawn: the stuff icon in a 50x50 box at (860,240),
            // the name at (900,250) and the money at (1100,250). The caller must have begun the
            // sprite batch.
            int num = 0;
           
                DrawPlayerStuff(new Rectangle((int)startx - 40, (int)starty + (int)(num * scorebuffer) - 10, 50, 50), PlayerStuffString);
                spriteBatch.DrawString(spriteFont, PlayerName, new Vector2(startx, starty + num * scorebuffer), scoreColor, 0, Vector2.Zero, scoreSize, SpriteEffects.None, 0);
                spriteBatch.DrawString(spriteFont, PlayerTotalMoney.ToString(), new Vector2(startx + 200, starty + num * scorebuffer), scoreColor, 0, Vector2.Zero, scoreSize, SpriteEffects.None, 0);
             
        }

        private void TellAFriend()
        {
            // A reward is given only after the guide has stayed open for more than 380 calls.
            // Closing it sooner ends the attempt with nothing. The 50 bonus is capped at 10
            // friends, 500 in total.
            if (TellingAFriend)
            {
                if (Guide.IsVisible)
                {
                    TellAFriendCount++;

                    if (TellAFriendCount > 380)
                    {
                        TellingAFriend = false;
                        if (friendsTold < 10)
                        {
                            friendsTold++;
                            PlayerTotalMoney = PlayerTotalMoney + 50;
                        }
                    }
                }
                else
                {
                    TellingAFriend = false;
                }
            }
            for (PlayerIndex PlayerI = PlayerIndex.One; PlayerI <= PlayerIndex.Four; PlayerI++)
            {
                if (GamePad.GetState(PlayerI).Buttons.Y == ButtonState.Pressed)
                {
                    // Any exception from reading signed-in gamers or opening the guide is caught,
                    // and the loop goes on to the next pad.
                    try
                    { 
                         bool foundLive = false;
                    for (int i = 0; i < SignedInGamer.SignedInGamers.Count; i++)
                    {

                        if (SignedInGamer.SignedInGamers[i].PlayerIndex == PlayerI)
                        {
                            if (SignedInGamer.SignedInGamers[i].IsSignedInToLive)
                            {
                                foundLive = true;
                            }
                        }
                    }
                    // A player who is not signed in to Live, or has no gamer on that pad, gets the
                    // sign-in notice instead of the message composer.
                    if (foundLive == true)
                    {
                        
                        if (Guide.IsVisible == false)
                        {
                            string myString = "Do you have what it takes to beat my score of " + PlayerTotalMoney
                                                         .ToString() + " in \'High Stakes Zombie Monkeys\'?";
                            Guide.ShowComposeMessage(PlayerI, myString, null);
                            TellingAFriend = true;
                            // TellAFriendCount restarts so the 380-call wait above counts from
                            // this message.
                            TellAFriendCount = 0;
                        }
                    }
                    else
                    {
                        DisplaySignInNotification = true;
                    }
                }
                catch
                {
                }
                }

            }

        }

        //buy screen
        private void LoadBuyScreen()
        {
            SignInNotification = Content.Load<Texture2D>("SignIn");
        }

        private void DrawBuyScreen()
        {
            // The notice shows while signInCount stays above zero. At zero or below it is hidden
            // and the count is restored to 120 for the next time. If the count is already zero or
            // below when the flag is set, the first call only hides it and restores 120.
            if (DisplaySignInNotification)
            {
                signInCount--;
                if (signInCount > 0)
                {
                    // Subtracting half the texture size centres the notice on (640,400).
                    spriteBatch.Draw(SignInNotification, new Vector2(640 - (SignInNotification.Width / 2), 400 - (SignInNotification.Height / 2)), Color.White);
                }
                else
                {
                    DisplaySignInNotification = false;
                    signInCount = 120;
                }
            }
        }

        /// <summary>
        /// Opens the marketplace only for a player on this pad who is signed in to Live and only
        /// while no guide is showing. Everyone else gets the sign-in notice.
        /// </summary>
        public void ActivateBuyScreen(PlayerIndex player)
        {
            bool foundLive = false;
            for (int i = 0; i < SignedInGamer.SignedInGamers.Count; i++)
            {

                if (SignedInGamer.SignedInGamers[i].PlayerIndex == player)
                {
                    if (SignedInGamer.SignedInGamers[i].IsSignedInToLive)
                    {
                        foundLive = true;
                    }
                }
            }
            if (foundLive)
            {
                if (Guide.IsVisible == false)
                {
                    Guide.ShowMarketplace(player);
                }
            }
            else
            {
                DisplaySignInNotification = true;
            }
        }

        //credits
        private void LoadCredits()
        {
            CreditsScreen = Content.Load<Texture2D>("CreditsScreen");
        }

        private void UpdateCredits()
        {
            // B, Back or Enter returns to the menu through the transition rather than switching
            // state at once.
            if (CheckInput(Buttons.B) || CheckInput(Buttons.Back) || CheckInput(Keys.Enter))
            {
                ActivateTransition(GameState.Menu);
            }
        }



        private void DrawCredits()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(CreditsScreen, Vector2.Zero, Color.White);
            spriteBatch.End();
        }



        private void LoadTransition()
        {
            TransitionUp = Content.Load<SoundEffect>("FireBallUp");
            TransitionDown = Content.Load<SoundEffect>("FireBallDown");
            TransitionTexture = Content.Load<Texture2D>("TransitionTexture");
        }

        private void ActivateTransition(GameState NextState)
        {
            TransitionActive = true;
            TransitionNextState = NextState;
            // The transition starts 1280 to the left, at zero zoom and rotation. UpdateTransition
            // counts it toward 0, where the state switches, and on past 1280, where it ends.
            TransitionX = 0 - 1280;
            TransitionZoom = 0;
            TransitionRotation = 0;
            TransitionUp.Play();
        }

        private void UpdateTransition(GameTime gameTime)
        {
            // At 20 per update, X reaches exactly 0 after 64 updates from -1280, which the
            // equality check below needs, and passes 1280 after 129. A step that does not divide
            // 1280 would never trigger the switch.
            TransitionX += 20;
            TransitionRotation += .05f;
            if (TransitionRotation > MathHelper.TwoPi)
            {
                // Rotation is kept inside 0 to 2*PI.
                TransitionRotation -= MathHelper.TwoPi;
            }
            // Zoom is 0 at X = -1280 and peaks at 1.1 at X = 0, when the state switches.
            TransitionZoom = (1 - Math.Abs(TransitionX / 1280)) * 1.1f;

            if (TransitionX == 0)
            {
                TransitionDown.Play();
                switch (CurrentGameState)
                {
                    case GameState.Menu:
                        break;
                    // Leaving AngerMeter sets its first-run flag so that screen re-initialises on
                    // its next entry.
                    case GameState.AngerMeter:
                        AngerMeterFirstRun = true;
                        
                        break;
                }
                // The target state is set before the second switch, so the entry setup for Game or
                // ScreenTester runs for the screen being entered.
                CurrentGameState = TransitionNextState;
                switch (CurrentGameState)
                {
                    case GameState.Game:
                        PlayGameFirstRun = true;
                        break;
                    case GameState.ScreenTester:

                        ScreenTester.ResetAdjuster();
                        break;
                }
            }
            if (TransitionX > 1280)
            {
                TransitionActive = false;
            }
        }

        private void DrawTransition()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The origin at the texture centre makes the rotation and zoom pivot on screen point
            // (640,480).
            spriteBatch.Draw(TransitionTexture, new Vector2(640, 480), null, Color.White, TransitionRotation, new Vector2(TransitionTexture.Width / 2, TransitionTexture.Height / 2), TransitionZoom, SpriteEffects.None, 0);
            spriteBatch.End();
        }

//menu Avatar
        private void LoadMenuAvatar()
        {
             // This random avatar is the default menu figure; pressing Start on the intro replaces
             // it with the player's own avatar.
             MenuavatarRenderer = new AvatarRenderer(RandomDiscription,true);
             Happy = new AvatarAnimation(AvatarAnimationPreset.Celebrate);
             currentAnimation = Happy;
             // MonkeyOnPlayerAnimation is only prepared here; currentAnimation starts as the
             // Celebrate animation.
             MonkeyOnPlayerAnimation = new AvatarAnimation(AvatarAnimationPreset.MaleSurprised);
        }

        private void UpdateMenuAvatar(GameTime gameTime)
        {
            
           
            UpdateGameCamera();
            // The true argument loops the animation when it reaches its end.
            currentAnimation.Update(gameTime.ElapsedGameTime, true);
            // Scaling and rotating a quarter turn about X happen at the origin before the
            // translation, so the avatar turns in place and then moves to AvatarMainMenuPosition.
            MenuavatarRenderer.World = Matrix.CreateScale(AvatarMainMenuScale) * Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(AvatarMainMenuPosition);
        }
    }

   
   
}
