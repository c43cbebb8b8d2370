/*
 * Publishes the GC's overall readiness as the standard Ready property, 0 for NotReady and 1 for
 * Ready. Each poll combines three conditions: the reported readiness, the run state and the
 * autosampler state. The property is updated only when that combined result changes.
 */
using System;
using Mivotor.Torrerix.DDK;
using Mivotor.Torrerix.Symbols;
using Agilent.Analytical.WS7890.Client;
using GC7890Communication;
using GC7890ConfigHelper;

namespace GC7890Driver
{
    internal class CmReadySymbol : CmIntSymbol
    {
        /// <summary>
        /// Last published readiness; it is null until the first poll, so the first result is always
        /// published.
        /// </summary>
        private bool? oldValue;

        // Constructor
       public CmReadySymbol(IDDK ddk, IDevice ParentDevice)
           : base(ddk, ParentDevice, StandardPropertyID.GCReady, "Ready", Properties.Resources.HID_READY, 0, 1, null, new string[] { "NotReady", "Ready" }, new int[] { 0, 1 })
        {
        }

        /// <summary>
        /// Updates the Symbol from the GC7890 polled states
        /// The "Injection complete" state also counts as ready.
        /// </summary>
        public override bool UpdateSymbolValue(object GCStatusInformation)
        {
            Readiness readinessStatus;
            lock (m_ReflectionStringAccessMutex)
            {
                if (!CheckArgsFor_UpdateSymbolValue(GCStatusInformation))
                {
                    return false;
                }
                readinessStatus = (new GC7890Toolbox.PropertyReflector<Readiness>()).GetPropertyValueByReflection(m_sReflectionPropertyUpdateQualifier, GCStatusInformation);
            }
            // InjectionComplete counts as ready just like Ready.
            bool IsReady = (readinessStatus == Readiness.Ready || readinessStatus == Readiness.InjectionComplete);

            // The status object is read as the status-request transaction to reach the run state
            // and the autosampler state.
            Transaction_HandleGCStatusRequest myStatusInfo = GCStatusInformation as Transaction_HandleGCStatusRequest;
            // Readiness also needs the run state to be GCReady or SequenceReady.
            IsReady = (IsReady && (myStatusInfo.GC_Status.RunState == RunStateEnum.GCReady || myStatusInfo.GC_Status.RunState == RunStateEnum.SequenceReady));

            //Every installed Injector must have an ALS connected.
            bool MissingALS = true;
            // MissingALS stays true only if no injector in the list reports Installed, which
            // includes an empty list.
            foreach (InjectorDevice myInjector in DeviceManager.GetDeviceManager.InjectorDeviceList)
            {
                if (((ExtendedConfig)myInjector.Config.ExtendedConfiguration).Installed)
                    MissingALS = false;
            }

            // With any installed injector, the autosampler must report Ready: a ready GC with one
            // installed injector and a busy autosampler gives not ready.
            IsReady = IsReady && ((myStatusInfo.GC_Status.ALS.RunState == ALSStatusRunState.Ready) || MissingALS);

            if (!oldValue.HasValue || oldValue.Value != IsReady)
            {
                oldValue = IsReady;
                // True becomes 1, Ready, and false becomes 0, NotReady, matching the named values.
                m_IntProperty.Update(Convert.ToInt32(IsReady));
            }

            return true;
        }
    }
}
