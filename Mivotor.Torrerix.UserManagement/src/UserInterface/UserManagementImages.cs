using System.Drawing;

namespace Mivotor.Torrerix.UserManager.UserInterface
{
    public static class UserManagementImages
    {
        private static Icon s_CmUserApplicationIcon;

        /// <summary>
        /// The icon of the user-management windows and of the programs that show them.
        /// </summary>
        public static Icon CmUserApplicationIcon
        {
            get
            {
                if (s_CmUserApplicationIcon == null)
                {
                    using (var stream = typeof(UserManagementImages).Assembly.GetManifestResourceStream(typeof(UserManagementImages).Namespace + ".CmUserApplicationIcon.ico"))
                    {
                        s_CmUserApplicationIcon = new Icon(stream);
                    }
                }
                return s_CmUserApplicationIcon;
            }
        }
    }
}
