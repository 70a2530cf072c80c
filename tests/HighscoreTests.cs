/*
 * Drives HighscoreComponent against a fresh temporary folder. It checks that scores saved by one
 * component survive a junk line in the file, are loaded by a second component and are purged to
 * each gamer's newest entry. It also checks that a Highscore written to a packet reads back with
 * its name and message cut to 32 characters.
 */
using System;
using System.IO;
using Highscores;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace HighStakesMonkeyFight.Tests
{
    public class HighscoreTests
    {
        [Fact]
        public void ScoresAreSavedReadBackPurgedToTheNewestPerGamerAndReturnedBestFirst()
        {
            // XDG_DATA_HOME points storage at a folder that belongs to this test alone, so the
            // scores file asserted below is at root/SavedGames/Monkey Test/Highscores.txt and
            // starts out absent.
            string root = Directory.CreateTempSubdirectory("monkeyscores").FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", root);
            Gamer.SignOutAll();
            Gamer.SignIn(new SignedInGamer("Ape", PlayerIndex.Two, false));
            HighscoreComponent first = Loaded(new HighscoreComponent(null, null, "Monkey Test"));
            first.SetNewScore(PlayerIndex.One, 300, "M");
            first.SetNewScore(PlayerIndex.Two, 900, "");
            // Player One scores twice, 300 and then 100. The purge below keeps only the newer 100
            // with "MA", and since no gamer is signed in on that index the score is listed as
            // Guest.
            first.SetNewScore(PlayerIndex.One, 100, "MA");
            string file = Path.Combine(root, "SavedGames", "Monkey Test", "Highscores.txt");
            // The appended line is not a score, yet the second load still counts exactly three, so
            // unreadable lines are skipped.
            File.AppendAllText(file, "not a score\n");

            Highscore changedTop = null;
            HighscoreComponent second = new HighscoreComponent(null, (sender, top) => changedTop = top, "Monkey Test");
            Loaded(second);
            Assert.Same(second, HighscoreComponent.Global);
            Highscore[] all = new Highscore[50];
            Assert.Equal(3, second.GetHighscores(all));

            second.PurgeDuplicates(PlayerIndex.One);
            Highscore[] local = new Highscore[50];
            Assert.Equal(2, second.GetHighscores(local, PlayerIndex.One));
            Assert.Equal(new[] { "Ape", "Guest" }, new[] { local[0].Gamer, local[1].Gamer });
            Assert.Equal(100, local[1].Score);
            Assert.Equal("MA", local[1].Message);
            Assert.Equal(900, changedTop.Score);
            Assert.Equal(2, File.ReadAllLines(file).Length);
        }

        /// <summary>
        /// This helper only sets GoodToGetStorage and calls Update once, and the test relies on
        /// that one update finishing the load.
        /// </summary>
        static HighscoreComponent Loaded(HighscoreComponent component)
        {
            component.GoodToGetStorage = true;
            component.Update(new GameTime());
            return component;
        }

        [Fact]
        public void AScoreWrittenToAPacketReadsBackWithNameAndMessageCutTo32()
        {
            Highscore sent = new Highscore { When = new DateTime(2010, 5, 1), Gamer = new string('g', 40), Score = 1234, Message = new string('m', 33) };
            PacketWriter writer = new PacketWriter();
            Assert.True(sent.Write(writer));

            Highscore received = new Highscore();
            Assert.True(received.Read(new PacketReader(writer)));
            Assert.Equal(sent.When, received.When);
            Assert.Equal(new string('g', 32), received.Gamer);
            Assert.Equal(1234, received.Score);
            Assert.Equal(new string('m', 32), received.Message);
            // An empty packet has nothing to read, so Read reports false.
            Assert.False(new Highscore().Read(new PacketReader(new PacketWriter())));
        }
    }
}
