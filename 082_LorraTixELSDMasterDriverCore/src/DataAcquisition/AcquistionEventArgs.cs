/*
 * Carries a list of byte arrays as the payload of an acquisition event.
 */
using System;
using System.Collections.Generic;

namespace LorraTix.ELSD.Master.DriverCore.DataAcquisition
{
    public class AcquistionEventArgs : EventArgs
    {
        public List<byte[]> queue { get; set; }
            }
}
