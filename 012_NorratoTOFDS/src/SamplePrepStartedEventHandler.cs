/*
 * Defines the handler signature for events raised when sample preparation starts.
 */
using System;

namespace Norrato.TOFDS {
    public delegate void SamplePrepStartedEventHandler(Object sender, SamplePrepStartedEventArgs e);
}
