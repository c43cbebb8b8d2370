namespace Mivotor.DDK.V2.VAS.SmartXPlugIn
{
    /// <summary>
    /// Names of the device properties used by this component
    /// </summary>
    internal static class SymbolName
    {
        /// <summary>
        /// The temperature symbol name
        /// </summary>
        public const string Temperature = "Temperature";

        /// <summary>
        /// The prime syringe number symbol name
        /// </summary>
        public const string PrimeSyringeNumber = "PrimeSyringeNumber";

        /// <summary>
        /// The wash volume symbol name
        /// </summary>
        public const string WashVolume = "WashVolume";

        /// <summary>
        /// The wash buffer loop symbol name
        /// </summary>
        public const string WashBufferLoop = "WashBufferLoop";

        /// <summary>
        /// The volume symbol name
        /// </summary>
        public const string Volume = "Volume";

        /// <summary>
        /// The switch inject valve number symbol name
        /// </summary>
        public const string SwitchInjectValveNumber = "SwitchInjectValveNumber";

        /// <summary>
        /// The dispense speed symbol name
        /// </summary>
        public const string DispSpeed = "DispSpeed";

        /// <summary>
        /// The wash speed symbol name
        /// </summary>
        public const string WashSpeed = "WashSpeed";

        /// <summary>
        /// The waste speed symbol name
        /// </summary>
        public const string WasteSpeed = "WasteSpeed";

        /// <summary>
        /// The loop volume symbol name
        /// </summary>
        public const string LoopVolume = "LoopVolume";

        /// <summary>
        /// The seat capillary volume symbol name
        /// </summary>
        public const string SeatCapillaryVolume = "SeatCapillaryVolume";

        /// <summary>
        /// The syringe volume symbol name
        /// </summary>
        public const string SyringeVolume = "Syringe";

        /// <summary>
        /// The wash symbol name
        /// </summary>
        public const string Wash = "Wash";

        /// <summary>
        /// The inject command symbol name
        /// </summary>
        public const string InjectCommand = "Inject";
    }
}
