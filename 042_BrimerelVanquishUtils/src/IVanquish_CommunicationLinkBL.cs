/*
 * Extends the communication link with a TaskSend overload taking a whole queue of command
 * packages.
 */
using System.Collections.Generic;
using System.Resources;
using Mivotor.Torrerix.Symbols;

namespace Brimerel.Vanquish.Utils
{
    public interface IVanquish_CommunicationLinkBL: IVanquish_CommunicationLink
    {
        void TaskSend(Queue<VanquishCommPackage> cmdList);
    }
}
