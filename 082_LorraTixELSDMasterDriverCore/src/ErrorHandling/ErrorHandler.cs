/*
 * Checks device state read from the symbol table and reacts to hardware error bytes, logging each
 * problem, writing its name to the Error property and, for serious ones, raising AbortAcquisition.
 * Every report goes through AddErrorCode, which records the code in _loggedErrors so each code is
 * reported once until ClearErrors empties the list. CheckForErrors runs its checks in a fixed
 * order, and each UpdateErrorProperty call overwrites the Error text, so the last error reported
 * in a call is the one left there. Hardware bytes arrive through OnHardwareError and are mapped to
 * ErrorCode members, with any undefined number treated as HardwareUnknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mivotor.Torrerix.Symbols;
using LorraTix.ELSD.Master.DriverCore.OperationsInterfaces;
using LorraTix.ELSD.Master.DriverCore.Resources;
using Brimerel.galnovel.Common.Enums;
using Brimerel.galnovel.Common.Extensions;
using Brimerel.galnovel.CommonDDK.V1;
using Brimerel.galnovel.CommonDDK.V1.Logging;

namespace LorraTix.ELSD.Master.DriverCore.ErrorHandling
{
    public class ErrorHandler : IErrorHandler
    {
        /// <summary>
        /// OnHardwareError ignores these codes completely: nothing is logged, nothing is recorded
        /// and no abort is raised.
        /// </summary>
        private readonly ErrorCode[] _notHardwareErrors = new[] { ErrorCode.FlashAccessError, ErrorCode.FlashIsBlank, ErrorCode.FlashChecksumError, ErrorCode.LaserIsTurnedOn };
        private readonly ISymbolTable _symbolTable;
        private readonly ITraceLogger _traceLogger;
        private readonly ILaserCheckEnabler _laserCheckEnabler;
        /// <summary>
        /// The checks' ErrorCode values and raw hardware bytes are stored here as ints in one list,
        /// so a hardware byte equal to an ErrorCode's numeric value is deduplicated together with
        /// it.
        /// </summary>
        private readonly List<int> _loggedErrors = new List<int>();

        public ErrorHandler(ISymbolTable symbolTable, ITraceLogger traceLogger, ILaserCheckEnabler laserCheckEnabler)
        {
            _symbolTable = symbolTable;
            _traceLogger = traceLogger;
            _laserCheckEnabler = laserCheckEnabler;
        }

        public event Action AbortAcquisition;

        public void CheckForErrors()
        {
            CheckLaserNumber();
            CheckGasValveNotClosedDuringAcquisition();
            CheckLaserOffDuringAcquisition();
            CheckPressureLimit();
            CheckTemperatureLimit();
        }

        void CheckTemperatureLimit()
        {
            // Each entry pairs a label used in the audit message with a reading; the exhaust tube
            // entry is added only when that symbol exists.
            var allBlocks = new Dictionary<string, double?>
            {
                { "Optical chamber temparature", _symbolTable.OcTemperatureValue.Value },
                { "Drift tube temperature", _symbolTable.DtTemperatureValue.Value },
                { "Spray chamber temperature", _symbolTable.ScTemperatureValue.Value },
            };

            if (_symbolTable.EtTemperatureValue != null)
            {
                allBlocks.Add("Exhaust tube temperature", _symbolTable.EtTemperatureValue.Value);
            }
            // With nullable values, a null reading or a null limit makes the comparison false, so
            // that block is not flagged.
            var tempsAbovelimit = allBlocks.Where(tempToBeChecked => tempToBeChecked.Value > _symbolTable.TemperatureMaximumLimit.Value);
            // All blocks report the same TemperatureAboveTheLimit code, so if several blocks are
            // over the limit only the first one reached is logged; AddErrorCode drops the rest
            // until the errors are cleared.
            foreach (var tempToBeChecked in tempsAbovelimit)
            {
                AddAbortErrorCode((int)ErrorCode.TemperatureAboveTheLimit, () =>{
                    _traceLogger.LogMessage(AuditLevel.Error, String.Format(Resources.AuditMessages.ErrorTemperatureAboveTheLimit, tempToBeChecked.Key, tempToBeChecked.Key), _symbolTable.Device, null);
                    UpdateErrorProperty(ErrorCode.TemperatureAboveTheLimit);
                });
            }
        }

      
        private void CheckPressureLimit()
        {
            // Pressure is checked only while pressure control is On; a null value counts as not
            // On.
            if ((DriverEnabled?)_symbolTable.PressureControl.Value != DriverEnabled.On)
                return;

            // Only the lower limit is tested, and a null reading or limit compares false and
            // reports nothing.
            if (_symbolTable.PressureValue.Value < _symbolTable.PressureLowerLimit.Value)
            {
                AddAbortErrorCode((int)ErrorCode.PressureBeyondLimit, () =>
                {
                    _traceLogger.LogMessage(AuditLevel.Error, Resources.AuditMessages.ErrorPressureBelowLimit, _symbolTable.Device, null);
                    UpdateErrorProperty(ErrorCode.PressureBeyondLimit);
                });
            }
        }

        private void CheckLaserNumber()
        {
            // When the laser is off or unknown, LaserWasOff is set so LaserCheckEnabler restarts
            // its five-second warm-up wait the next time the laser is seen on.
            if (_symbolTable.Laser.Value == null || _symbolTable.Laser.Value == (int)DriverEnabled.Off)
            {
                _laserCheckEnabler.LaserWasOff = true;
                return;
            }
            // ShouldCheckLaserNumber returns false until five seconds have passed since the laser
            // was first seen on again.
            if (!_laserCheckEnabler.ShouldCheckLaserNumber())
                return;
            // Below 20 aborts; from 20 up to 49 only a warning is logged, with no abort and no
            // change to Error. For example, 35 gives the warning, and a later drop to 10 still
            // aborts because the two codes are deduplicated separately.
            if (_symbolTable.LaserNumber.Value < 20)
            {
                AddAbortErrorCode((int)ErrorCode.LaserNumberAbort, () =>
                {
                    _traceLogger.LogMessage(AuditLevel.Error, String.Format(Resources.AuditMessages.ErrorGoThroughRestartAndContactService,
                        ErrorCode.LaserNumberAbort.GetNameAttribute()), _symbolTable.Device);
                    UpdateErrorProperty(ErrorCode.LaserNumberAbort);
                });
            }
            else if (_symbolTable.LaserNumber.Value < 50)
            {
                AddErrorCode((int)ErrorCode.LaserNumberWarning, () =>
                    _traceLogger.LogMessage(AuditLevel.Warning, String.Format(
                        Resources.AuditMessages.ErrorGoThroughRestartAndContactService, ErrorCode.LaserNumberWarning.GetNameAttribute()), _symbolTable.Device));
            }
        }

        /// <summary>
        /// Wraps the action so the abort event fires before logging and the property update, and
        /// both happen only the first time the code is added.
        /// </summary>
        void AddAbortErrorCode(int errorCode, Action errorAction)
        {
            AddErrorCode(errorCode, () =>
            {
                RiseAbortAcquisition();
                errorAction();
            });
        }

        void AddErrorCode(int errorCode, Action errorAction)
        {
            // The code is already reported since the last ClearErrors, so the action is not run
            // again.
            if (_loggedErrors.Contains(errorCode))
            {
                return;
            }

            _loggedErrors.Add(errorCode);
            errorAction();
        }

        void CheckGasValveNotClosedDuringAcquisition()
        {
            // A null acquisition state is not equal to Idle, so it counts as acquiring here.
            if ((AcquisitionState?)_symbolTable.SignalChannel.AcquisitionStateProperty.Value != AcquisitionState.Idle
                && (DriverEnabled?)_symbolTable.GasValve.Value == DriverEnabled.Off)
            {
                AddAbortErrorCode((int)ErrorCode.GasValveClosedWhileAcquisition, () => {
                    _traceLogger.LogMessage(AuditLevel.Error, Resources.AuditMessages.GasValveClosedWhileAcq, _symbolTable.Device);
                    UpdateErrorProperty(ErrorCode.GasValveClosedWhileAcquisition);
                }
             );
            }
        }

        void CheckLaserOffDuringAcquisition()
        {
            if ((AcquisitionState?)_symbolTable.SignalChannel.AcquisitionStateProperty.Value != AcquisitionState.Idle
                && (DriverEnabled?)_symbolTable.Laser.Value == DriverEnabled.Off)
            {
                AddAbortErrorCode((int)ErrorCode.LaserOffWhileAcquisition, () =>
                {
                    _traceLogger.LogMessage(AuditLevel.Error, Resources.AuditMessages.LaserOffWhileAcq, _symbolTable.Device);
                    UpdateErrorProperty(ErrorCode.LaserOffWhileAcquisition);
                });
                
            }
        }

        public void ClearErrors(CommandEventArgs args)
        {
            // Once cleared, any condition still present is reported again, and aborts again, on
            // the next check.
            _loggedErrors.Clear();
            _symbolTable.Error.Update(string.Empty);
        }

        void RiseAbortAcquisition()
        {
            // With no subscribers the event is null, so the abort is skipped.
            if (AbortAcquisition != null)
                AbortAcquisition();
        }

        public void OnHardwareError(byte errorCode)
        {
            if (NotAnError(errorCode))
            {
                return;
            }

            // Each distinct hardware byte aborts and is logged once until ClearErrors.
            AddAbortErrorCode(errorCode, () =>
            {
                HandleHardwareError(errorCode);
            });
        }

        private void HandleHardwareError(byte errorCode)
        {
            var auditMessage = GetErrorMessage(errorCode);
            UpdateErrorProperty(errorCode);
            _traceLogger.LogMessage(AuditLevel.Error, auditMessage, _symbolTable.Device);
        }

        void UpdateErrorProperty(ErrorCode errorCode)
        {
            string errorNameAttribute = errorCode.GetNameAttribute();
            _symbolTable.Error.Update(errorNameAttribute);
        }
        void UpdateErrorProperty(byte errorCode)
        {
            var errorEnum = GetErrorEnum(errorCode);
            string errorNameAttribute = errorEnum.GetNameAttribute();
            if (errorEnum == ErrorCode.HardwareUnknown)
            {
                // A number that is not a defined member is shown with its value, for example byte
                // 200 gives "Unknown 200".
                errorNameAttribute = "Unknown " + errorCode;  // Backwards compatible
            }
            _symbolTable.Error.Update(errorNameAttribute);
        }

        /// <summary>
        /// The message is chosen in this order: an unknown number is formatted into the
        /// unknown-error template; a member marked IsFullDescription uses its own description as
        /// the whole message; otherwise the member's name goes into the generic hardware template.
        /// </summary>
        private string GetErrorMessage(byte errorNumber)
        {
            var errorEnum = GetErrorEnum(errorNumber);
            string errorNameAttribute = errorEnum.GetNameAttribute();
            if (errorEnum == ErrorCode.HardwareUnknown)
            {
                return String.Format(Resources.AuditMessages.HardwareUnknownError, errorNumber);
            }

            if (errorEnum.HasAttribute<IsFullDescriptionAttribute>())
            {
                return errorEnum.GetEnumDescription();
            }

            return String.Format(Resources.AuditMessages.HardwareError, errorNameAttribute);
        }

        private ErrorCode GetErrorEnum(int errorNumber)
        {
            var errorEnum = ErrorCode.HardwareUnknown;

            // Any number that is not a defined ErrorCode member maps to HardwareUnknown.
            if (System.Enum.IsDefined(typeof(ErrorCode), errorNumber))
            {
                errorEnum = (ErrorCode)errorNumber;
            }

            return errorEnum;
        }

        private bool NotAnError(byte errorCode)
        {
            // Compares the numeric values of the ignored ErrorCode members with the raw byte.
            return _notHardwareErrors.Any(i => (int)i == errorCode);
        }
    }
}
