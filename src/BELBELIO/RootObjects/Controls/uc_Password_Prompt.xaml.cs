/*
 * A sign-in panel whose Check_Login tries three routes in order: single sign-on for the current
 * Windows user, a special "root" account checked against a stored value, and a Windows credential
 * check through the Win32 LogonUser call. On success each route navigates the main window's frame
 * to the tab module and raises a toast. On failure the panel raises a security toast or returns
 * focus to the password box. Only the Windows-credential route keeps the entered user name and
 * secure password in the public fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using BELBELIO.AppObjects.Classes;
using BELBELIO.RootObjects.Classes;
using static BELBELIO.RootObjects.Classes.Notifications_Controller;

namespace BELBELIO.RootObjects.Controls {
    /// <summary>
    /// Interaction logic for uc_Password_Prompt.xaml
    /// </summary>
    public partial class uc_Password_Prompt : UserControl {
        // These hold the data from the TB_UserName and passwordBox values on the form.
        public string? Auth_Username;
        /// <summary>
        /// Set only after a successful Windows-credential login while the main window exists; it
        /// stays null after an SSO or "root" login.
        /// </summary>
        public SecureString? Auth_SecurePassword;

        /* DllImports for Authentication */
        const int LOGON32_LOGON_INTERACTIVE = 2;
        const int LOGON32_PROVIDER_DEFAULT = 0;
        /// <summary>
        /// LogonUser returns nonzero on success and writes a token handle to phToken; CloseHandle
        /// releases that handle once the identity has been built from it.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int LogonUser(String lpszUsername,
                                            String lpszDomain,
                                            String lpszPassword,
                                            int dwLogonType,
                                            int dwLogonProvider,
                                            ref IntPtr phToken);

        [DllImport("kernel32.dll")]
        private extern static bool CloseHandle(IntPtr handle);
        public uc_Password_Prompt() {
            this.InitializeComponent();
        }
        private void UNP_TextChanged(object sender, TextChangedEventArgs e) {
            UNP_Check();
        }
        private void PWB_Password_KeyDown(object sender, KeyEventArgs e) {
            // Check to see if Enter key is down.
            if (e.Key == Key.Return) {
                Check_Login();
            }
        }
        /// <summary>
        /// Same placeholder refresh as the handler above, for events that use the
        /// RoutedEventHandler signature.
        /// </summary>
        private void UNP_TextChanged(object sender, RoutedEventArgs e) {
            UNP_Check();
        }
        /// <summary>
        /// Each hint label shows only while its field is empty, acting as placeholder text; any
        /// typed character hides it.
        /// </summary>
        private void UNP_Check() {
            if (this.TB_UserName.Text == "") {
                this.LBL_UserName.Content = "UserName@domain.com";
            } else {
                this.LBL_UserName.Content = "";
            }
            if (this.passwordBox.Password == "") {
                this.LBL_Password.Content = "Password";
            } else {
                this.LBL_Password.Content = "";
            }
        }
        private void Continue_button_Click(object sender, RoutedEventArgs e) {
            Check_Login();
        }
        private void Check_Login() {
            // Evaluate if the General user is in a SSO account with the correct permissions.
            if (AppSpecific.Force_Admin == false && (this.TB_UserName.Text == "") && Common.WindowsPrincipal.IsInRole(AppSpecific.Application_Group) == true && Common.Main_Window != null) {
                // Authenticate to the general user.
                Common.Main_Window.NavFrame.Navigate(Common.Tab_Module);
                Notifications.NLA("Authenticated using SSO!" + Environment.NewLine + "Permissions Group Verified!", Alert_Objects.CE_Alert_Level.General, "BELBELIO Notification Toast", null, false, true);
                return;
            }
            if (this.TB_UserName.Text == "root") {
                string HashResult;
                // The typed password is encrypted with fixed parameters, and the result is
                // compared as a string with AppSpecific.Application_Lock; no Windows logon takes
                // place for this account.
                HashResult = AES_Encryption.Encrypt(this.passwordBox.Password, "<PASSPHRASE>", "<SALT>", 5, "<INIT_VECTOR_16>", 256);
                // Valid!
                if (HashResult == AppSpecific.Application_Lock) {
                    if (Common.Main_Window != null) {
                        Common.Main_Window.NavFrame.Navigate(Common.Tab_Module);
                        Notifications.NLA("Logged in to secure form", Alert_Objects.CE_Alert_Level.General, "BELBELIO Notification Toast", null, false, true);
                    }
                } else {
                    Notifications.NLA("Security_Error", Alert_Objects.CE_Alert_Level.Security_Error, "BELBELIO Notification Toast", null, false, true);
                    this.passwordBox.Focus();
                }
            } else if (Func_Verify_Authentication(this.TB_UserName.Text, this.passwordBox.Password, "") == true) {
                // Authenticated with Windows credentials.
                if (Common.Main_Window != null) {
                    this.Auth_Username = this.TB_UserName.Text;
                    this.Auth_SecurePassword = this.passwordBox.SecurePassword;
                    Common.Main_Window.NavFrame.Navigate(Common.Tab_Module);
                    Notifications.NLA("Logged in to secure form", Alert_Objects.CE_Alert_Level.General, "BELBELIO Notification Toast", null, false, true);
                }
            } else {
                // Func_Verify_Authentication has already shown why the login failed, so this
                // branch only returns focus to the password box.
                this.passwordBox.Focus();
            }
        }

        /// <summary>
        /// Attempts to Authenticate an account against Windows
        /// and verifies its permissions group.
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <returns>True if Authenticated</returns>
        public static bool Func_Verify_Authentication(string userName, string password, string domain) {
            // A null identity means LogonUser rejected the credentials. Otherwise group membership
            // decides the result, so a valid account outside the group still returns false, with
            // an "Access Denied!" toast.
            WindowsIdentity? WindowsIdent = Login(userName, password, domain);
            if (WindowsIdent == null) {
                Notifications.NLA("Invalid Login!", Alert_Objects.CE_Alert_Level.Security_Error, "BELBELIO Notification Toast", null, false, true);
                return false;
            } else {
                bool GroupVerified = Secure_Tool_Permitted(WindowsIdent);
                if (GroupVerified == false) {
                    Notifications.NLA("Access Denied!", Alert_Objects.CE_Alert_Level.Security_Error, "BELBELIO Notification Toast", null, false, true);
                }
                return GroupVerified;
            }
        }
        private static bool Secure_Tool_Permitted(WindowsIdentity id) {
            WindowsPrincipal roleCheck = new WindowsPrincipal(id);
            // This is the same application-group test that the SSO path applies to the current
            // user.
            if (roleCheck.IsInRole(AppSpecific.Application_Group))
                return true;
            else
                return false;

        }
        public static WindowsIdentity? Login(string userName, string password, string domain) {
            // A null or empty domain falls back to the current user's domain, so Check_Login,
            // which passes "", logs on within it.
            if (String.IsNullOrEmpty(domain)) {
                domain = Environment.UserDomainName;
            }

            IntPtr tokenHandle = IntPtr.Zero;
            // Success needs both a return of 1 and a nonzero token. The token is closed right
            // after the WindowsIdentity is built from it, and a failed call yields null.
            if (LogonUser(userName, domain, password, LOGON32_LOGON_INTERACTIVE, LOGON32_PROVIDER_DEFAULT, ref tokenHandle) == 1 && !tokenHandle.Equals(IntPtr.Zero)) {
                WindowsIdentity windowsIdent = new WindowsIdentity(tokenHandle);
                CloseHandle(tokenHandle);
                return windowsIdent;
            } else {
                return null;
            }
        }
    }
}
