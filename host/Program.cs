using System;

namespace Leaf.Host
{
    public static class Program
    {
        /// <summary>
        /// Starts Leaf on the console. The optional argument names the save file, else the save is in memory.
        /// </summary>
        public static void Main(string[] args)
        {
            LeafHost.Run(Console.In, Console.Out, args.Length > 0 ? args[0] : null);
        }
    }
}
