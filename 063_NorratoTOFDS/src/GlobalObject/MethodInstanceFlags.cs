/*
 * Bit flags for a method instance's run context; each member is a distinct power of two, so
 * several combine.
 */
using System;

namespace Norrato.TOFDS.GlobalObject
{
 [FlagsAttribute]
    public enum MethodInstanceFlags
    {
        None = 0,
        StartOfSequence = 1,
        EndOfSequence = 2,
        StartOfRun = 4,
        RestartedSequence = 8,
        AlwaysModified = 16,
        UseInstruments = 32,
        IAM = 64,
    }
}
