using System;

namespace Leaf.Host
{
    public static class Program
    {
        /// <summary>
        /// Starts Leaf on the console. The optional arguments name the save file (else the save is in memory)
        /// and the build's shop status (IAPLoader.Status: 1 Google, 2 Apple, 3 both, 4 Taiwan Mobile).
        /// </summary>
        public static void Main(string[] args)
        {
            LeafHost.Run(Console.In, Console.Out, args.Length > 0 ? args[0] : null, args.Length > 1 ? int.Parse(args[1]) : (int?)null);
        }
    }
}
