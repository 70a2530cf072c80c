using System;
using System.Net.NetworkInformation;
using System.Diagnostics;

#if !SILVERLIGHT
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework;
#endif

namespace Highscores
{
    public class Highscore : IComparable<Highscore>
    {
        public DateTime When;
        public string Gamer;
        public long Score;
        public string Message;
        public bool IsLocal = false;

        public string Encode()
        {
            return string.Format("{0};{1};{2};{3}", When.Ticks, Gamer, Score, Message);
        }

        public bool Decode(string str)
        {
            try
            {
                if (str == null)
                    return false;

                string[] l_str = str.Split(';', 4);
                if (l_str.Length != 4)
                    return false;

                When = new DateTime(long.Parse(l_str[0]));
                Gamer = l_str[1];
                Score = long.Parse(l_str[2]);
                Message = l_str[3];

                return true;
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0}: {1}",HighscoreComponent.HostType, e.Message));
                return false;
            }
        }

        public bool Write(PacketWriter wr)
        {
            try
            {
                if(Gamer.Length > 32)
                    Gamer = Gamer.Substring(0, 32);

                if(Message.Length > 32)
                    Message = Message.Substring(0, 32);

                wr.Write(When.Ticks);
                wr.Write(Gamer);
                wr.Write(Score);
                wr.Write(Message);
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0}: {1}", HighscoreComponent.HostType, e.Message));
                return false;
            }

            return true;
        }

        public bool Read(PacketReader rd)
        {
            try
            {
                When = new DateTime(rd.ReadInt64());
                Gamer = rd.ReadString();
                Score = rd.ReadInt64();
                Message = rd.ReadString();
            }
            catch (Exception e)
            {
                Trace.WriteLine(string.Format("{0}: {1}", HighscoreComponent.HostType, e.Message));
                return false;
            }

            return true;
        }

        public int CompareTo(Highscore other)
        {
            if (other == null)
                return -1;

            if (other.Score > this.Score)
                return 1;

            if (other.Score < this.Score)
                return -1;

            if (other.When > this.When)
                return 1;

            if (other.When < this.When)
                return -1;

            return other.Gamer.CompareTo(this.Gamer);
        }
    }
}
