/*
 * Drives three digital output pins through a repeating four-step sequence on a Micro Framework
 * timer, printing a timestamped line at each step. Main sets the pins' idle levels and starts the
 * timer. Each callback runs the step selected by the shared handshakeState, advances that state
 * and reschedules the same timer with the delay before the next step.
 */
using System;
using System.Threading;
using Microsoft.SPOT;
using Microsoft.SPOT.Hardware;

namespace CTD
{
    public class Program
    {
        static Timer CTDTimer = null;
        /// <summary>
        /// Step the next callback runs, from 0 to 3; step 3 sets it back to 0.
        /// </summary>
        static int handshakeState = 0;

        // Output Ports
        private static OutputPort DR;
        private static OutputPort SM;
        private static OutputPort TX;

        public static void Main()
        {
            Debug.Print("Program Started " + DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString());

            DR = new OutputPort((Cpu.Pin)70, false);
            // These starting levels match what step 3 restores, so every cycle begins from the
            // same pin state.
            SM = new OutputPort((Cpu.Pin)57, true);
            TX = new OutputPort((Cpu.Pin)58, true);

            Debug.Print(DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString() + "  DR = false  SM = true   TX = true");

            // A due time of 0 runs step 0 at once; the first Change call replaces the 2000 ms
            // period.
            CTDTimer = new Timer(new TimerCallback(CTDTimerCallback), null, 0, 2000);
            // Blocks the main thread for good so the program stays alive while the timer keeps
            // firing.
            Thread.Sleep(Timeout.Infinite);
        }

        private static void CTDTimerCallback(object state)
        {
            switch (handshakeState)
            {
                case 0:
                    DR.Write(true);
                    SM.Write(false);
                    Debug.Print(DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString() + "  CTD State 0  DR = true   SM = false   TX = true");
                    handshakeState = 1;
                    // Delays run 500, 500, 1500, then a 5000 ms rest, so one full cycle takes 7500
                    // ms.
                    CTDTimer.Change(500, 500);
                    break;

                case 1:
                    DR.Write(false);
                    Debug.Print(DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString() + "  CTD State 1  DR = false  SM = false   TX = true");
                    handshakeState = 2;
                    CTDTimer.Change(500, 500);
                    break;

                case 2:
                    TX.Write(false);
                    Debug.Print(DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString() + "  CTD State 2  DR = false  SM = false   TX = false");
                    handshakeState = 3;
                    CTDTimer.Change(1500, 1500);
                    break;

                case 3:
                    SM.Write(true);
                    TX.Write(true);
                    Debug.Print(DateTime.Now + "." + DateTime.Now.TimeOfDay.Milliseconds.ToString() + "  CTD State 3  DR = false  SM = true    TX = true");
                    handshakeState = 0;
                    CTDTimer.Change(5000, 5000);
                    break;
            }
        }

    }
}
