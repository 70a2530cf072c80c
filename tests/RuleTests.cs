/*
 * Checks, on a real game brought to the main menu, how bets are clamped, the payout table, and
 * what happens when the player is nearly out of money. It then checks how a saved info string
 * turns into enabled weapons and the equipped one.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace HighStakesMonkeyFight.Tests
{
    /// <summary>
    /// The rules the bet menu and the saved player info rest on.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void BetIsClampedToTheMoneyAndMaxBetRoundedDownToTensAndPaysItsOdds()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    run.ToMenu();
                    run.Set("PlayerTotalMoney", 437L);
                    run.Set("PlayerBet", 500);
                    // With 437 money, a bet of 500 is clamped to 437 and rounded down to 430.
                    Assert.Equal(430, run.Call("RoundToLowerTen", 500));
                    run.Set("PlayerTotalMoney", 9000L);
                    run.Set("PlayerBet", 9500);
                    // Even with 9000 money, a bet of 9500 comes back as 5000, the cap this assert
                    // holds the maximum bet to.
                    Assert.Equal(5000, run.Call("RoundToLowerTen", 9500));
                    run.Set("PlayerBet", 57);
                    Assert.Equal(50, run.Call("RoundToLowerTen", 57));

                    IList bets = (IList)run.Get<object>("BettingInfo");
                    double[] payouts = new double[bets.Count];
                    for (int i = 0; i < bets.Count; i++)
                    {
                        // Each betting entry's Update takes the bet amount. With 333, the payouts
                        // below are 333 times 0.1, 0.2, 0.5, 1, 1.5, 2, 4, 8, 16 and 32.
                        bets[i].GetType().GetMethod("Update").Invoke(bets[i], new object[] { 333f });
                        payouts[i] = bets[i].Get<double>("payout");
                    }
                    Assert.Equal(new[] { 33.3, 66.6, 166.5, 333, 499.5, 666, 1332, 2664, 5328, 10656 }, payouts);

                    // With only 5 left, pressing Enter, waiting out the jaws animation and then
                    // pressing X is expected to leave the player with 500.
                    run.Set("PlayerTotalMoney", 5L);
                    run.Press(Keys.Enter);
                    run.Until(() => !run.Get<bool>("JawsActive"));
                    run.Press(Keys.X);
                    Assert.Equal(500, run.Get<long>("PlayerTotalMoney"));
                }
            });
        }

        [Fact]
        public void InfoStringLettersEnableTheirWeaponsInStoreOrderAndEquipTheBest()
        {
            GameRun.OnGameThread(() =>
            {
                using (GameRun run = new GameRun())
                {
                    run.ToMenu();
                    run.Set("PlayerStuffString", "LxM");
                    run.Call("DetermineWeaponsEnabledFromLoad");
                    IList enabled = (IList)run.Get<object>("WeaponsEnabled");
                    // The enabled list comes back in store order, not in the order of the letters
                    // in the string. The best of these weapons is equipped, with a swing range of
                    // 200.
                    Assert.Equal("Mallet Mace Lightsaber", string.Join(" ", enabled.Cast<object>()));
                    Assert.Equal("Lightsaber", enabled[run.Get<int>("WeaponIndex")].ToString());
                    Assert.Equal(200f, run.Get<object>("Play").Get<float>("SwingRange"));
                }
            });
        }
    }
}
