using System;
using System.IO;
using System.Text;
using Leaf.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Leaf.Tests
{
    /// <summary>
    /// Leaf launched in this process on a temp save; what the host and the console print goes to one writer.
    /// </summary>
    internal sealed class Game
    {
        private readonly StringWriter output = new StringWriter();
        private readonly string save = Path.GetTempFileName();
        private readonly int? shopStatus;
        private LeafHost host;
        private int read;

        /// <summary>
        /// A launch on a save seeded with PlayerPrefs ints written "KEY:value,KEY:value".
        /// </summary>
        public Game(string seed = "", int? shopStatus = null)
        {
            // The seed "A:1,B:2" becomes {"A":1,"B":2}, and an empty seed gives {}. Keys and
            // values must not hold ':' or ',', and every value is written as a bare number.
            File.WriteAllText(save, "{" + (seed.Length == 0 ? "" : "\"" + seed.Replace(":", "\":").Replace(",", ",\"")) + "}");
            this.shopStatus = shopStatus;
            // Console is process-wide and every Game points it at its own writer, so the assembly
            // runs tests one at a time.
            Console.SetOut(output);
            Relaunch();
        }

        /// <summary>
        /// Continues a saved stage (1, or 2 for talks past 100) at a talk (an absent one: exploring), past the Logo.
        /// </summary>
        public static Game At(int talk, string seed = "", int? shopStatus = null)
        {
            // Talk 102 seeds "STAGE_NOW_KEY:2,TALK_NOW_KEY:102". An extra seed is joined with a
            // comma only when it is not empty.
            Game game = new Game("STAGE_NOW_KEY:" + (talk > 100 ? 2 : 1) + ",TALK_NOW_KEY:" + talk + (seed.Length > 0 ? "," : "") + seed, shopStatus);
            game.host.Execute("click PleaseClick");
            return game;
        }

        public void Relaunch()
        {
            // A relaunch keeps the same save file and writer, so saved progress carries over and
            // Run keeps reading after the last returned text.
            host = new LeafHost(output, save, shopStatus);
        }

        /// <summary>
        /// Runs commands ("talk" = two taps: the line shown whole, then the next) and returns what was printed since the last call.
        /// </summary>
        public string Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                foreach (string step in command == "talk" ? new[] { "click NextTalk", "click NextTalk" } : new[] { command })
                {
                    host.Execute(step);
                }
            }
            StringBuilder text = output.GetStringBuilder();
            // Only text printed since the previous Run is returned. For example, with read 40 and
            // length 100, the 60 new characters come back and read becomes 100.
            string result = text.ToString(read, text.Length - read);
            read = text.Length;
            // Carriage returns are dropped so expected text can use "\n" on any platform.
            return result.Replace("\r", "");
        }

        public static void Shows(string text, params string[] parts)
        {
            foreach (string part in parts)
            {
                Assert.Contains(part, text);
            }
        }

        public static void Hides(string text, params string[] parts)
        {
            foreach (string part in parts)
            {
                Assert.DoesNotContain(part, text);
            }
        }
    }
}
