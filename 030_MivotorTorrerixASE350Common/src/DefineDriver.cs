/*
 * Gathers in the partial Define class the constants a driver reads. These are the byte size of a
 * 16-bit integer, used both as a data size and as the size of an int reply, and the audit level
 * given to each kind of device or action.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.Torrerix.ASE350Common
{
    /// <summary>
    /// Sizes and audit levels the driver (091) takes from here.
    /// </summary>
    public partial class Define
    {
        /// <summary>
        /// Both sizes are sizeof(short), which is 2 bytes.
        /// </summary>
        public const uint DataSizeOfInt16 = sizeof(short);
        public const uint IntReceiveSize = sizeof(short);

        public static readonly AuditLevel AuditAll = AuditLevel.All;
        public static readonly AuditLevel AuditNone = AuditLevel.None;
        public static readonly AuditLevel AuditPerBatch = AuditLevel.OnBatch;
        public static readonly AuditLevel MainDeviceAuditLevel = AuditLevel.ChangeOk;
        /// <summary>
        /// A read-only device gets None, the same level as AuditNone, while the main device audits
        /// at ChangeOk.
        /// </summary>
        public static readonly AuditLevel ReadOnlyAuditLevel = AuditLevel.None;
        public static readonly AuditLevel ServiceAuditLevel = AuditLevel.Service;
        public static readonly AuditLevel InternalAuditLevel = AuditLevel.Debug;
    }
}
