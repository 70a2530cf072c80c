/*
 * Runs the store, weapon selection, jaw transition and intro loading parts of the game. In the
 * store, a purchase takes its cost from PlayerTotalMoney and appends the item's key character to
 * PlayerStuffString. DetermineWeaponsEnabled then rebuilds WeaponsEnabled from that string,
 * ChangeWeapon moves WeaponIndex onto the chosen weapon, and DetermineWeaponStats copies that
 * weapon's numbers into Play. The jaw transition runs on three shared flags: ActivateMonkeyJaws
 * starts it, and UpdateMonkeyJaws closes the jaws to Y = 0, switches CurrentBetMenuState to
 * NextState, and then opens them back to their start positions.
 */
#region Using Statements



using CustomAvatarAnimation;
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using System.Collections.Generic;


#endregion

namespace CustomAvatarAnimationSample
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class CustomAvatarAnimationSampleGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Puts both jaws back at their start positions in the closing phase; it does not set
        /// JawsActive, so nothing moves until a caller activates it.
        /// </summary>
        private void ResetMonkeyJaws()
        {
            JawsClosing = true;
            TopJawPosition = TopJawStartPos;
            BottomJawPosition = BottomJawStartPos;

        }

        /// <summary>
        /// Starts with the jaws already shut at Y = 0 and in the opening phase, so the next update
        /// only opens them and never switches the menu state.
        /// </summary>
        private void ResetMonkeyJawsClosed()
        {
            JawsActive = true;
            JawsClosing = false;
            TopJawPosition = Vector2.Zero;
            BottomJawPosition = Vector2.Zero;
        }

        /// <summary>
        /// Resets first so closing always starts from the start positions; NextState is held until
        /// the jaws meet, and only then is it applied.
        /// </summary>
        private void ActivateMonkeyJaws(BetMenuState nextState)
        {
            ResetMonkeyJaws();
            NextState = nextState;
            JawsActive = true;
        }

        /// <summary>
        /// Called every frame; each call moves each jaw by one fixed speed step, so the length of
        /// the animation depends on the frame count, not on elapsed time.
        /// </summary>
        private void UpdateMonkeyJaws()
        {
            if (JawsActive)
            {
                if (JawsClosing)
                {
                    // The top jaw climbs toward zero from below and the bottom jaw drops toward
                    // zero from above; steps are not clamped, so a jaw can pass zero (top at -10,
                    // speed 4: -6, -2, 2, then stops).
                    if (TopJawPosition.Y < 0)
                    {
                        TopJawPosition.Y += TopJawSpeed;
                    }
                    if (BottomJawPosition.Y > 0)
                    {
                        BottomJawPosition.Y -= BottomJawSpeed;
                    }
                    // The jaws count as closed only when both have reached or passed zero; the
                    // menu state changes at that moment, hidden behind the shut jaws.
                    if (BottomJawPosition.Y <= 0 && TopJawPosition.Y >= 0)
                    {
                        JawsClosing = false;
                        CurrentBetMenuState = NextState;
                    }
                }
                else
                {
                    if (TopJawPosition.Y > TopJawStartPos.Y)
                    {
                        TopJawPosition.Y -= TopJawSpeed;
                    }
                    if (BottomJawPosition.Y < BottomJawStartPos.Y)
                    {
                        BottomJawPosition.Y += BottomJawSpeed;
                    }
                    // Only the bottom jaw reaching its start position ends the animation, whatever
                    // the top jaw's position is at that moment.
                    if (BottomJawPosition.Y >= BottomJawStartPos.Y)
                    {
                        JawsActive = false;
                    }
                }
            }
        }

        private void DrawMonkeyFace()
        {
            spriteBatch.Draw(MonkeyFace, Vector2.Zero, Color.White);
        }

        private void DrawMonkeyJaws()
        {
            spriteBatch.Draw(TopMonkeyJawTexture, TopJawPosition, Color.White);
            spriteBatch.Draw(BottomMonkeyJawTexture, BottomJawPosition, Color.White);
        }



        /// <summary>
        /// Loads the store's textures and sounds, then builds the option list last.
        /// </summary>
        private void LoadStore()
        {
            ATexture = Content.Load<Texture2D>("ATexture");
            StoreItemSpriteSheet = Content.Load<Texture2D>("StoreItemSpriteSheet");
            StoreIndividualItemSpriteSheet = Content.Load<Texture2D>("ItemsForStore");
            StoreBackround = Content.Load<Texture2D>("StoreScreen");
            PurchaseSound = Content.Load<SoundEffect>("Purchased");
            CantPurchaseSound = Content.Load<SoundEffect>("CantPurchase");
            ResetStoreOptions();
        }

        /// <summary>
        /// Rebuilds the five options from scratch, each placed 60 px below the previous one: Mallet
        /// at (225,220), Mace (225,280), Axe (225,340), Cricket Bat (225,400), LightSword
        /// (225,460).
        /// </summary>
        private void ResetStoreOptions()
        {
            StoreOptions.Clear();
            float increment = 0;
            float textScale = 1.0f;
            Vector2 TextOffSet = new Vector2(0, 60);
            Vector2 StartPos = new Vector2(225, 220);
           
            // The char argument is the item key that gets stored in PlayerStuffString when the
            // item is bought; the Mallet costs 0 and has the key 'R'.
            StoreOptions.Add(new StoreMenuOption("Mallet",StartPos + increment * TextOffSet * textScale,0,'R',Weapons.Mallet,RedSuitRectangle,MalletModel));
            increment++;
            StoreOptions.Add(new StoreMenuOption("Mace", StartPos + increment * TextOffSet * textScale, 750, 'M', Weapons.Mace, MaceRectange,MaceModel));
            increment++;
            StoreOptions.Add(new StoreMenuOption("Axe", StartPos + increment * TextOffSet * textScale, 5000, 'A', Weapons.Axe, AxeRectangle,AxeModel));
            increment++;
            StoreOptions.Add(new StoreMenuOption("Cricket Bat", StartPos + increment * TextOffSet * textScale, 50000, 'C', Weapons.Cricket, GreySuitRectangle,CricketModel));
            increment++;
            StoreOptions.Add(new StoreMenuOption("LightSword", StartPos + increment * TextOffSet * textScale, 500000, 'L', Weapons.Lightsaber, LightSaberRectangle,LightSword));
            increment++;
             
            // The first option is always owned, so the Mallet never has to be bought.
            StoreOptions[0].Purchased = true;
            DetermineWeaponsEnabled();
        }

        /// <summary>
        /// Sets Purchased on every option whose key appears in StuffString; flags that are already
        /// set are left as they are, and characters that match no key are ignored.
        /// </summary>
        private void SetUpStore(string StuffString)
        {
            // This rebuilds WeaponsEnabled from PlayerStuffString, not from the StuffString
            // argument.
            DetermineWeaponsEnabled();
            for (int i = 0; i < StuffString.Length; i++)
            {
                for (int z = 0; z < StoreOptions.Count; z++)
                {
                    if (StuffString[i] == StoreOptions[z].itemKey)
                    {
                        StoreOptions[z].Purchased = true;
                        // Keys are unique per option, so the search stops at the first match.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles one frame of store input: confirm buys or equips the selected item, B returns to
        /// the menu, and up/down move the selection with wrap-around.
        /// </summary>
        private void UpdateStore(GameTime gameTime)
        {
            UpdateCheating();
            if (CheckInput(Buttons.A) || CheckInput(Buttons.Start) || CheckInput(Keys.Enter))//if A is pressed
            {

                if (StoreOptions.Count > 0)  //if one is selected
                {
                    // In trial mode, options at index 3 and above (Cricket Bat and LightSword)
                    // open the buy screen instead of being bought.
                    if (Guide.IsTrialMode && StoreSelectedIndex >= 3)
                    {
                        ActivateBuyScreen(firstPlayerIndex);
                        CantPurchaseSound.Play();
                    }
                    else if (StoreOptions[StoreSelectedIndex].Purchased)    //if this has already been purchased
                    {  //equip
                        ChangeWeapon(StoreOptions[StoreSelectedIndex].Weapon);
                    }
                    else if (PlayerTotalMoney >= StoreOptions[StoreSelectedIndex].Cost) //else if enough money is there
                    {//remove money  //activate  //save new
                        PurchaseSound.Play();
                        PlayerTotalMoney -= StoreOptions[StoreSelectedIndex].Cost;
                        // The key is appended before DetermineWeaponsEnabled, so the rebuilt list
                        // already holds the new weapon when ChangeWeapon searches for it just
                        // below.
                        PlayerStuffString += StoreOptions[StoreSelectedIndex].itemKey;
                        DetermineWeaponsEnabled();
                        StoreOptions[StoreSelectedIndex].Purchased = true;

                        ChangeWeapon(StoreOptions[StoreSelectedIndex].Weapon);
                        // The updated money and item string are passed to AddHighScore right after
                        // the purchase.
                        AddHighScore(PlayerTotalMoney, firstPlayerIndex, PlayerStuffString);
                    }
                    else  //doesn't select
                    {
                        CantPurchaseSound.Play();
                    }
                }
                
            }
            UpdateStoreAvatar(gameTime);
            if (CheckInput(Buttons.B) || CheckInput(Buttons.Back) || CheckInput(Keys.B))//back to menu
            {
                CurrentGameState = GameState.Menu;
                MenuSelect.Play(MenuVolume, 0, 0);
            }
            // Moving down past the last option wraps to the first.
            if (CheckInput(Buttons.LeftThumbstickDown) || CheckInput(Keys.Down) || CheckInput(Buttons.DPadDown))
            {
                MenuClick.Play(MenuVolume, 0, 0);
                if (StoreSelectedIndex < StoreOptions.Count - 1)
                {
                    StoreSelectedIndex++;
                }
                else
                {
                    StoreSelectedIndex = 0;
                }
            }
            if (CheckInput(Buttons.LeftThumbstickUp) || CheckInput(Keys.Up) || CheckInput(Buttons.DPadUp))
            {
                MenuClick.Play(MenuVolume, 0, 0);
                if (StoreSelectedIndex > 0)
                {
                    StoreSelectedIndex--;
                }
                else
                {
                    // Moving up from the first option wraps to the last; the count check keeps an
                    // empty list from giving index -1.
                    if (StoreOptions.Count > 0)
                    {
                        StoreSelectedIndex = StoreOptions.Count - 1;
                    }
                }
            }
        }

        private void DrawStore()
        {
            // The sprite batch leaves the depth buffer off; the 3D model drawing below turns it back
            // on.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            spriteBatch.Draw(StoreBackround, Vector2.Zero, Color.White);
            // The selected option is drawn at full scale in MainMenuSelectedColor with ATexture 75
            // px to its right; the other options are drawn at 0.8 scale, green if owned and light
            // blue if not.
            float scale;
            Color ColorPick;
            int z = 0;
            for (; z < StoreOptions.Count; z++)
            {
                if (z == StoreSelectedIndex)
                {
                    ColorPick = MainMenuSelectedColor;
                    scale = 1f;
                    spriteBatch.Draw(ATexture, StoreOptions[z].Position + new Vector2(75,0), Color.White);
                }
                else
                {
                    if (StoreOptions[z].Purchased)
                    {
                        ColorPick = Color.Green;
                    }
                    else
                    {
                        ColorPick = Color.LightBlue;
                    }
                    scale = 0.8f;
                }


                // The second line of the label reads "Equipped" for the weapon currently in use,
                // "Equip" for other owned items, and the price for items not yet bought.
                if (StoreOptions[z].Purchased)
                {
                    if (StoreOptions[z].Weapon == WeaponsEnabled[WeaponIndex])
                    {

                        // Each label is drawn twice: first in black one pixel down and right as a
                        // shadow, then in its own colour on top.
                        spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n       Equipped", StoreOptions[z].Position + new Vector2(1), Color.Black, 0f, new Vector2(0), scale, SpriteEffects.None, 0);
                        spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n       Equipped", StoreOptions[z].Position, ColorPick, 0f, new Vector2(0), scale, SpriteEffects.None, 0);

                    }
                    else
                    {

                        spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n       Equip", StoreOptions[z].Position + new Vector2(1), Color.Black, 0f, new Vector2(0), scale, SpriteEffects.None, 0);
                        spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n       Equip", StoreOptions[z].Position, ColorPick, 0f, new Vector2(0), scale, SpriteEffects.None, 0);


                    }
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n        $" + StoreOptions[z].Cost.ToString(), StoreOptions[z].Position + new Vector2(1), Color.Black, 0f, new Vector2(0), scale, SpriteEffects.None, 0);
                    spriteBatch.DrawString(spriteFont, StoreOptions[z].Text + "\n        $" + StoreOptions[z].Cost.ToString(), StoreOptions[z].Position, ColorPick, 0f, new Vector2(0), scale, SpriteEffects.None, 0);
                }
            }
            // The player's money is drawn at a fixed screen spot inside the same sprite batch,
            // before the buy screen, so the buy screen is layered over everything.
            spriteBatch.DrawString(spriteFont, "$" + PlayerTotalMoney.ToString(), new Vector2(560, 595), Color.Red, 0f, new Vector2(0), 1.2f, SpriteEffects.None, 0);
            DrawBuyScreen();
            spriteBatch.End();


            //draw spinning weapon
            if (StoreOptions.Count > StoreSelectedIndex)
            {
                // The spinning model is the equipped weapon, not the selected option; the avatar
                // is drawn with the selected option's model.
                if (ActiveWeaponModel != null)
                {
                    DrawSpinningItem(ActiveWeaponModel);
                }

                DrawStoreAvatar(StoreOptions[StoreSelectedIndex].model);//draw avatar
            }
        }

        /// <summary>
        /// Steps WeaponIndex forward, wrapping, until it points at the requested weapon, giving up
        /// after 10 steps. With [Mallet, Mace, Axe], index 0 and target Axe, it takes two steps and
        /// stops at index 2. WeaponIndex must already be a valid index into WeaponsEnabled.
        /// </summary>
        private void ChangeWeapon(Weapons Weapon)
        {
            Trials = 0;
            Weapons tempWeapon = Weapon;
            WeaponChanged = true;
            // If the weapon is not in the list, the index moves 10 places and stats are applied
            // for whatever it lands on; with 2 entries it ends where it started.
            while (Trials < 10 && WeaponsEnabled[WeaponIndex] != tempWeapon)
            {
                Trials++;
                if (WeaponIndex < WeaponsEnabled.Count - 1)
                {
                    WeaponIndex++;
                }
                else
                {
                    WeaponIndex = 0;
                }
            }
            DetermineWeaponStats();
        }

        /// <summary>
        /// Cycles to the next enabled weapon, wrapping from the last to the first, and applies its
        /// stats.
        /// </summary>
        private void ChangeWeapon()
        {
            WeaponChanged = true;
            if (WeaponIndex < WeaponsEnabled.Count - 1)
            {
                WeaponIndex++;
            }
            else
            {
                WeaponIndex = 0;
            }
            DetermineWeaponStats();
        }

        /// <summary>
        /// Copies the stats of the weapon at WeaponIndex into Play. Dearer weapons get a larger
        /// SwingAngle, SwingRange and MaxHealth and a smaller WeaponSwingCountValue (Mallet 30 down
        /// to Lightsaber 5); WeaponSpeed is 5 for all.
        /// </summary>
        private void DetermineWeaponStats()
        {
            switch (WeaponsEnabled[WeaponIndex])
            {
                case Weapons.Mallet:
                    Play.WeaponSpeed = 5f;
                    ActiveWeaponModel = MalletModel;
                    Play.SwingAngle = 0.6f;
                    // Swing range is always scaled by RangeModifier, so changing that modifier
                    // scales every weapon alike.
                    Play.SwingRange = 90 * RangeModifier;
                    PlayerWeaponImage = Mallet;
                    Play.MaxHealth = 75;
                    Play.WeaponSwingCountValue = 30;
                    ActiveHit = Hit;
                    ActiveMiss = Miss;
                    break;
                case Weapons.Mace:
                    Play.WeaponSpeed = 5f;
                    ActiveWeaponModel = MaceModel;
                    PlayerWeaponImage = Mace;
                    Play.SwingAngle = 0.7f;
                    Play.SwingRange =120*RangeModifier;
                    Play.MaxHealth = 100;
                    Play.WeaponSwingCountValue = 25;
                    ActiveHit = Hit;
                    ActiveMiss = Miss;
                    break;
                case Weapons.Axe:
                    Play.WeaponSpeed = 5f;
                    ActiveWeaponModel = AxeModel;
                    PlayerWeaponImage = Axe;
                    Play.SwingAngle = 0.75f;
                    Play.SwingRange = 130*RangeModifier;
                    Play.WeaponSwingCountValue = 15;
                    Play.MaxHealth = 125;
                    ActiveHit = Hit;
                    ActiveMiss = Miss;
                    break;
                case Weapons.Cricket:
                    Play.WeaponSpeed = 5f;
                    ActiveWeaponModel = CricketModel;
                    Play.SwingAngle = 0.8f;
                    Play.SwingRange = 140*RangeModifier;
                    // The Cricket Bat reuses the Mallet image.
                    PlayerWeaponImage = Mallet;
                    Play.MaxHealth = 150;
                    Play.WeaponSwingCountValue = 10;
                    ActiveHit = Hit;
                    ActiveMiss = Miss;
                    break;
                case Weapons.Lightsaber:
                    Play.WeaponSpeed = 5f;
                    PlayerWeaponImage = LightSaber;
                    ActiveWeaponModel = LightSword;
                    // Only the Lightsaber swaps in its own hit and miss sounds; the other weapons
                    // use the shared ones.
                    ActiveHit = SaberHit;
                    ActiveMiss = SaberMiss;
                    Play.SwingAngle = 1f;
                    Play.SwingRange = 200*RangeModifier;
                    Play.MaxHealth = 160;
                    Play.WeaponSwingCountValue = 5;
                    break;

            }
        }

        /// <summary>
        /// The list order is fixed (Mallet, Mace, Axe, Cricket, Lightsaber), not the order of
        /// purchase, and each weapon is added at most once however often its letter appears. For
        /// example, "RCM" gives [Mallet, Mace, Cricket].
        /// </summary>
        private void DetermineWeaponsEnabled()
        {
            // WeaponIndex is not reset here, so it keeps pointing at the same position in the
            // rebuilt list.
            WeaponsEnabled.Clear();
            WeaponsEnabled.Add(Weapons.Mallet);

            if (PlayerStuffString.Contains("M"))
            {
                WeaponsEnabled.Add(Weapons.Mace);
            }
            if (PlayerStuffString.Contains("A"))
            {
                WeaponsEnabled.Add(Weapons.Axe);
            }
            if (PlayerStuffString.Contains("C"))
            {
                WeaponsEnabled.Add(Weapons.Cricket);
            }
            if (PlayerStuffString.Contains("L"))
            {
                WeaponsEnabled.Add(Weapons.Lightsaber);
            }
        }

        /// <summary>
        /// Same rebuild as DetermineWeaponsEnabled, but each owned weapon is equipped as soon as it
        /// is added. Because the checks run in price order, the dearest owned weapon ends up
        /// equipped; "RMA" leaves the Axe in use.
        /// </summary>
        private void DetermineWeaponsEnabledFromLoad()
        {
            WeaponsEnabled.Clear();
            WeaponsEnabled.Add(Weapons.Mallet);
            if (PlayerStuffString.Contains("M"))
            {
                WeaponsEnabled.Add(Weapons.Mace);
                ChangeWeapon(Weapons.Mace);
            }
            if (PlayerStuffString.Contains("A"))
            {
                WeaponsEnabled.Add(Weapons.Axe);
                ChangeWeapon(Weapons.Axe);
            }
            if (PlayerStuffString.Contains("C"))
            {
                WeaponsEnabled.Add(Weapons.Cricket);
                ChangeWeapon(Weapons.Cricket);
            }
            if (PlayerStuffString.Contains("L"))
            {
                WeaponsEnabled.Add(Weapons.Lightsaber);
                ChangeWeapon(Weapons.Lightsaber);
            }
        }

        private void DrawSpinningItem(Model model)
        {
            // SpriteBatch leaves the depth buffer off, where XNA 3.1 restored it; models need it.
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Scales, rotates about Y and then Z, and finally moves the model to
            // StoreSpinningItemLocation; AxeScale is used for every model.
            Matrix newModelMatrix = Matrix.CreateScale(AxeScale) * Matrix.CreateRotationY(YitemSpin) * Matrix.CreateRotationZ(ZitemSpin) * Matrix.CreateTranslation(StoreSpinningItemLocation);
            foreach (ModelMesh mesh in model.Meshes)
            {
                // The foreach casts each effect to BasicEffect, so a mesh with any other effect
                // type throws InvalidCastException.
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.EnableDefaultLighting();
                    effect.World = newModelMatrix;
                    effect.View = view;
                    effect.Projection = projection;
                }
                mesh.Draw();
            }
        }



        /// <summary>
        /// Draws owned items as 125x125 tiles starting at (800,225), filling a column downward and
        /// starting a new column to the right after three tiles; the Mallet tile is always drawn
        /// last.
        /// </summary>
        private void DrawStoreInventory(string stuffString)
        {
            Point Position = new Point(800, 225);
            Point size = new Point(125, 125);
            int SpriteSheetPositionX = 0;
            int SpriteSheetPositionY = 0;
            if (stuffString.Contains("R"))
            {
                // The first two tiles are always in column 0, so they ignore SpriteSheetPositionY.
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), RedSuitRectangle, Color.White);
                SpriteSheetPositionX++;
            }
            if (stuffString.Contains("C"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), GreySuitRectangle, Color.White);
                SpriteSheetPositionX++;
            }

            // For "RCLA": R at (800,225), C at (800,350), L at (800,475), then a new column; A at
            // (925,225) and the Mallet at (925,350).
            if (SpriteSheetPositionX > 2)
            {
                SpriteSheetPositionX = 0;
                SpriteSheetPositionY++;
            }

            if (stuffString.Contains("L"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X + SpriteSheetPositionY * size.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), LightSaberRectangle, Color.White);
                SpriteSheetPositionX++;
            }
            if (SpriteSheetPositionX > 2)
            {
                SpriteSheetPositionX = 0;
                SpriteSheetPositionY++;
            }
            if (stuffString.Contains("A"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X + SpriteSheetPositionY * size.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), AxeRectangle, Color.White);
                SpriteSheetPositionX++;
            }
            if (SpriteSheetPositionX > 2)
            {
                SpriteSheetPositionX = 0;
                SpriteSheetPositionY++;
            }
            if (stuffString.Contains("M"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X + SpriteSheetPositionY * size.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), MaceRectange, Color.White);
                SpriteSheetPositionX++;
            }
            if (SpriteSheetPositionX > 2)
            {
                SpriteSheetPositionX = 0;
                SpriteSheetPositionY++;
            }
            spriteBatch.Draw(StoreIndividualItemSpriteSheet, new Rectangle(Position.X + SpriteSheetPositionY * size.X, Position.Y + SpriteSheetPositionX * size.Y, size.X, size.Y), MalletRectangle, Color.White);
        }

        /// <summary>
        /// Draws one tile for the best item in the string, checked from dearest down: L, then C, A,
        /// M, and the Mallet if none match.
        /// </summary>
        private void DrawPlayerStuff(Rectangle Position, string stuffString)
        {
            if (stuffString.Contains("L"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, Position, LightSaberRectangle, Color.White);
            }
            else if (stuffString.Contains("C"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, Position, CricketRectangle, Color.White);
            }
            else if (stuffString.Contains("A"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, Position, AxeRectangle, Color.White);
            }
            else if (stuffString.Contains("M"))
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, Position, MaceRectange, Color.White);
            }
            else
            {
                spriteBatch.Draw(StoreIndividualItemSpriteSheet, Position, MalletRectangle, Color.White);
            }
        }

        private void DrawStuffPicture(string StuffString)
        {
        }


        /// <summary>
        /// Four button animations share the single sprite sheet, which is passed by reference to
        /// each.
        /// </summary>
        private void LoadButtonAnimations()
        {
            ButtonSpriteSheet = Content.Load<Texture2D>("ButtonAnimationSprite");
            ButtonAnimations.Add(new MonkeyPoop.ButtonAnimation(Buttons.A, ref ButtonSpriteSheet));
            ButtonAnimations.Add(new MonkeyPoop.ButtonAnimation(Buttons.RightTrigger, ref ButtonSpriteSheet));
            ButtonAnimations.Add(new MonkeyPoop.ButtonAnimation(Buttons.LeftThumbstickLeft, ref ButtonSpriteSheet));
            ButtonAnimations.Add(new MonkeyPoop.ButtonAnimation(Buttons.RightThumbstickLeft, ref ButtonSpriteSheet));

        }

        /// <summary>
        /// Activates every animation of the given button type at that position, not just the first
        /// one found.
        /// </summary>
        private void ActivateButtonAnimation(Buttons Button, Vector2 Position)
        {
            for (int i = 0; i < ButtonAnimations.Count; i++)
            {
                if (ButtonAnimations[i].ButtonType == Button)
                {
                    ButtonAnimations[i].Activate(Position);
                }
            }
        }

        /// <summary>
        /// Each animation is updated with the shared GS value as well as the frame time.
        /// </summary>
        private void UpdateButtonAnimations(GameTime gameTime)
        {
            for (int i = 0; i < ButtonAnimations.Count; i++)
            {
                ButtonAnimations[i].Update(gameTime, GS);
            }
        }

        private void DrawButtonAnimations()
        {
            for (int i = 0; i < ButtonAnimations.Count; i++)
            {
                ButtonAnimations[i].Draw(ref spriteBatch);
            }
        }

        private void LoadAngerMeter()
        {
        }

        /// <summary>
        /// Loads the intro screen textures and then the intro monkey.
        /// </summary>
        private void LoadIntro()
        {
            IntroScreen = Content.Load<Texture2D>("IntroScreenBackground");
            PressStart = Content.Load<Texture2D>("IntroScreenStart");
            Loading = Content.Load<Texture2D>("IntroScreenLoading");
            PoopImage = Content.Load<Texture2D>("PoopImage");
            LoadIntroMonkey();
        }

        private void LoadIntroMonkey()
        {
            MonkeyAnimationTexture = Content.Load<Texture2D>("MonkeyAnimation");
            // The monkey takes the animation texture by reference; the two integer arguments are
            // passed as given.
            introMonkey = new Monkey(ref MonkeyAnimationTexture, 3, 6);
            // Both poop lists are replaced with new empty lists, so anything held in them before
            // is dropped.
            Poops = new List<ThrownPoop>();
            DeflectedPoops = new List<ThrownPoop>();
        }



        /// <summary>
        /// Draws the monkey's current animation frame with its own colour, rotation, origin and
        /// scale. It does not call Begin, so the caller must have a sprite batch open.
        /// </summary>
        private void DrawIntroMonkeys()
        {
            spriteBatch.Draw(MonkeyAnimationTexture, introMonkey.Position, introMonkey.Animation.Source, introMonkey.MonkeyColor, introMonkey.Rotation, introMonkey.Origin, introMonkey.Scale, SpriteEffects.None, 0);
        }
    }
}
