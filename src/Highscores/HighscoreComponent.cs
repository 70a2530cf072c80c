using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Highscores
{
    /// <summary>
    /// Keeps the scores of one game in the player's storage, one encoded score a line. There is
    /// no network play, so every score kept here was set on this machine and is local.
    /// </summary>
    public class HighscoreComponent : GameComponent
    {
        /// <summary>
        /// The component created last; the game reaches it through here.
        /// </summary>
        public static HighscoreComponent Global;

        /// <summary>
        /// Names the component in log lines.
        /// </summary>
        public static string HostType = "HighscoreComponent";

        /// <summary>
        /// Set by the game once the player is known; Update then gets the storage.
        /// </summary>
        public bool GoodToGetStorage = false;
        public PlayerIndex playerIndex = PlayerIndex.One;
        public StorageDevice storage_;

        private HighscoresChanged changed;
        private string gameName;
        private List<Highscore> scores = new List<Highscore>();

        public HighscoreComponent(Game game, HighscoresChanged changed, string gameName)
            : base(game)
        {
            this.changed = changed;
            this.gameName = gameName;
            Global = this;
        }

        public override void Update(GameTime gameTime)
        {
            if (GoodToGetStorage && storage_ == null)
            {
                storage_ = Guide.EndShowStorageDeviceSelector(
                    Guide.BeginShowStorageDeviceSelector(playerIndex, null, null));
                Load();
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Adds a local score for the gamer signed in on that controller, "Guest" when nobody is,
        /// and saves the list.
        /// </summary>
        public void SetNewScore(PlayerIndex player, long score, string message)
        {
            string gamer = "Guest";
            foreach (SignedInGamer signedIn in Gamer.SignedInGamers)
            {
                if (signedIn.PlayerIndex == player)
                {
                    gamer = signedIn.Gamertag;
                    break;
                }
            }

            Highscore highscore = new Highscore();
            highscore.When = DateTime.Now;
            highscore.Gamer = gamer;
            highscore.Score = score;
            highscore.Message = message;
            highscore.IsLocal = true;
            scores.Add(highscore);

            Save();
            RaiseChanged();
        }

        /// <summary>
        /// Keeps one score per gamer, the newest, since it holds the gamer's current money and
        /// items.
        /// </summary>
        public void PurgeDuplicates(PlayerIndex player)
        {
            Dictionary<string, Highscore> newest = new Dictionary<string, Highscore>();
            foreach (Highscore score in scores)
            {
                Highscore kept;
                if (!newest.TryGetValue(score.Gamer, out kept) || score.When > kept.When)
                    newest[score.Gamer] = score;
            }

            if (newest.Count < scores.Count)
            {
                scores.RemoveAll(delegate(Highscore score) { return newest[score.Gamer] != score; });
                Save();
                RaiseChanged();
            }
        }

        /// <summary>
        /// Fills the array with every score, best first, and returns how many it holds.
        /// </summary>
        public int GetHighscores(Highscore[] highscores)
        {
            return Fill(highscores, scores);
        }

        /// <summary>
        /// Fills the array with the local scores, best first, and returns how many it holds.
        /// </summary>
        public int GetHighscores(Highscore[] highscores, PlayerIndex player)
        {
            return Fill(highscores, scores.FindAll(delegate(Highscore score) { return score.IsLocal; }));
        }

        private static int Fill(Highscore[] highscores, List<Highscore> from)
        {
            List<Highscore> sorted = new List<Highscore>(from);
            sorted.Sort();
            int count = Math.Min(highscores.Length, sorted.Count);
            sorted.CopyTo(0, highscores, 0, count);
            return count;
        }

        private void RaiseChanged()
        {
            if (changed != null)
            {
                Highscore[] top = new Highscore[1];
                changed(this, Fill(top, scores) > 0 ? top[0] : null);
            }
        }

        private string ScoresPath(StorageContainer container)
        {
            return Path.Combine(container.Path, "Highscores.txt");
        }

        private void Load()
        {
            StorageContainer container = storage_.OpenContainer(gameName);
            try
            {
                scores.Clear();
                string filePath = ScoresPath(container);
                if (File.Exists(filePath))
                {
                    foreach (string line in File.ReadAllLines(filePath))
                    {
                        Highscore highscore = new Highscore();
                        if (highscore.Decode(line))
                        {
                            highscore.IsLocal = true;
                            scores.Add(highscore);
                        }
                        else
                            Trace.WriteLine(string.Format("{0}: skipped a score that does not decode", HostType));
                    }
                }
            }
            finally
            {
                container.Dispose();
            }
            RaiseChanged();
        }

        private void Save()
        {
            if (storage_ == null)
                return;

            StorageContainer container = storage_.OpenContainer(gameName);
            try
            {
                List<string> lines = new List<string>();
                foreach (Highscore score in scores)
                    lines.Add(score.Encode());
                File.WriteAllLines(ScoresPath(container), lines);
            }
            finally
            {
                container.Dispose();
            }
        }
    }
}
