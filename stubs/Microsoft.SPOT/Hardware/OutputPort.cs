// Stand-in for the device framework's Microsoft.SPOT.Hardware.OutputPort: a pin that the program drives,
// with only the members that src/CTD calls. There is no device here; the port keeps the level written.
namespace Microsoft.SPOT.Hardware
{
    public class OutputPort
    {
        private bool state;

        public OutputPort(Cpu.Pin portId, bool initialState)
        {
            state = initialState;
        }

        public void Write(bool state)
        {
            this.state = state;
        }
    }
}
