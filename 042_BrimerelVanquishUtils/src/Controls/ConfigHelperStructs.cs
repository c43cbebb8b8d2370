/*
 * Bundles what a child configuration page needs from its parent: the tab control and page, the
 * parser, the debug flag, the error provider and three name-check callbacks.
 */
using System.Windows.Forms;
using Mivotor.Torrerix.DDK;

namespace Brimerel.Vanquish.Utils.Controls
{
    public delegate void OnTriggerDuplicateDeviceNameCheck(string newName);
    public delegate bool OnTriggerCheckDuplicateDeviceNames(string devName, out string errorMsg, bool checkServiceChannels);
    /// <summary>
    /// Like the delegate above, but also takes the isAttachedTo value so the check can be narrowed
    /// to one instrument.
    /// </summary>
    public delegate bool OnTriggerCheckDuplicateDeviceNamesOnInstrument(string devName, out string errorMsg, bool checkServiceChannels, long isAttachedTo);

    /// <summary>
    /// As a struct, this is copied on each assignment or pass, so setting a field on a copy leaves
    /// the original unchanged.
    /// </summary>
    public struct ParentConfigPageArguments
    {
        public TabControl ParentTabControl;
        public TabPage ParentPage;
        public ConfigurationParser ConfigParser;
        public bool IsDebugMode;
        public OnTriggerValidateDeviceName DeviceNameValidationCb;
        public OnTriggerCheckDuplicateDeviceNames DuplicateDeviceNamesCb;
        public OnTriggerCheckDuplicateDeviceNamesOnInstrument DuplicateDeviceNamesCbOnInstrument;
        public ErrorProvider ErrorProvider;
    }
}
