namespace Mivotor.Torrerix.Common.UserProfiles
{
    /// <summary>
    /// Settings of the user's session that the programs share.
    /// </summary>
    public static partial class UserProfiles
    {
        private static volatile bool s_ServiceMode;

        /// <summary>
        /// True once the service mode is on: windows then offer the functions meant for service
        /// staff (the admin console, for instance, loads its modules again to show theirs). It
        /// stays on until the program ends.
        /// </summary>
        public static bool ServiceMode
        {
            get { return s_ServiceMode; }
        }

        /// <summary>
        /// Turns the service mode on.
        /// </summary>
        public static void ServiceModeLogIn()
        {
            s_ServiceMode = true;
        }
    }
}
