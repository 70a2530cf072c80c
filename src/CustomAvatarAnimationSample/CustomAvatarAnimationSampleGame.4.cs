/*
 * Runs the play screen and the bet menu once per frame. UpdateActualGame either runs gameplay or,
 * while Paused, handles the how-to-play, win, lose and pause screens and sends the player to the
 * store, the menu or the bet menu. DrawActualGame bakes finished explosions and blood trails into
 * two render targets that take turns as the background, then draws the game and any pause overlay.
 * LoadBetMenu builds ten bet tiers, UpdateBetMenu moves through choosing money and then a tier,
 * and DrawBetMenu draws both steps. ShowBuyNotification is counted down in drawing and tested in
 * updating.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Media;
using CustomAvatarAnimationSample;



using CustomAvatarAnimation;
using AvatarAnimationPreset = Microsoft.Xna.Framework.GamerServices.AvatarAnimationPreset;
using AvatarExpression = Microsoft.Xna.Framework.GamerServices.AvatarExpression;

#endregion

namespace CustomAvatarAnimationSample
{
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs one update of the play screen. When unpaused it only calls UpdateGame. When paused
        /// it keeps the standing and win/lose avatars animating and stops vibration. The current
        /// pause screen then decides how play resumes or where the player goes next.
        /// </summary>
        private void UpdateActualGame(GameTime gameTime)
        { 
            // On the first run the how-to-play screen is forced before any gameplay update. The
            // flag is then cleared, so this happens once until something sets PlayGameFirstRun
            // again.
            if(PlayGameFirstRun)
            {
                currentPauseState = PauseState.HowToPlay;
                Paused = true;
                PlayGameFirstRun = false;
            }
            if (!Paused)
            {
                 
                    UpdateGame(gameTime);
                

            }
            else
            {
                UpdateStandAvatars();
                // PauseCount grows on every paused update, whatever the screen. The win and lose
                // screens compare it with 50 and reset it to zero when a choice is taken.
                PauseCount++;
                UpdateWinLoseAvatar(gameTime);
                // Vibration is zeroed on each paused update, so a rumble started during play does
                // not continue under a pause screen.
                GamePad.SetVibration(firstPlayerIndex, 0, 0);
                switch (currentPauseState)
                {
                    case PauseState.HowToPlay:
                        // The first paused update only arms OkCheckInput, so input is tested from
                        // the next update onward and not in the update that opened the screen.
                        if (!OkCheckInput)
                        {
                            OkCheckInput = true;
                        }
                        else
                        {
                            if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
                            {
                                Paused = false;

                            }
                        }

                        break;
                    // On the win screen X goes to the store, B to the menu, and A straight to the
                    // bet menu's money step. All three reset PauseCount, wave the avatar, fade to
                    // MainTheme and clear Paused.
                    case PauseState.Win:
                        TellAFriend();
                        // No choice is read until PauseCount passes 50, so the screen stays for at
                        // least 51 paused updates after PauseCount was last zeroed.
                        if (PauseCount > 50)
                        {
                            // The three checks are separate ifs, not else-ifs, so several choices
                            // pressed in the same update each run in turn.
                            if (CheckInput(Buttons.X) || CheckInput(Keys.X))
                            {
                                ActivateTransition(GameState.Store);
                                PauseCount = 0;
                                // SetUpStore receives PlayerStuffString, the same string that is
                                // passed to AddHighScore elsewhere in this file.
                                SetUpStore(PlayerStuffString);
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);

                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                            if (CheckInput(Buttons.B) || CheckInput(Keys.B))
                            {
                                PauseCount = 0;
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                                ActivateTransition(GameState.Menu);
                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                            if (CheckInput(Buttons.A) || CheckInput(Keys.A))
                            {
                                PauseCount = 0;
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                                ActivateTransition(GameState.AngerMeter);
                                // Returning to betting runs both ActivateTransition to AngerMeter
                                // and ActivateMonkeyJaws with SelectBetMoney, so the bet menu
                                // opens at the money step.
                                ActivateMonkeyJaws(BetMenuState.SelectBetMoney);

                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                        }
                        break;

                    // The lose screen offers the same three choices as the win screen. Unlike Win,
                    // it calls TellAFriend only once the 50-update delay has passed.
                    case PauseState.Lose:

                        if (PauseCount > 50)
                        {
                           TellAFriend();
                            if (CheckInput(Buttons.X) || CheckInput(Keys.X))
                            {
                                PauseCount = 0;
                                ActivateTransition(GameState.Store);
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                                
                                SetUpStore(PlayerStuffString);
                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                            if (CheckInput(Buttons.B) || CheckInput(Keys.B))
                            {
                                PauseCount = 0;
                                ActivateTransition(GameState.Menu);
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                                
                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                            if (CheckInput(Buttons.A) || CheckInput(Keys.A))
                            {
                                PauseCount = 0;
                                ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                                ActivateTransition(GameState.AngerMeter);
                                ActivateMonkeyJaws(BetMenuState.SelectBetMoney);

                                FadeMediaPlayer(MainTheme);
                                Paused = false;
                            }
                        }
                        break;

                    // The pause screen has no delay, and A or Enter resumes play as it was.
                    case PauseState.Pause:
                        TellAFriend();

                        if (CheckInput(Buttons.A) || CheckInput(Keys.Enter))
                        {
                            Paused = false;
                        }
                        // Quitting to the menu from a pause costs the current bet, because
                        // PlayerBet is taken from PlayerTotalMoney before the score is recorded.
                        // For example, 500 in funds with a bet of 30 records 470.
                        if (CheckInput(Buttons.B) || CheckInput(Keys.B))
                        {
                            FadeMediaPlayer(MainTheme);
                            ActivateTransition(GameState.Menu);
                            ChangeAvatarAnimation(AvatarAnimationPreset.Wave, AvatarExpressionState.Happy);
                            PlayerTotalMoney -= PlayerBet;
                            AddHighScore(PlayerTotalMoney, firstPlayerIndex, PlayerStuffString);
                            Paused = false;
                        }
                        break;






                }
            }

        }

        /// <summary>
        /// Clears the tutorial state, so UpdateGameTraining starts again from the movement stage
        /// with TrainingTimer at zero.
        /// </summary>
        private void ResetGameTraining()
        {
            TrainingTimer=0;
            UsedSledge = false;
            Roatated= false;
            Moved= false;
        }
        /// <summary>
        /// Steps a three-stage tutorial, one stage at a time: movement on the left stick X, then
        /// rotation on the right stick X, then a sledge input (right trigger, A or left trigger). A
        /// stage ends when the player performs it. If TrainingTimer passes the stage's limit first,
        /// a button animation is shown as a hint and the stage ends anyway.
        /// </summary>
        private void UpdateGameTraining()
        {
            // TrainingTimer is never reset between stages, so the limits of 200, 300 and 400 count
            // from ResetGameTraining, not from the start of each stage. If the player moves at
            // update 250, the rotation hint still appears after update 300, only about 50 updates
            // later.
            TrainingTimer++;
            if (!Moved)
            {
                if (GS.ThumbSticks.Left.X != 0)
                {
                    Moved = true;

                }
                if (TrainingTimer > 200)
                {
                       // The hint is started only once, because Moved is set in the same step and
                       // this branch is not reached again.
                       ActivateButtonAnimation(Buttons.LeftThumbstickLeft,new Vector2(200,200));
                       Moved = true;
                }
            }
            else
            {
                if (!Roatated)
                {
                    if (GS.ThumbSticks.Right.X != 0)
                    {
                        Roatated = true;

                    }
                    if (TrainingTimer > 300)
                    {
                        ActivateButtonAnimation(Buttons.RightThumbstickLeft, new Vector2(300, 200));
                            Roatated = true;
                    }
                }
                else
                {
                    // Once UsedSledge is set, no branch runs any more and the method only keeps
                    // counting TrainingTimer.
                    if (!UsedSledge)
                    {
                        if (CheckInput(Buttons.RightTrigger) || CheckInput(Buttons.A) || CheckInput(Buttons.LeftTrigger))
                        {
                            UsedSledge = true;

                        }
                        if (TrainingTimer > 400)
                        {
                            ActivateButtonAnimation(Buttons.RightTrigger, new Vector2(400, 200));
                            UsedSledge = true;
                        }
                    }
                   

                }

            }
        }

        /// <summary>
        /// Pauses play when GS reports no connection or the Guide is visible. It acts only while
        /// unpaused, so a win or lose screen that is already showing is not replaced by the plain
        /// pause screen.
        /// </summary>
        private void UpdateXboxStuff()
        {
            if (!Paused)
            {

            
            if(!GS.IsConnected || Guide.IsVisible)
            {
                    Paused = true;
                    currentPauseState = PauseState.Pause;
                    ChangeAvatarAnimation(AvatarAnimationPreset.MaleIdleLookAround, AvatarExpressionState.Happy);
                    GamePad.SetVibration(firstPlayerIndex, 0, 0);
            }
            }
        }
        //Get the background image without monkey explosions
        private void ResetBackground()
        {
 // Marking every explosion both Done and Drawn keeps DrawActualGame and
 // DrawExplosionToRenderTarget from baking them onto the restored background.
 PartExplosions.ForEach(delegate(MonkeyPartSplatter.BodyPartExplosion explode) { explode.Drawn = true; explode.Done = true; });
            // With BackgroundImage back on Court, splatter already baked into the render targets
            // is no longer shown, and the next bake starts from Court.
            BackgroundImage = Court;
            
        }
   
        /// <summary>
        /// Clears the poop overlay
        /// </summary>
        private void ResetPoopOverlay()
        {
            PoopOverlay = Blank;
            PoopCount = 0;
        }

        
        /// <summary>
        /// Updates the fixed background with explosions using a render target
        /// </summary>
        private void DrawExplosionToRenderTarget()
        {
            // Bakes pending splatter into the background. The current BackgroundImage is drawn
            // into BackgroundRender first. Then every explosion that is Done but not Drawn, the
            // main blood trail if not Drawn, and each monkey's undrawn blood trail are drawn over
            // it. Each is flagged Drawn, so it is drawn once and afterwards survives only through
            // the baked image.
            GraphicsDevice.SetRenderTarget(BackgroundRender);
             // The clear fills the target before the background is drawn over it at Vector2.Zero
             // and its own size, so any area the texture does not cover stays white.
             GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.White, 1.0f, 0);
             spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
             spriteBatch.Draw(BackgroundImage, Vector2.Zero, Color.White);
            // This pass draws all pending explosions, not just one; DrawActualGame only limits how
            // many passes start per frame.
            for (int i = 0; i < PartExplosions.Count; ++i)
            {
                if (!PartExplosions[i].Drawn && PartExplosions[i].Done)
                {
                    PartExplosions[i].Draw(ref spriteBatch);
                    PartExplosions[i].Drawn = true;
                }

            }
            if (!BloodTrail.Drawn)
            {
                spriteBatch.Draw(BloodTrailsprite, BloodTrail.Position,  null, Color.White, BloodTrail.Rotation, BloodTrail.Origin, BloodTrail.Scale, SpriteEffects.None, 0);


                BloodTrail.Drawn = true;
                // DrawCount is reloaded from DrawCountValue when the trail is baked.
                // DrawActualGame decrements it every frame and tests it against zero.
                BloodTrail.DrawCount = BloodTrail.DrawCountValue;
            }
            // Monkey blood trails never start a pass on their own. They are baked in whichever
            // pass the main trail or an explosion starts next.
            for (int i = 0; i < Monkeys.Count; ++i)
            {
                if (!Monkeys[i].BloodTrail.Drawn)
                {
                    spriteBatch.Draw(MonkeyBloodTrailsprite, Monkeys[i].BloodTrail.Position,null, Color.White, Monkeys[i].BloodTrail.Rotation, Monkeys[i].BloodTrail.Origin, Monkeys[i].BloodTrail.Scale, SpriteEffects.None, 0);

                    Monkeys[i].BloodTrail.Drawn = true;
                    Monkeys[i].BloodTrail.DrawCount = Monkeys[i].BloodTrail.DrawCountValue;
                }
            }
            spriteBatch.End();
            // The render target must be unbound before it is read as a texture and before the main
            // spriteBatch draws to the back buffer. The target just drawn becomes the background
            // and the other one takes the next pass, so no pass draws a target onto itself.
            GraphicsDevice.SetRenderTarget(null);
            BackgroundImage = BackgroundRender;
            BackgroundRender = SpareRender;
            // The cast holds because BackgroundImage was just assigned BackgroundRender, a
            // RenderTarget2D.
            SpareRender = (RenderTarget2D)BackgroundImage;

        }

     
      
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        private void DrawActualGame(GameTime gameTime)
        {   
            // The decrement runs every frame, so an unbaked trail waits until DrawCount goes
            // negative. A DrawCount of 3 bakes on the fourth frame (2, 1, 0, -1).
            BloodTrail.DrawCount--;
            if (!BloodTrail.Drawn && BloodTrail.DrawCount < 0)
            {
                DrawExplosionToRenderTarget();
            }
            else
            {
                for (int i = 0; i < PartExplosions.Count; ++i)
                {
                    if (PartExplosions[i].Done && !PartExplosions[i].Drawn)
                    {
                        DrawExplosionToRenderTarget();
                        i = PartExplosions.Count;//only draw one explosion per frame, so that we don't run out of video  memory
                    }

                }
            }
            // The bake pass has already ended its own batch and set the render target back to
            // null, so this batch draws to the back buffer.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            DrawGame();
            
            if(Paused)
            {
                 switch(currentPauseState)
                {
                     case PauseState.HowToPlay:
                        spriteBatch.Draw(HowToPlay, Vector2.Zero, Color.White);
                        break;
                     case PauseState.Win:
                        DrawWin();
                        break;


                     case PauseState.Lose:
                        DrawLose();

                        break;
                    case PauseState.Pause:
                        spriteBatch.Draw(PauseScreen, Vector2.Zero, Color.White);
                        // The pause screen shows the stake that quitting from this screen
                        // subtracts in UpdateActualGame.
                        spriteBatch.DrawString(spriteFont, "$" + PlayerBet,new Vector2(455, 373), Color.Red);

                        break;
                 }

                // DrawBuyScreen runs on every pause screen, inside the same batch and after the
                // overlay.
                DrawBuyScreen();
          }
            spriteBatch.End();
            // The avatar is drawn after spriteBatch.End on every pause screen except how-to-play,
            // so it appears over the 2D overlay.
            if (Paused)
            {
                if (currentPauseState != PauseState.HowToPlay)
                {
                    DrawMenuAvatar();
                }
            }
           
        }
        private void DrawWin()
        {
            spriteBatch.Draw(WinScreen, Vector2.Zero, Color.White);
            // The amount shown is the payout of the BettingInfo tier at SelectedBet.
            spriteBatch.DrawString(spriteFont, "+$" + BettingInfo[SelectedBet].payout, new Vector2(420, 270), Color.Black);
        }
        private void DrawLose()
        {
            spriteBatch.Draw(LoseScreen, Vector2.Zero, Color.White);
            spriteBatch.DrawString(spriteFont, "-$" + PlayerBet, new Vector2(420, 270), Color.Black);

        }

        /// <summary>
        /// Restores a new player's starting state: 500 in funds, a bet of 10, an empty
        /// PlayerStuffString, reset store options, the first weapon, and Cheating cleared. The
        /// fresh total is also passed to AddHighScore.
        /// </summary>
        private void ResetPlayerMoney()
        {
            PlayerTotalMoney = 500;
            PlayerStuffString = "";
            ResetStoreOptions();
            PlayerBet = 10;
            DetermineWeaponsEnabled(); WeaponIndex= 0; 
            ResetInitalWeapon();
            Cheating = false;
            AddHighScore(PlayerTotalMoney, firstPlayerIndex, PlayerStuffString);
        }

        /// <summary>
        /// Loads the bet menu textures and appends ten tiers to BettingInfo. SelectedBet indexes
        /// these entries in the order they are added.
        /// </summary>
        private void LoadBetMenu()
        {
            LoadMonkeyJaws();
            MovingNumbers = Content.Load<Texture2D>("MovingNumbers");
            BetTableBackground = Content.Load<Texture2D>("BetTableBackground");
            PoBetTableBackground = Content.Load<Texture2D>("OutOfMoney");
            BetBoxBackground = Content.Load<Texture2D>("BetBackground");
            BuyNotification = Content.Load<Texture2D>("BuyNotification");
            Vector2 StartPosition = new Vector2(0, 250);
            // Each tier sits 60 pixels above the previous one at Y = 250 - 60k, so tier 0 is at
            // 250 and tier 9 at -290. Ten tiers times 60 gives 600, the distance UpdateBetMenu
            // shifts MovingNumberPos when the selection wraps.
            Vector2 Spacing = new Vector2(0, -60);
            int count = 0;

        
            // The second argument runs 10 to 90 and then 99, while the third rises from .1 to 32.
            // Only indexes 0 to 4 can be reached in trial mode.
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 10, .1f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 20, .2f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 30, .5f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 40, 1f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 50, 1.5f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 60, 2f));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 70, 4));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 80, 8));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count, 90, 16));
            count++;
            BettingInfo.Add(new BetInfo(StartPosition + Spacing * count,99, 32));
            count++;
         
       
        }

        /// <summary>
        /// Runs the two-step bet menu. In SelectBetMoney the player sets PlayerBet within funds and
        /// MaxBet. In SelectNumMonkeys they pick a tier and start the game. Moves between the steps
        /// go through ActivateMonkeyJaws, and the confirm and back inputs are ignored while
        /// JawsActive is true.
        /// </summary>
        private void UpdateBetMenu(GameTime gameTime)
        {
            UpdateCheating();
            // BetTimer counts down each update and sets the auto-repeat rate. When it is below
            // zero, a held direction steps the bet and reloads BetTimer with BetTimerValue;
            // otherwise only the CheckInput tests can step it.
            BetTimer--;
            UpdateMonkeyJaws();
            switch (CurrentBetMenuState)
            {
                case BetMenuState.SelectBetMoney:
                    // Rounding every update keeps the bet a multiple of ten. Through
                    // RoundToLowerTen it also pulls the bet back within funds if the total has
                    // dropped below it.
                    PlayerBet = RoundToLowerTen(PlayerBet);
                    // 10 is the smallest total that passes this test, which matches DrawBetMenu
                    // showing the out-of-money screen below 10.
                    if (PlayerTotalMoney > 9)
                    {
                        if (BetTimer < 0)
                        {
                            if (GS.IsButtonDown(Buttons.LeftThumbstickLeft) || LGS.IsButtonDown(Buttons.LeftThumbstickLeft) ||
                                KS.IsKeyDown(Keys.Left) || CheckInput(Buttons.DPadLeft))
                            {
                                // A step down is refused if it would leave zero or less, so with
                                // an interval of 10 a bet of 10 stays at 10.
                                if (PlayerBet - BettingInterval > 0)
                                {
                                    PlayerBet -= BettingInterval;
                                }
                                BetTimer = BetTimerValue;
                            }
                        }
                        else
                        {
                            if (CheckInput(Buttons.LeftThumbstickLeft) || CheckInput(Keys.Left) || CheckInput(Buttons.DPadLeft))
                            {
                                if (PlayerBet - BettingInterval > 0)
                                {
                                    PlayerBet -= BettingInterval;
                                }

                            }
                        }

                        if (BetTimer < 0)
                        {
                            if (GS.IsButtonDown(Buttons.LeftThumbstickRight) || LGS.IsButtonDown(Buttons.LeftThumbstickRight) ||
                                KS.IsKeyDown(Keys.Right) || CheckInput(Buttons.DPadRight))
                            {
                                // In both branches the step is capped by the funds and by MaxBet.
                                if (PlayerBet + BettingInterval <= PlayerTotalMoney)
                                {
                                    if (PlayerBet + BettingInterval <= MaxBet)
                                    {
                                        PlayerBet += BettingInterval;
                                    }
                                    // The bet is rounded here even when MaxBet blocks the step.
                                    PlayerBet = RoundToLowerTen(PlayerBet);

                                }
                                BetTimer = BetTimerValue;
                            }
                        }
                        else
                        {
                            if (CheckInput(Buttons.LeftThumbstickRight) || CheckInput(Keys.Right) || CheckInput(Buttons.DPadRight))
                            {
                                if (PlayerBet + BettingInterval <= PlayerTotalMoney && PlayerBet + BettingInterval <= MaxBet)
                                {
                                    PlayerBet += BettingInterval;

                                }
                            }
                        }

                        if (CheckInput(Buttons.Y) || CheckInput(Keys.Y))
                        {
                            MenuSelect.Play(MenuVolume, 0, 0);
                            // Y jumps straight to the largest allowed bet, the smaller of funds
                            // and MaxBet. The next update rounds it down to a multiple of ten.
                            PlayerBet = (int)Math.Min(PlayerTotalMoney, MaxBet);
                        }
                        if (!JawsActive)
                        {
                            if (CheckInput(Buttons.B) || CheckInput(Buttons.Start) || CheckInput(Keys.B) || CheckInput(Keys.Escape))
                            {
                                MenuSelect.Play(MenuVolume, 0, 0);
                                CurrentGameState = GameState.Menu;
                            }
                            if (CheckInput(Buttons.A) || CheckInput(Buttons.X) || CheckInput(Keys.Enter))
                            {
                                if (PlayerBet > 0)
                                {
                                    MenuSelect.Play(MenuVolume, 0, 0);
                                    ActivateMonkeyJaws(BetMenuState.SelectNumMonkeys);

                                }

                            }
                        }
                    }
                    else 
{
                        // Without enough money the player can only leave for the menu, or start
                        // over through ResetPlayerMoney with Back or X.
                        if (!JawsActive)
                        {
                            if (CheckInput(Buttons.B) || CheckInput(Buttons.Start) || CheckInput(Keys.B) || CheckInput(Keys.Escape))
                            {
                                MenuSelect.Play(MenuVolume, 0, 0);
                                CurrentGameState = GameState.Menu;
                            }
                            if (CheckInput(Buttons.Back) || CheckInput(Keys.X))
                            {
                                ResetPlayerMoney();
                                MenuSelect.Play(MenuVolume, 0, 0);
                            }
                            TellAFriend();
                        }
                    }
                    break;
                case BetMenuState.SelectNumMonkeys:
                    UpdateSelectNumMonkeysAvatar(gameTime);
                   


                    foreach (BetInfo info in BettingInfo)
                    {

                        if (info.selected)
                        {
                            // The lerp moves the numbers strip a tenth of the remaining distance
                            // toward the selected tier each update. Going from Y 0 toward 250, it
                            // reaches 25, then 47.5.
                            MovingNumberPos = Vector2.Lerp(MovingNumberPos, info.position, .1f);

                        }
                    }
                    if (!JawsActive)
                    {
                        // DrawBuyNotification counts ShowBuyNotification down. While it is zero or
                        // more, confirm and back are blocked here, and A or B sets it to -1 to
                        // dismiss the notice at once.
                        if (ShowBuyNotification < 0)
                        {

                            if (CheckInput(Buttons.A) || CheckInput(Buttons.X) || CheckInput(Keys.Enter))
                            {
                                MenuSelect.Play(MenuVolume, 0, 0);
                                ActivateTransition(GameState.Game);
                                // AngerLevel takes the selected tier's numMonkeys before ResetGame
                                // runs.
                                AngerLevel = BettingInfo[SelectedBet].numMonkeys;
                                ResetGame();
                            }

                            if (CheckInput(Buttons.B) || CheckInput(Buttons.Start) || CheckInput(Keys.B) || CheckInput(Keys.Escape))
                            {
                                MenuSelect.Play(MenuVolume, 0, 0);
                                ActivateMonkeyJaws(BetMenuState.SelectBetMoney);
                            }



                        }
                        else
                        {
                            if (CheckInput(Buttons.A) || CheckInput(Buttons.B))
                            {
                                ShowBuyNotification = -1;
                            }
                        }

                    }

                    
                    // Up and Down are read even while JawsActive is true or the buy notice is
                    // showing.
                    if (CheckInput(Buttons.DPadUp) || CheckInput(Keys.Up) || CheckInput(Buttons.LeftThumbstickUp))
                    {
                        MenuClick.Play(MenuVolume, 0, 0);

                       
                        if (SelectedBet > 0)
                        {
                            SelectedBet--;
                        }
                        else
                        {
                           // In trial mode, moving up from tier 0 does not wrap; it shows the buy
                           // notice for 60 draw calls' worth of countdown.
                           if(Guide.IsTrialMode)
                           {
                               ShowBuyNotification = 60;
                           }
                            else
                           {
                               // Wrapping from tier 0 near Y 250 to tier 9 at -290 moves the strip
                               // to about -350. The lerp then closes 60 pixels in the same
                               // direction as any single step, instead of sliding 540 pixels back
                               // across all tiers.
                               MovingNumberPos.Y -= 600;
                            
                               SelectedBet = BettingInfo.Count - 1;
                           }
                        }
                    }

                    if (CheckInput(Buttons.DPadDown) || CheckInput(Keys.Down) || CheckInput(Buttons.LeftThumbstickDown))
                    {
                        MenuClick.Play(MenuVolume, 0, 0);
                        // In trial mode tier 4 is the lowest reachable, and pressing down there
                        // shows the buy notice instead.
                        if(Guide.IsTrialMode)
                        {
                            if(SelectedBet < 4)
                        {
                            SelectedBet++;
                        }
                        else
                        {
                            ShowBuyNotification = 60;
                        }

                        }
                        else
                        {
                            if (SelectedBet < BettingInfo.Count - 1)
                            {
                                SelectedBet++;
                            }
                            else
                            {
                                // The mirror case: from tier 9 near -290 the strip moves to about
                                // 310 and then lerps 60 pixels to tier 0 at 250.
                                MovingNumberPos.Y += 600;
                                
                                SelectedBet = 0;
                            }
                        }
                        
                    }
                    break;
            
            }
            // In trial mode, Back opens the buy screen from either step.
            if(Guide.IsTrialMode)
            {
            
                if(CheckInput(Buttons.Back))
                {
                    ActivateBuyScreen(firstPlayerIndex);
                    MenuSelect.Play(MenuVolume, 0, 0);
                }
            }

            foreach (BetInfo info in BettingInfo)
            {
                info.Update(PlayerBet);
            }
            // The selected tier is flagged after every entry has been updated with PlayerBet. The
            // tier step reads this flag for the lerp target, and DrawBetMenu reads it to choose
            // which entry to draw.
            BettingInfo[SelectedBet].selected = true;
        }
        /// <summary>
        /// Cuts a value down to a multiple of ten by integer division, so 57 gives 50. If PlayerBet
        /// exceeds PlayerTotalMoney, Num is first replaced by the smaller of MaxBet and funds. With
        /// a bet of 120, funds of 85 and a MaxBet of 100, the result is 80.
        /// </summary>
        private int RoundToLowerTen(int Num)
        {
            if(PlayerBet>PlayerTotalMoney)
            {
                Num =(int) Math.Min(MaxBet,PlayerTotalMoney);
            }
            return Num / 10 * 10;

        }
     /// <summary>
     /// Counts ShowBuyNotification down once per draw and shows the notice while it is above zero,
     /// so a value of 60 shows it on 59 draws before it reaches zero.
     /// </summary>
     private void DrawBuyNotification()
        {
            ShowBuyNotification--;
            if (ShowBuyNotification > 0)
            {
                spriteBatch.Draw(BuyNotification, Vector2.Zero, Color.White);
            }
        }
        /// <summary>
        /// Draws the current step's 2D screen, the monkey face, the buy notice and the buy screen
        /// in one batch, then the 3D store avatar after the batch ends.
        /// </summary>
        private void DrawBetMenu()
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);


            switch (CurrentBetMenuState)
            {

                case BetMenuState.SelectBetMoney:
                    spriteBatch.Draw(BetTableBackground, Vector2.Zero, Color.White);
                    spriteBatch.DrawString(spriteFont, PlayerBet.ToString(), playerBetPos, playerBetColor);
                    // The money shown is the funds left after the current bet.
                    spriteBatch.DrawString(spriteFont, (PlayerTotalMoney - PlayerBet).ToString(), playerMoneyPos, playerMoneyColor);

                    if (PlayerTotalMoney < 10)
                    {
                        spriteBatch.Draw(PoBetTableBackground, Vector2.Zero, Color.White);

                    }
                    DrawMonkeyJaws();

                    break;


                case BetMenuState.SelectNumMonkeys:
                    // The numbers strip is drawn first, so BetBoxBackground covers it wherever the
                    // two overlap.
                    spriteBatch.Draw(MovingNumbers, MovingNumberPos, Color.White);
                    spriteBatch.Draw(BetBoxBackground, Vector2.Zero, Color.White);

                    foreach (BetInfo info in BettingInfo)
                    {

                        if (info.selected)
                        {
                            info.Draw(PayoutMoneyPosition, ref spriteBatch, ref spriteFont);

                        }

                       
                    }
                    DrawMonkeyJaws();
                    break;
            }
            DrawMonkeyFace();
            DrawBuyNotification();
            DrawBuyScreen();
            spriteBatch.End();
            // The avatar is drawn only once the tier step has settled, with the jaws finished and
            // no buy notice showing. Any exception from DrawStoreAvatar is caught, so the rest of
            // the frame still draws.
            if (CurrentBetMenuState == BetMenuState.SelectNumMonkeys && !JawsActive && ShowBuyNotification < 0)
            {
                try
                {
                    DrawStoreAvatar(ActiveWeaponModel);
                }
                catch { }
            }
            



        }
        /// <summary>
        /// Prepares the swinging avatar shown on the tier step. It picks an initial weapon if none
        /// is set and updates the camera. It then copies SwingingAnimation's pose into
        /// avatarBoneTransforms before advancing the animation, so the copied pose is one update
        /// behind.
        /// </summary>
        private void UpdateSelectNumMonkeysAvatar(GameTime gameTime)
        {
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
                {
                    avatarBoneTransforms[i] = SwingingAnimation.BoneTransforms[i];
                }
                SwingingAnimation.Update(gameTime.ElapsedGameTime, true);
            }
            // The matrices apply left to right: scale first, then a turn about Y by StoreRotation,
            // then a quarter turn about X, then a move to AvatarNumMonkeyPos.
            MenuavatarRenderer.World = Matrix.CreateScale(AvatarNumMonkeysScale) * Matrix.CreateRotationY(StoreRotation) * Matrix.CreateRotationX(MathHelper.PiOver2) * Matrix.CreateTranslation(AvatarNumMonkeyPos);

           
        }

        /// <summary>
        /// Loads the top and bottom jaw textures and the face texture from Content by asset name.
        /// </summary>
        private void LoadMonkeyJaws()
        {
            TopMonkeyJawTexture = Content.Load<Texture2D>("TeethTop");
            MonkeyFace = Content.Load<Texture2D>("Face");
            BottomMonkeyJawTexture = Content.Load<Texture2D>("TeethBottom");
        }

        
        
        
        
       
    }
}
