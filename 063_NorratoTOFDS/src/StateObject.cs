/*
 * A serializable pair of a name and an integer version.
 */
using System;

namespace Norrato.TOFDS
{
    [Serializable]
    public class StateObject
    {
        public string Name;
        public int  Version;
    }
}
