namespace BELBELIO.AppObjects.Classes
{
    /// <summary>
    /// This program's own settings, read by Main_Window and the login prompt.
    /// </summary>
    static class AppSpecific
    {
        /// <summary>
        /// The program opens at the login prompt.
        /// </summary>
        public static bool Password_Protected = true;
        /// <summary>
        /// When false, a user in Application_Group may continue with SSO by leaving the user name blank.
        /// </summary>
        public static bool Force_Admin = false;
        /// <summary>
        /// The group that SSO and Windows logins must be in.
        /// </summary>
        public static string Application_Group = @"BUILTIN\Users";
        /// <summary>
        /// The Base64 that AES_Encryption.Encrypt gives for the root password. Empty means no root
        /// password is set, so a root login is always refused.
        /// </summary>
        public static string Application_Lock = "";
    }
}
