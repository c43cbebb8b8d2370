/*
 * Tracks which protocol features a connection offers and uses, as two ProtocolFeatures flag sets:
 * available and active. The SetBy methods fill both sets from a numeric feature code, a product
 * version string or a list of enum names. Set turns a feature on in both sets or off in both.
 * Enable and Disable afterwards change only the active set, and Enable refuses features that are
 * not available.
 */
using System;
using NLog;

namespace Telbezo.Palplus.PalPlusApi
{
    internal class ProtocolFeaturesManager : IProtocolFeatures
    {
        internal const string Version = "ProtocolVersion:2.0.0";
        private static readonly Logger logger = LogManager.GetLogger(typeof(ProtocolFeaturesManager).FullName);

        private ProtocolFeatures _available;
        private ProtocolFeatures _active;

        /// <summary>
        /// The default wrapper carries this build's feature code in its feature-code slot.
        /// </summary>
        internal static ProtocolInformationWrapper GetDefaultWrapper()
        {
            return new ProtocolInformationWrapper {FeatureCode = GetThisVersionFeatureCode()};
        }

        /// <summary>
        /// Produces the decimal string form that SetByFeatureCode parses back.
        /// </summary>
        internal static string GetThisVersionFeatureCode()
        {
            return string.Format("{0}", 767UL);
        }

        public ProtocolFeatures Active
        {
            get { return _active; }
        }

        public ProtocolFeatures Available
        {
            get { return _available; }
        }

        /// <summary>
        /// supports ulong As string ulongValue
        /// </summary>
        /// <param name="code"></param>
        internal void SetByFeatureCode(string code)
        {
            // A null, non-numeric or overflowing code is logged and leaves both sets unchanged. A
            // valid code only adds flags and never clears any.
            try
            {
                ProtocolFeatures pfValue = (ProtocolFeatures)ulong.Parse(code);
                Set(pfValue, true);
            }
            catch (Exception ex)
            {
                logger.Error("SetFeatureCode {0} Error! {1}", code, ex.Message);
            }
            return;
        }

        internal void SetByVersion(String productVersion)
        {
            try
            {
                // Parse never returns null. A string without digits yields 0.0, which switches all
                // five features below off.
                PalVersion version = PalVersion.Parse(productVersion);
                // Each Set both adds and removes, so this can clear flags an earlier call set. For
                // example, "2.3" is at least 2.1.3 and 2.2 but below 2.4, so the first two
                // features are on and the last three off. "2.4a" also ranks below 2.4.
                Set(
                    ProtocolFeatures.SequenceTimingStatusUpdateEvent,
                    version >= new PalVersion(new Version(2, 1, 3))
                    );

                Set(
                    ProtocolFeatures.SimpleMachineDataChangedEvent,
                    version >= new PalVersion(new Version(2, 2))
                    );

                Set(
                    ProtocolFeatures.GetMachineObjectByGuid,
                    version >= new PalVersion(new Version(2, 4))
                    );

                Set(
                    ProtocolFeatures.MachineDataCangedEventWithParent,
                    version >= new PalVersion(new Version(2, 4))
                    );

                Set(
                    ProtocolFeatures.MachineObjectDataWithParent,
                    version >= new PalVersion(new Version(2, 4))
                    );
            }
            catch (Exception ex)
            {
                logger.Error("SetByVersion Error!" + ex.Message);
            }
            return;
        }

        /// <summary>
        /// Names match case-insensitively. Unparseable names are logged at debug level and skipped,
        /// and valid ones are only added.
        /// </summary>
        internal void SetByProtocolFeaturesEnumStrings(string[] capabilities)
        {
            foreach (var feature in capabilities)
            {
                try
                {
                    var pfValue = (ProtocolFeatures)Enum.Parse(typeof(ProtocolFeatures), feature, true);
                    Set(pfValue, true);
                }
                catch(Exception ex)
                {
                    logger.Debug("SetByProtocolFeaturesEnumStrings[" + feature + "] Error!" + ex.Message);
                }
            }
            return;
        }

        /// <summary>
        /// A feature counts as active only if it is also still available.
        /// </summary>
        public bool IsActive(ProtocolFeatures feature)
        {
            if (!IsAvalable(feature))
            {
                return false;
            }
            return _active.HasFlag(feature);
        }

        public bool IsAvalable(ProtocolFeatures feature)
        {
            return _available.HasFlag(feature);
        }

        /// <summary>
        /// Turning a feature off clears it from both sets by masking with its complement.
        /// </summary>
        internal void Set(ProtocolFeatures feature, bool value)
        {
            if (value)
            {
                _active |= feature;
                _available |= feature;
            }
            else
            {
                _active = (ProtocolFeatures)(ulong)(_active & ~feature);
                _available = (ProtocolFeatures)(ulong)(_available & ~feature);
            }
        }

        /// <summary>
        /// Availability is fixed by the SetBy methods. Here only the active flag is added, and an
        /// unavailable feature either throws or returns false, depending on throwException.
        /// </summary>
        public bool Enable(ProtocolFeatures feature, bool throwException)
        {
            if (!IsAvalable(feature))
            {
                if (throwException)
                {
                    throw new NotSupportedException(string.Format("The [{0}] Feature is not available!", feature));
                }
                return false;
            }
            _active |= feature;
            logger.Info("Enabled [{0}] feature", feature);
            return true;
        }

        /// <summary>
        /// Needs no availability check: clearing a bit that is not set changes nothing.
        /// </summary>
        public void Disable(ProtocolFeatures feature)
        {
            _active = (ProtocolFeatures)(ulong)(_active & ~feature);
            logger.Info("Disabled [{0}] feature", feature);
        }

        public override string ToString()
        {
            return string.Format("Active:{0} | Available:{1}", _active, _available);
        }
    }
}
