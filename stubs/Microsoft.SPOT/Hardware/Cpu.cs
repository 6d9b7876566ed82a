// Stand-in for the device framework's Microsoft.SPOT.Hardware.Cpu: only the pin type that src/CTD uses.
namespace Microsoft.SPOT.Hardware
{
    public class Cpu
    {
        /// <summary>
        /// A processor pin, given by its number.
        /// </summary>
        public enum Pin
        {
        }
    }
}
