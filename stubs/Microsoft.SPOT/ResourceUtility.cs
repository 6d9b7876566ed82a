// Stand-in for the device framework's Microsoft.SPOT.ResourceUtility: only the member that src/CTD calls.
using System;
using System.Resources;

namespace Microsoft.SPOT
{
    public static class ResourceUtility
    {
        /// <summary>
        /// Looks the resource up in the manager by the name of the enum member that identifies it.
        /// </summary>
        public static object GetObject(ResourceManager rm, Enum id)
        {
            return rm.GetObject(id.ToString());
        }
    }
}
