/*
 * Each test drives the game through its own GameRun, on the thread that GameRun.OnGameThread
 * supplies. A test sends key presses or pad states, runs frames or calls the game's members by
 * name, and reads or sets its fields by name. Two tests open a second GameRun on the first one's
 * StorageRoot, so a value saved in one game comes back in a new game. Gamer.SignIn and the setter
 * of Guide.IsTrialMode are internal members of GamerServices that this test assembly may use, and
 * both change static state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using MonkeyPoop;
using Xunit;

namespace HighStakesMonkeyFight.Tests
{
    /// <summary>
    /// One test a job of the game, each through the running game.
    /// </summary>
    public class GameJobTests
    {
        [Fact]
        public void StartLoadsTheRestOnTheIntroThreadAndEnterOpensTheMenuOnlyOnceLoaded()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    Assert.Equal("Intro", run.State);
                    // Loading is still running in the intro, so Enter must not start a transition
                    // yet.
                    Assert.False(run.Get<bool>("EverythingLoaded"));
                    run.Press(Keys.Enter);
                    Assert.False(run.Get<bool>("TransitionActive"));

                    // SwingingAnimation is set once the menu is reached, which is taken here as
                    // the sign that loading is done.
                    run.ToMenu();
                    Assert.NotNull(run.Get<object>("SwingingAnimation"));
                }
            });
        }

        [Fact]
        public void MenuMovesAndWrapsAndEachEntryOpensItsScreen()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    run.ToMenu();
                    run.Press(Keys.Up);
                    // Up from the first entry wraps to index 5 and Down wraps back to 0, so the
                    // menu holds six entries. Tests in this class reach them by index: 0 fight, 1
                    // store, 2 screen tester, 3 reset, 4 credits, 5 quit.
                    Assert.Equal(5, run.Get<int>("MainMenuSelectedIndex"));
                    run.Press(Keys.Down);
                    Assert.Equal(0, run.Get<int>("MainMenuSelectedIndex"));

                    run.Press(Keys.Enter);
                    Assert.Equal("AngerMeter", run.State);
                    // Escape is pressed only after JawsActive clears.
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    run.Press(Keys.Escape);
                    Assert.Equal("Menu", run.State);

                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    Assert.Equal("Store", run.State);
                    run.Press(Keys.B);
                    Assert.Equal("Menu", run.State);

                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    // The screen tester opens through a transition, so the state is checked only
                    // once the transition ends.
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    Assert.Equal("ScreenTester", run.State);
                }
            });
        }

        [Fact]
        public void BetMenuSetsTheBetWithinTheMoneyThenTheMonkeysAndStartsTheFight()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    run.ToMenu();
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    // With the starting 500 in money, the bet begins at 10 and Right adds 10. Y
                    // sets it to all the money, 500, and Right cannot raise it past that. Left
                    // then takes off 10, giving 490.
                    Assert.Equal(10, run.Get<int>("PlayerBet"));
                    run.Press(Keys.Right);
                    Assert.Equal(20, run.Get<int>("PlayerBet"));
                    run.Press(Keys.Y);
                    Assert.Equal(500, run.Get<int>("PlayerBet"));
                    run.Press(Keys.Right);
                    Assert.Equal(500, run.Get<int>("PlayerBet"));
                    run.Press(Keys.Left);
                    Assert.Equal(490, run.Get<int>("PlayerBet"));
                    run.Set("PlayerTotalMoney", 6000L);
                    run.Press(Keys.Y);
                    run.Press(Keys.Right);
                    // With 6000 in money, Y followed by Right stops at 5000, so the bet also has a
                    // ceiling below the money.
                    Assert.Equal(5000, run.Get<int>("PlayerBet"));
                    // Money drops to 500 while the bet is still 5000; the test goes on without
                    // checking the bet.
                    run.Set("PlayerTotalMoney", 500L);
                    run.Press(Keys.Left);

                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    Assert.Equal("SelectNumMonkeys", run.Get<object>("CurrentBetMenuState").ToString());
                    run.Press(Keys.Down);
                    Assert.Equal(1, run.Get<int>("SelectedBet"));
                    // BettingInfo is read as a list, and Get reads the payout field of its second
                    // entry, the one SelectedBet now points at.
                    Assert.Equal(98.0, ((IList)run.Get<object>("BettingInfo"))[1].Get<double>("payout"));

                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    Assert.Equal("Game", run.State);
                    // The fight starts with anger level 20 and 20 monkeys.
                    Assert.Equal(20, run.Get<int>("AngerLevel"));
                    Assert.Equal(20, ((IList)run.Get<object>("Monkeys")).Count);
                }
            });
        }

        [Fact]
        public void FightMonkeysThrowASwingBurstsOneAndTheBetIsPaidOnAWinAndTakenOnALoss()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    run.ToMenu();
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    // Y makes this fight's bet all 500 of the starting money, the sum that each
                    // loss below takes.
                    run.Press(Keys.Y);
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    // The fight is unpaused by hand so that its update runs when called directly.
                    run.Set("Paused", false);

                    IList monkeys = (IList)run.Get<object>("Monkeys");
                    // Only two monkeys are kept: the first one throws and the second is hit by the
                    // swing.
                    while (monkeys.Count > 2)
                        monkeys.RemoveAt(2);
                    object player = run.Get<object>("Play");
                    Vector2 at = player.Get<Vector2>("Position");
                    object thrower = monkeys[0];
                    // The thrower is placed 400 times its own Scale to the player's right, beyond
                    // the swing. FireCount 0 lets it throw on the next update.
                    thrower.Set("Position", at + new Vector2(400 * thrower.Get<float>("Scale"), 0));
                    thrower.Set("FireCount", 0);
                    // This monkey sits 40 pixels to the right, inside the swing.
                    monkeys[1].Set("Position", at + new Vector2(40, 0));

                    GamePadState swing = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, Buttons.A);
                    run.Pad(swing);
                    // The A state is sent before each of two updates. Afterwards one poop is in
                    // the air, only the near monkey has burst, and the player shows the lower half
                    // of its sprite sheet.
                    run.Call("UpdateGame", new GameTime());
                    run.Pad(swing);
                    run.Call("UpdateGame", new GameTime());
                    Assert.Single((IList)run.Get<object>("Poops"));
                    Assert.Single(monkeys);
                    Assert.Same(thrower, monkeys[0]);
                    Texture2D sheet = run.Get<Texture2D>("PlayerImage");
                    Assert.Equal(new Rectangle(0, sheet.Height / 2, sheet.Width, sheet.Height / 2), player.Get<Rectangle>("SourceRect"));

                    ((IList)run.Get<object>("Poops"))[0].Set("Position", at);
                    // The poop is placed on the player, and A is held with the stick at (0.5,
                    // 0.5). The deflected poop then heads along normalize(1, -1), so the stick's Y
                    // is flipped on screen.
                    run.Pad(new GamePadState(new Vector2(0.5f, 0.5f), Vector2.Zero, 0, 0, Buttons.A));
                    run.Call("UpdatePoops");
                    IList deflected = (IList)run.Get<object>("DeflectedPoops");
                    Assert.Equal(Vector2.Normalize(new Vector2(1, -1)), deflected[deflected.Count - 1].Get<Vector2>("Direction"));
                    IList explosions = (IList)run.Get<object>("PartExplosions");
                    Assert.Contains(explosions.Cast<object>(), e => !e.Get<bool>("Done"));

                    // Avatar animations advance on another thread, so the check polls
                    // AnimationsUpdated for up to 5000 ms.
                    SpinWait.SpinUntil(() => run.Get<bool>("AnimationsUpdated"), 5000);
                    Assert.True(((AvatarAnimation)((IList)run.Get<object>("StandAnimations"))[0]).CurrentPosition > TimeSpan.Zero);

                    // KS is set to a keyboard state with P down, which pauses the game in the
                    // Pause state. It is then cleared so that the loop below does not pause the
                    // game again.
                    run.Set("KS", new KeyboardState(Keys.P));
                    run.Call("UpdateGame", new GameTime());
                    Assert.True(run.Get<bool>("Paused"));
                    Assert.Equal("Pause", run.Get<object>("currentPauseState").ToString());
                    run.Set("KS", new KeyboardState());
                    run.Set("Paused", false);

                    // With no monkeys left, up to 2000 updates run until the game pauses itself.
                    // It does so in Win, and the money rises by 50.
                    monkeys.Clear();
                    long money = run.Get<long>("PlayerTotalMoney");
                    for (int i = 0; i < 2000 && !run.Get<bool>("Paused"); i++)
                        run.Call("UpdateGame", new GameTime());
                    Assert.Equal("Win", run.Get<object>("currentPauseState").ToString());
                    Assert.Equal(money + 50, run.Get<long>("PlayerTotalMoney"));

                    // After one drawn frame the background is a render target and every explosion
                    // has been drawn.
                    run.Frame();
                    Assert.IsAssignableFrom<RenderTarget2D>(run.Get<Texture2D>("BackgroundImage"));
                    Assert.All(explosions.Cast<object>(), e => Assert.True(e.Get<bool>("Drawn")));
                    RenderTarget2D poopTarget = run.Get<RenderTarget2D>("ScreenRender");
                    // AddPoopToScreen disposes the render target that ScreenRender held before,
                    // but not the background.
                    run.Call("AddPoopToScreen");
                    Assert.True(poopTarget.IsDisposed);
                    Assert.False(run.Get<Texture2D>("BackgroundImage").IsDisposed);

                    // Health set above MaxHealth leaves the poop overlay fully clear, at alpha 0.
                    player.Set("Health", player.Get<float>("MaxHealth") + 10);
                    run.Call("UpdatePlayer", new GameTime());
                    Assert.Equal(0, run.Get<byte>("PlayerPoopOverlayAlpha"));

                    run.Set("Paused", false);
                    run.Call("AddMonkeys", 3);
                    player.Set("Health", 0f);
                    run.Call("UpdateGame", new GameTime());
                    // With three monkeys added and health at 0, the fight ends in Lose and the 500
                    // bet is taken.
                    Assert.Equal("Lose", run.Get<object>("currentPauseState").ToString());
                    Assert.Equal(money + 50 - 500, run.Get<long>("PlayerTotalMoney"));

                    run.Set("Paused", false);
                    monkeys.Clear();
                    run.Call("UpdateGame", new GameTime());
                    Assert.Equal("Lose", run.Get<object>("currentPauseState").ToString());
                    // Another update with no monkeys keeps the state Lose, and the money falls by
                    // a further 500.
                    Assert.Equal(money + 50 - 1000, run.Get<long>("PlayerTotalMoney"));
                }
            });
        }

        [Fact]
        public void StoreSellsAndEquipsWhatTheMoneyBuysAndRefusesTheRest()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun(trial: false))
                {
                    run.ToMenu();
                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    run.Press(Keys.Down);
                    Assert.Equal(1, run.Get<int>("StoreSelectedIndex"));
                    // Store item 1 costs more than 500, so at 500 the purchase is refused. At 750
                    // it is bought, leaving 0. The mace is then recorded in the stuff string as
                    // "M" and becomes the active weapon model.
                    run.Press(Keys.Enter);
                    Assert.Equal(500, run.Get<long>("PlayerTotalMoney"));
                    Assert.Equal("", run.Get<string>("PlayerStuffString"));

                    run.Set("PlayerTotalMoney", 750L);
                    run.Press(Keys.Enter);
                    Assert.Equal(0, run.Get<long>("PlayerTotalMoney"));
                    Assert.Equal("M", run.Get<string>("PlayerStuffString"));
                    Assert.Equal("Mace", ((IList)run.Get<object>("WeaponsEnabled"))[run.Get<int>("WeaponIndex")].ToString());
                    Assert.Same(run.Get<Model>("MaceModel"), run.Get<Model>("ActiveWeaponModel"));

                    // IsTrialMode goes back to true, its default in GamerServices. In trial mode
                    // item 3 is refused even with 100000. With nobody signed in, a sign-in notice
                    // is shown instead.
                    Guide.IsTrialMode = true;
                    run.Press(Keys.Down);
                    run.Press(Keys.Down);
                    run.Set("PlayerTotalMoney", 100000L);
                    run.Press(Keys.Enter);
                    Assert.Equal(100000, run.Get<long>("PlayerTotalMoney"));
                    Assert.Equal("M", run.Get<string>("PlayerStuffString"));
                    Assert.True(run.Get<bool>("DisplaySignInNotification"));
                }
            });
        }

        [Fact]
        public void ResizedScreenIsSavedAndComesBackInANewGame()
        {
            // Set inside the first game and read when the second game opens, so both games use the
            // same storage.
            string storage = null;
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun(trial: false))
                {
                    storage = run.StorageRoot;
                    run.ToMenu();
                    run.Press(Keys.Down);
                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    run.Press(Keys.Up);
                    run.Press(Keys.Left);
                    Rectangle adjusted = run.Get<ScreenAdjuster>("ScreenTester").ScreenRectangle;
                    // One press of Up and one of Left give this rectangle. Enter keeps it, and a
                    // new game on the same storage loads it along with its corner and texture.
                    Assert.Equal(new Rectangle(156, 97, 968, 605), adjusted);
                    run.Press(Keys.Enter);
                    Assert.Equal(adjusted, run.Get<ScreenAdjuster>("ScreenTester").ScreenRectangle);
                }
                using (GameRun run = new GameRun(trial: false, storageRoot: storage))
                {
                    run.ToMenu();
                    run.Press(Keys.Enter);
                    ScreenAdjuster loaded = run.Get<ScreenAdjuster>("ScreenTester");
                    Assert.Equal(new Rectangle(156, 97, 968, 605), loaded.ScreenRectangle);
                    Assert.Equal(new Vector2(156, 97), loaded.UpLeft);
                    Assert.NotNull(loaded.ScreenTexture);
                }
            });
        }

        [Fact]
        public void ResetMoneyCreditsAndQuitDoWhatTheirScreensSay()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    bool exited = false;
                    run.Game.Exiting += (sender, e) => exited = true;
                    run.ToMenu();
                    // Reset brings the money back from 42 to the starting 500.
                    run.Set("PlayerTotalMoney", 42L);
                    for (int i = 0; i < 3; i++)
                        run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    Assert.Equal("Reset", run.State);
                    run.Press(Keys.Enter);
                    Assert.Equal("Menu", run.State);
                    Assert.Equal(500, run.Get<long>("PlayerTotalMoney"));

                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    Assert.Equal("Credits", run.State);
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("TransitionActive"));
                    Assert.Equal("Menu", run.State);

                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    Assert.True(run.Get<bool>("ExitMode"));
                    // After Quit opens exit mode, the test waits for signInCount to fall below 1
                    // before it presses B. B leaves exit mode without exiting, and two Enters then
                    // raise Exiting.
                    run.Until(() => run.Get<int>("signInCount") < 1);
                    run.Press(Keys.B);
                    Assert.False(run.Get<bool>("ExitMode"));
                    Assert.False(exited);
                    run.Press(Keys.Enter);
                    run.Press(Keys.Enter);
                    Assert.True(exited);
                }
            });
        }

        [Fact]
        public void TrialBuyScreenGoesToTheMarketplaceForALiveGamerAndSavesNoScore()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    // A gamer signed in to LIVE is added; Gamer.SignIn puts it in the static
                    // SignedInGamers list.
                    Gamer.SignIn(new SignedInGamer("Tester", PlayerIndex.One, true));
                    run.ToMenu();
                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    run.Press(Keys.Down);
                    // Even in trial mode the 100000 buys item 1. Item 3 is refused without the
                    // sign-in notice, because a LIVE gamer is present.
                    run.Set("PlayerTotalMoney", 100000L);
                    run.Press(Keys.Enter);
                    Assert.Equal("M", run.Get<string>("PlayerStuffString"));
                    run.Press(Keys.Down);
                    run.Press(Keys.Down);
                    run.Press(Keys.Enter);
                    Assert.Equal("M", run.Get<string>("PlayerStuffString"));
                    Assert.False(run.Get<bool>("DisplaySignInNotification"));
                    // No file at all is written under the storage root, so no score is saved.
                    Assert.Empty(Directory.GetFiles(run.StorageRoot, "*", SearchOption.AllDirectories));
                }
            });
        }

        [Fact]
        public void HighScoreOfTheSignedInGamerRestoresMoneyAndItemsInANewGame()
        {
            string storage = null;
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun(trial: false))
                {
                    storage = run.StorageRoot;
                    // The gamer is not on LIVE, but HighscoreComponent.SetNewScore records the
                    // gamertag all the same.
                    Gamer.SignIn(new SignedInGamer("Tester", PlayerIndex.One, false));
                    run.ToMenu();
                    // The score 4321 is added with the stuff string "MA".
                    run.Call("AddHighScore", 4321L, PlayerIndex.One, "MA");
                }
                using (GameRun run = new GameRun(trial: false, storageRoot: storage))
                {
                    Gamer.SignIn(new SignedInGamer("Tester", PlayerIndex.One, false));
                    run.ToMenu();
                    // HighscoreComponent opens storage and loads its scores only inside Update,
                    // once GoodToGetStorage is set, so a frame is run before the checks.
                    run.Frame();
                    Assert.Equal(1, run.Get<int>("NumGlobalScores"));
                    Assert.Equal(4321, run.Get<long>("PlayerTotalMoney"));
                    Assert.Equal("MA", run.Get<string>("PlayerStuffString"));
                    // The one saved score gives back its money and stuff string, and the weapon
                    // then equipped is the axe.
                    Assert.Equal("Axe", ((IList)run.Get<object>("WeaponsEnabled"))[run.Get<int>("WeaponIndex")].ToString());
                }
            });
        }
    }
}
