/*
 * Pairs a port type with the native EDID pointer opened for it; OpenEDIDFile fills a list of
 * these.
 */
using System;

namespace FWUpdaterDll
{
    public class PortInfo
    {
        public PortEDIDType Type { get; set; }
        public IntPtr DataPtr { get; set; }
    }
}
