// Stand-in for the device framework's Microsoft.SPOT.Debug: only the member that src/CTD calls.
using System;

namespace Microsoft.SPOT
{
    public static class Debug
    {
        /// <summary>
        /// Writes the line to the console, where the device would send it to the debugger.
        /// </summary>
        public static void Print(string text)
        {
            Console.WriteLine(text);
        }
    }
}
