using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Common.UserManagement.Logon;
using Mivotor.Torrerix.Data;
using IInjectionLockContext = Brimerel.Torrerix.Sdk.Interfaces.Data.IInjectionLockContext;

namespace Mivotor.Torrerix.UserInterface.VisualComponents.DataPresentation.Frame.Transactions
{
    /// <summary>An injection can't be locked or unlocked (it is not of the sequence, or the sequence is locked).</summary>
    [Serializable]
    public class InjectionLockFailedException : Exception
    {
        public InjectionLockFailedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Locks single injections of a sequence (their results may then not change) and unlocks them, each with
    /// a log entry of who did it, when and why.
    /// </summary>
    public static class InjectionLockExtensions
    {
        /// <summary>Locks the injections; false when all of them were locked already.</summary>
        public static bool LockInjections(ISequence sequence, IEnumerable<IInjection> injections, IInjectionLockContext context)
        {
            return SetLocked(sequence, injections, context, true);
        }

        /// <summary>Unlocks the injections; false when none of them was locked.</summary>
        public static bool UnlockInjections(ISequence sequence, IEnumerable<IInjection> injections, IInjectionLockContext context)
        {
            return SetLocked(sequence, injections, context, false);
        }

        private static bool SetLocked(ISequence sequence, IEnumerable<IInjection> injections, IInjectionLockContext context, bool locked)
        {
            List<Injection> targets = injections.Select(injection => Check(sequence, injection)).ToList();
            if (sequence.Locked)
            {
                throw new InjectionLockFailedException("The sequence '" + sequence.Name + "' is locked.");
            }
            List<Injection> changing = targets.Where(injection => injection.SingleInjectionLocked != locked).ToList();
            foreach (Injection injection in changing)
            {
                injection.SingleInjectionLocked = locked;
                injection.SingleInjectionLockLogEntry = locked
                    ? new TransactionLogEntry(sequence.DataSource != null ? sequence.DataSource.Name : string.Empty, LogonData.LoggedOnUser, context.Comment)
                    : null;
            }
            return changing.Count > 0;
        }

        private static Injection Check(ISequence sequence, IInjection injection)
        {
            var target = injection as Injection;
            if (target == null || target.Sequence != sequence)
            {
                throw new InjectionLockFailedException("The injection '" + (injection == null ? null : injection.Name) + "' is not an injection of the sequence '" + sequence.Name + "'.");
            }
            return target;
        }
    }
}
