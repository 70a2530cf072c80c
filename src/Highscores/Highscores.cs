/*
 * Declares the callback type raised when a highscore component's scores change.
 */
using System.Xml.Schema;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;


namespace Highscores
{
    public delegate void HighscoresChanged(HighscoreComponent sender,
        Highscore highestScore);
}
