using Mivotor.Torrerix.Symbols;

namespace GC7890Driver
{
    partial class Valve_GasSamplingDevice
    {
        /// <summary>
        /// The host's inject handler of the gas sampling valve: the loop volume and the Inject command,
        /// whose response the sequencer gives once the GC runs.
        /// </summary>
        private void CreateInjectHandler()
        {
            ITypeDouble volumeType = m_DDK.CreateDouble(Config.ExtendedConfiguration.MinLoopVolume, Config.ExtendedConfiguration.MaxLoopVolume, 3);
            volumeType.Unit = "µl";
            ITypeInt positionType = m_DDK.CreateInt(0, 1000);
            m_InjectHandler = m_DdkDevicePointer.CreateInjectHandler(volumeType, positionType);
            m_InjectHandler.PositionProperty.OnSetProperty += PositionProperty_OnSetProperty;
            m_InjectHandler.VolumeProperty.OnSetProperty += VolumeProperty_OnSetProperty;
            m_InjectHandler.InjectCommand.OnCommand += InjectCommand_OnCommand;
            m_InjectHandler.InjectCommand.OnPreflightCommand += InjectCommand_OnPreflightCommand;
            m_DeviceManager.Sequencer.NotifyInjectResponse += m_InjectHandler.NotifyInjectResponse;
        }
    }
}
