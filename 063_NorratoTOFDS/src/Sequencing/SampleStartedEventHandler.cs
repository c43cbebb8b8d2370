/*
 * Handler signature for sample started events, with sender and arguments.
 */
using System;

namespace Norrato.TOFDS.Sequencing
{
    public delegate void SampleStartedEventHandler(Object sender, SampleStartedEventArgs e);
}
