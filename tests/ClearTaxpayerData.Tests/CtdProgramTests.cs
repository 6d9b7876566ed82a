/*
 * Runs CTD.Program.Main on a background thread with Console.Out redirected into a synchronized
 * StringWriter. It polls that text every 100 ms until "CTD State 3" appears or ten seconds pass,
 * then restores the console. It then checks the start line, the initial pin line and the four
 * state lines in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace ClearTaxpayerData.Tests
{
    /// <summary>
    /// The device program's handshake cycle, through CTD.Program.Main on the framework's
    /// stand-in, with the console captured.
    /// </summary>
    public class CtdProgramTests
    {
        [Fact]
        public void MainRunsTheFourStepsInOrderWithTheirPinLevels()
        {
            string[] steps = {
                "CTD State 0  DR = true   SM = false   TX = true",
                "CTD State 1  DR = false  SM = false   TX = true",
                "CTD State 2  DR = false  SM = false   TX = false",
                "CTD State 3  DR = false  SM = true    TX = true" };
            StringWriter console = new StringWriter();
            TextWriter saved = Console.Out;
            Console.SetOut(TextWriter.Synchronized(console));
            try
            {
                // Marked as a background thread so a Main that never returns cannot keep the test
                // process alive.
                new Thread(() => CTD.Program.Main()) { IsBackground = true }.Start();
                DateTime end = DateTime.Now.AddSeconds(10);
                while (!console.ToString().Contains("CTD State 3") && DateTime.Now < end)
                    Thread.Sleep(100);
            }
            finally
            {
                Console.SetOut(saved);
            }

            string[] lines = console.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.StartsWith("Program Started", lines[0]);
            Assert.EndsWith("DR = false  SM = true   TX = true", lines[1]);
            // Each of the third to sixth output lines is cut at "CTD State", so any text before it
            // is ignored and only the state and pin levels are compared.
            Assert.Equal(steps, lines.Skip(2).Take(4).Select(l => l.Substring(l.IndexOf("CTD State"))));
        }
    }
}
