using System;
using System.Collections.Generic; // Required for System.Collections.Generic.IEnumerable<object>
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;// Required for using extern dlls i.e GetWindowLong
using System.Security;// Required for RunAs capability
using System.Security.Principal;// This needed for WindowsPrincipal
using System.Windows;// This hooks up the rendering capability
using System.Windows.Media;// This hooks up the rendering capability
using System.Windows.Media.Imaging;// This hooks up the rendering capability
using Microsoft.Win32;// used for registry key lookups -_isUserLoggedIn
using BELBELIO.Modules.Tab_Module;
using BELBELIO.RootObjects.Controls;
using BELBELIO.RootObjects.Forms;

namespace BELBELIO.RootObjects.Classes
{
    /// <summary>
    /// Static helpers only. The public static fields below are shared by every window and control
    /// in the process.
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// Indicates whether the application is still loading.
        /// This flag is intended to help other classes, controls, and routines determine
        /// whether events are being triggered as a result of application startup or runtime processes.
        /// </summary>
        public static bool Application_Loading = true;

        /// <summary>
        /// Gets the <see cref="WindowsPrincipal"/> instance of the currently authenticated user.
        /// WindowsPrincipal provides role-based security information about the logged-in Windows user.
        /// </summary>
        public static WindowsPrincipal WindowsPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
        /// <summary>
        /// Provides access to the Main Window instance for the application.
        /// </summary>
        /// <remarks>This static field allows other classes and controls to retrieve the Main Window
        /// instance, avoiding the need to locate it within the visual tree as a DependencyObject.
        /// It serves as a convenient reference for any part of the application that requires interaction with the
        /// primary application window.</remarks>
        public static Main_Window? Main_Window;
        /// <summary>
        /// Represents the primary tab module used to manage and display tabbed content within the
        /// application.
        /// </summary>
        /// <remarks>This static field provides global access to the main tab module throughout the
        /// application. It is typically used to add, remove, or switch between tab pages as part of the application's
        /// navigation and content management. Changes to this module affect the overall tabbed interface for all
        /// interactive content.</remarks>
        public static uc_Tab_Module? Tab_Module;
        /// <summary>
        /// Provides access to the password prompt module used throughout the application.
        /// </summary>
        /// <remarks>The Password_Module field is a static reference to the UI control responsible for
        /// prompting users for password input. This control is commonly used in authentication and secure data
        /// management scenarios within the application.</remarks>
        public static uc_Password_Prompt? Password_Module;
        /// <summary>
        /// Provides access to the collection of application themes managed by the system.
        /// </summary>
        /// <remarks>Use this static instance to enumerate, apply, or customize the themes used throughout
        /// the application. All theme-related operations should use this shared instance to ensure consistency across
        /// the application.</remarks>
        public static Themes_Controller themes = new Themes_Controller();

        #region EXE Information Routines
        /// <summary>
        /// Gets the information about the currently running executable file.
        /// </summary>
        /// <remarks>This property is useful for retrieving metadata about the executable, such as its
        /// full path, directory, or version information. The returned FileInfo object provides access to properties
        /// like <c>FullName</c>, <c>DirectoryName</c>, and <c>Name</c>. The information is available only when the
        /// executable is running.</remarks>
        public static FileInfo get_exeFileInfo()
        {
            FileInfo f = new FileInfo(Environment.ProcessPath ?? "");
            return f;
        }
        /// <summary>
        /// Gets the full path to the directory containing the executing assembly.
        /// </summary>
        /// <remarks>If the assembly is loaded from a network location or as a dynamic assembly, the
        /// returned path may not be suitable for file system operations. The path is based on the location reported by
        /// the runtime and is intended for use with executables running in disk-based environments.</remarks>
        /// <returns>A string containing the absolute path to the directory of the executing assembly. The path does not include
        /// the file name.</returns>
        public static string get_exeFilePath()
        {
            FileInfo f = get_exeFileInfo();
            // DirectoryName is null only for a root path, and that case becomes an empty string
            // here.
            return f.DirectoryName ?? "";
        }
        #endregion
        #region Resource File Management Processes
        /// <summary>
        /// Creates a Uri that references a resource embedded in the currently executing assembly, using the specified
        /// relative image path.
        /// </summary>
        /// <param name="imagepath">The relative path to the image resource within the assembly, specified without a leading slash and using
        /// forward slashes as directory separators. For example, "Resources/logo.png".</param>
        /// <returns>A Uri instance that points to the embedded image resource. The Uri uses the pack application scheme, allowing
        /// it to be used with WPF controls.</returns>
        public static Uri packURI(string imagepath)
        {
            // returns null when no image path is given
            if (imagepath == null || imagepath == "")
                return null;

            // Everything after ";component/" is read as the resource path, so imagepath must not
            // start with a slash. It is appended unchanged.
            string assemblyName = Assembly.GetExecutingAssembly().GetName().Name ?? "";
            var t = new Uri("pack://application:,,,/" + assemblyName + ";component/" + imagepath);
            return t;
        }
        /// <summary>
        /// Loads an image resource from the application's embedded resources or a specified default path.
        /// </summary>
        /// <remarks>This method attempts to load the specified resource image from the application's
        /// embedded resources. If the resource is not found or cannot be loaded, the method attempts to load an image
        /// from the default path. If both attempts fail, the method returns null. This approach allows for graceful
        /// fallback behavior when referencing application images.</remarks>
        /// <param name="path">The relative path to the image resource within the application's embedded resources. This value is case-sensitive
        /// and must correspond to a valid resource path.</param>
        /// <param name="defaultpath">The path to the default image resource to use if the specified resource cannot be found. If not specified or
        /// set to an empty string, a standard error image path is used.</param>
        /// <returns>A BitmapImage object representing the loaded image resource, or null if neither the specified resource nor
        /// the default image can be loaded.</returns>
        public static BitmapImage? getResourceImage(string path, string defaultpath = "")
        {
            if (defaultpath == null || defaultpath == "")
                defaultpath = "RootObjects/Images/error_image.png";

            BitmapImage? t = null;

            try
            {
                // A null path is passed on as an empty string so that ResourceExists does not
                // throw on ToLowerInvariant.
                if (ResourceExists(path ?? ""))
                {
                    t = new BitmapImage(packURI(path));
                }
                else
                {
                    t = new BitmapImage(packURI(defaultpath));
                }
            }
            catch(Exception ) { }
            // Any failure while creating either bitmap is swallowed and leaves t null, which is
            // the only way this returns null.
            return t;
        }
        /// <summary>
        /// Retrieves the contents of a text resource embedded in the executing assembly as a string.
        /// </summary>
        /// <remarks>If an error occurs while accessing the resource or if the specified resource is not
        /// found, an empty string is returned. This method is useful for accessing embedded plain text resources, such
        /// as configuration files or templates.</remarks>
        /// <param name="path">The relative path to the resource within the assembly, using forward slashes to separate directory and
        /// file names.</param>
        /// <param name="NameSpace">An optional namespace prefix that further qualifies the resource path. If not specified, the resource is
        /// assumed to be located in the root namespace.</param>
        /// <returns>A string containing the full contents of the specified text resource, or an empty string if the resource is
        /// not found or cannot be read.</returns>
        public static string getResourceText(string path, string NameSpace = "")
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                // Manifest resource names use dots for folders. For example, NameSpace "App" and
                // path "Data/help.txt" give "App.Data.help.txt". An empty NameSpace stands for the
                // root namespace.
                string resourceName = (NameSpace == "" ? RootClass.Namespace() : NameSpace) + "." + path.Replace("/", ".");
                using Stream stream = assembly.GetManifestResourceStream(resourceName);
                StreamReader? reader = null;

                if (stream != null)
                    reader = new StreamReader(stream);

                // A missing resource gives a null stream and so an empty string, the same result
                // as a read error. The caller cannot tell the two apart.
                return reader?.ReadToEnd() ?? "";
            }
            catch (Exception) { }

            return "";
        }
        /// <summary>
        /// Determines whether a resource with the specified path exists in the resources of the currently executing
        /// assembly.
        /// </summary>
        /// <remarks>This method is intended for static resources, not dynamically named resources. Use
        /// <see cref="GetResourcePaths"/> to discover available resources.</remarks>
        /// <param name="resourcePath">The path to the resource to check for existence within the resource set.</param>
        /// <returns>true if the specified resource exists in the resources of the currently executing assembly; otherwise,
        /// false.</returns>
        public static bool ResourceExists(string resourcePath)
        {
            var a = Assembly.GetExecutingAssembly();
            return ResourceExists(a, resourcePath);
        }
        /// <summary>
        /// Determines whether a resource with the specified path exists within the given assembly's resources.
        /// </summary>
        /// <param name="assembly">The assembly to search for the specified resource path.</param>
        /// <param name="resourcePath">The path of the resource to check, relative to the root of the assembly. The comparison is
        /// case-insensitive.</param>
        /// <returns>true if the specified resource exists in the assembly; otherwise, false.</returns>
        public static bool ResourceExists(Assembly assembly, string resourcePath)
        {
            // The path is lowercased to match the lowercase keys WPF stores in the ".g" resource
            // set. Contains stops at the first match, which disposes the iterator and runs its
            // finally block.
            return GetResourcePaths(assembly).Contains(resourcePath.ToLowerInvariant());
        }
        /// <summary>
        /// Returns a concatenated string of all resource paths available in the currently executing assembly.
        /// </summary>
        /// <remarks>Each resource path is separated by a newline character. This method is useful for
        /// enumerating embedded resources at runtime. If there are no resources, the returned string will be
        /// empty.</remarks>
        /// <returns>A string containing the list of resource paths found in the executing assembly, each separated by a newline.
        /// Returns an empty string if no resources are present.</returns>
        public static string listResourcePaths()
        {
            string t = "";
            // The keys of the ".g" set are strings, so the cast does not throw. Each name, the
            // last one included, is followed by a newline.
            foreach (var item in GetResourcePaths(Assembly.GetExecutingAssembly()).Cast<string>())
            {
                t += item + Environment.NewLine;
            }

            return t;
        }
        /// <summary>
        /// Retrieves the names of resources defined in the specified assembly.
        /// </summary>
        /// <remarks>The returned enumeration is not thread-safe. If the assembly is being modified
        /// during enumeration, the results may be inconsistent.</remarks>
        /// <param name="assembly">The assembly from which to enumerate resource names.</param>
        /// <returns>An enumerable collection of resource names found in the specified assembly.</returns>
        public static IEnumerable<object> GetResourcePaths(System.Reflection.Assembly assembly)
        {
            // WPF builds XAML and Resource items into a "<AssemblyName>.g" resource. This
            // enumerates that set, not the manifest resources listed by GetManifestResourceNames.
            var originalCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            var resourceManagerName = assembly.GetName().Name + ".g";
            var resourceManager = new ResourceManager(resourceManagerName, assembly);
            try
            {
                // createIfNotExists and tryParents let a culture with no satellite set fall back
                // to the neutral resources built into the assembly.
                var resourceSet = resourceManager.GetResourceSet(originalCulture, true, true);
                if (resourceSet != null)
                {
                    foreach (System.Collections.DictionaryEntry resource in resourceSet)
                    {
                        yield return resource.Key;
                    }
                }
            }
            finally
            {
                // This is an iterator, so none of the body runs until enumeration starts. The
                // release happens only when enumeration finishes or the enumerator is disposed.
                resourceManager.ReleaseAllResources();
            }
        }
        /// <summary>
        /// Retrieves the list of embedded manifest resource names defined in the executing assembly.
        /// </summary>
        /// <remarks>Use this method to enumerate all embedded resources in the current assembly,
        /// including images, text files, and other binary data. This can be helpful for debugging or dynamically
        /// accessing resources at runtime.</remarks>
        /// <returns>A string containing the names of all manifest resources, with each name separated by a newline. Returns an
        /// empty string if no resources are found.</returns>
        public static string GetManifestResourceNames()
        {
            string t = "";
            // These are manifest names such as "App.Data.help.txt", the form getResourceText looks
            // up, not the ".g" keys from listResourcePaths.
            foreach (var item in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                t += item + Environment.NewLine;
            }
            return t;
        }
        #endregion
        #region Application Information Management
        /// <summary>
        /// Gets the title of the currently executing application, optionally including the version number.
        /// </summary>
        /// <remarks>Underscores in the application name are replaced with spaces in the returned
        /// title.</remarks>
        /// <param name="includeVersion">true to include the application's version number in the returned title; otherwise, false.</param>
        /// <returns>A string containing the application's title. If <paramref name="includeVersion"/> is true, the string
        /// also includes the version number.</returns>
        public static string Get_Title(bool includeVersion = false)
        {
            string t = Assembly.GetExecutingAssembly().GetName().Name?.Replace("_", " ") ?? "";
            if (includeVersion)
                return t + " " + Version_Number(true);
            else
                return t;
        }
        /// <summary>
        /// Gets a formatted string containing the current Windows user name, computer name, and application version
        /// number.
        /// </summary>
        /// <remarks>The returned string begins with a blank line and is intended for display or logging
        /// purposes. The format may change in future releases; do not rely on it for programmatic
        /// parsing.</remarks>
        /// <returns>A string that includes the user name, computer name, and application version number. The string starts with
        /// an empty line.</returns>
        public static string Version_Information()
        {
            // The text starts with a newline, so it can be appended straight after other text and
            // begins on its own line.
            string t = Environment.NewLine +
                "UserName: " + WindowsPrincipal.Identity.Name + Environment.NewLine +
                "Computer Name: " + Environment.MachineName + Environment.NewLine +
                Version_Number(false) + Environment.NewLine;

            return t;
        }
        /// <summary>
        /// Retrieves the version number of the currently executing assembly as a string.
        /// </summary>
        /// <remarks>The format of the returned version string depends on the value of the
        /// <paramref name="Number_Only"/> parameter. If the version information is unavailable, "ND-0.0.0.0" is
        /// returned.</remarks>
        /// <param name="Number_Only">Specifies whether to return only the version number. Set to <see langword="false"/> to include additional
        /// descriptive text with the version number.</param>
        /// <returns>A string containing the version number of the executing assembly. If <paramref name="Number_Only"/> is
        /// <see langword="true"/>, returns only the version number; otherwise, returns a formatted string that includes
        /// additional descriptive text.</returns>
        public static string Version_Number(bool Number_Only = false)
        {
            string t = "";
            string? v = Assembly.GetExecutingAssembly().GetName().Version?.ToString();
            if (v == null)
                v = "ND-0.0.0.0";

            if (Number_Only)
            {
                t = t + v;
            }
            else
            {
                t = "Local Build: " + v;
            }
            return t;
        }
        #endregion
        #region Application Process Management

        /// <summary>
        /// Starts a new process with the specified executable, optional arguments, and impersonation options.
        /// </summary>
        /// <remarks>The process is started with the "runasuser" verb, using the given credentials when supplied.
        /// If that fails and credentials were supplied, the process is started again without them so that the
        /// system prompts for credentials. Failures are reported as notifications.</remarks>
        /// <param name="Process_Name">The name or full path of the executable file to start. Cannot be null or empty.</param>
        /// <param name="Process_Arguments">The command-line arguments to pass to the process. If omitted, no arguments are passed.</param>
        /// <param name="Wait">Not used.</param>
        /// <param name="CurrentUserContext">When true, no process is started; otherwise, false to start the process under
        /// another user context.</param>
        /// <param name="Username">The user name to use when impersonating a specific user account.</param>
        /// <param name="Password">The password for the specified user account when impersonating a specific user.</param>
        /// <returns>A Process object representing the started process, or null if the process could not be started.</returns>
        public static Process? RunAs(string Process_Name, string Process_Arguments = "", bool Wait = false, bool CurrentUserContext = false, string Username = "", SecureString? Password = null)
        {
            Process ? P = null;

            // Local shorthands so every outcome of this method goes through the shared
            // notification controller, at General or Alert_Error level.
            void info(string msgs)
            {
                Notifications_Controller.Notifications.NLA(msgs, Notifications_Controller.Alert_Objects.CE_Alert_Level.General);
            }
            void error(string msgs)
            {
                Notifications_Controller.Notifications.NLA(msgs, Notifications_Controller.Alert_Objects.CE_Alert_Level.Alert_Error);
            }

            // An empty name is reported and returns null before any start information is built.
            if (Process_Name == "")
            {
                info("No File Name Given");
                return null;
            }

            ProcessStartInfo pStartInfo = new ProcessStartInfo(Process_Name)
            {
                UseShellExecute = true,
                Arguments = Process_Arguments
            };

            // Credentials, if provided
            if (Username != "" && Password != null)
            {
                // Credentials are used only when both a user name and a password are given.
                pStartInfo.UserName = Username;
                pStartInfo.Password = Password;
                // Process.Start throws when UserName or Password is set together with
                // UseShellExecute true, so shell execution is switched off here.
                pStartInfo.UseShellExecute = false;
            }

            if (!CurrentUserContext)
            {
                // Run as a different user
                pStartInfo.Verb = "runasuser";

                //Attempt as standard
                bool Success = false;
                // The "runasuser" verb is honoured only through the shell. It therefore takes
                // effect when no credentials were set. With credentials, the logon comes from
                // UserName and Password instead.
                try
                {
                    Process p = new Process { StartInfo = pStartInfo };
                    p.Start();
                    P = p;
                    Success = true;
                }
                catch (Exception ex)
                {
                    // The first failure is reported before any retry, so a later successful
                    // fallback still leaves this error in the log.
                    error(ex.Message);
                    Success = false;
                }

                // Try with username fallback
                if (Success == false && Username != "" && Password != null)
                {
                    try
                    {
                        // Clearing the credentials and restoring shell execution lets the
                        // "runasuser" verb have Windows prompt the user for an account.
                        info("Impersonation failed. Prompting credentials.");

                        pStartInfo.UserName = "";
                        pStartInfo.Password = null;
                        pStartInfo.UseShellExecute = true;

                        Process p = new Process
                        {
                            StartInfo = pStartInfo
                        };
                        p.Start();
                        P = p;
                    }
                    catch (Exception ex)
                    {
                        error(ex.Message);
                    }
                }
            }
            return P;
        }
        /// <summary>
        /// Gets the directory path of the currently executing application's main executable file.
        /// </summary>
        /// <remarks>If the application is not running as a standard executable or the process path is
        /// unavailable, the returned path may be empty. This method is useful for locating the application's
        /// resources or configuration files relative to its main executable.</remarks>
        /// <returns>A string containing the full path to the directory where the application's main executable file is located.
        /// The path does not include the file name.</returns>
        private static string get_rootexePath()
        {
            FileInfo fI = new FileInfo(Environment.ProcessPath ?? Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            return fI.DirectoryName;
        }
        #endregion

        #region Other Helper Routines
        /// <summary>
        /// Sends an email message using the specified SMTP server and mail parameters.
        /// </summary>
        /// <remarks>The message is sent with the default credentials of the current user. Network errors or
        /// invalid email addresses may cause sending to fail. The method does not throw exceptions for common failures;
        /// instead, it returns false.</remarks>
        /// <param name="SMTP_Server">The address of the SMTP server to use for sending the email.</param>
        /// <param name="SMTP_From">The sender's email address. Must be a valid email address.</param>
        /// <param name="SMTP_TO">A semicolon-separated list of recipient email addresses. Each address must be valid.</param>
        /// <param name="SMTP_Subject">The subject line of the email message.</param>
        /// <param name="SMTP_Body">The body content of the email message. Supports plain text and simple HTML; line breaks are converted to &lt;BR&gt; in the email.</param>
        /// <param name="SMTP_CC">An optional CC (carbon copy) email address list. The default is empty.</param>
        /// <param name="SMTP_Port">The port number to use when connecting to the SMTP server. The default is 25.</param>
        /// <param name="SMTP_Attachments">An optional collection of file attachments to include with the email. Can be null if no attachments are needed.</param>
        /// <returns>true if the message was sent; otherwise, false.</returns>
        private static bool Send_SMTP(string SMTP_Server, string SMTP_From, string SMTP_TO, string SMTP_Subject, string SMTP_Body, string SMTP_CC = "", int SMTP_Port = 25, AttachmentCollection? SMTP_Attachments = null)
        {
            // Any exception from building or sending the message ends in a General notification
            // and a false result. Nothing is thrown to the caller.
            try
            {
                MailMessage mailMsg = new MailMessage();

                // Sender
                MailAddress fromAddress = new MailAddress(SMTP_From);
                mailMsg.From = fromAddress;

                // Recipients
                if (SMTP_TO.Contains(';'))
                {
                    // Multiple addresses
                    foreach (string toAddress in SMTP_TO.Split(';'))
                    {
                        // Each piece is added as given. An empty piece, such as one after a
                        // trailing ';', is not a valid address, so Add throws and the method
                        // returns false.
                        mailMsg.To.Add(toAddress);
                    }
                }
                else
                {
                    // Single address
                    mailMsg.To.Add(SMTP_TO);
                }

                // CC Recipients
                if (SMTP_CC != "")
                {
                    // The CC list is added as one string. MailAddressCollection parses it as
                    // comma-separated addresses, not semicolon-separated ones.
                    mailMsg.CC.Add(SMTP_CC);
                }

                // Content
                mailMsg.Subject = SMTP_Subject;
                // The body is sent as HTML, so only "\r\n" pairs become line breaks: "a\r\nb" is
                // sent as "a<BR>b". A lone "\n" renders as plain whitespace, and any '<' in the
                // text is read as markup.
                mailMsg.IsBodyHtml = true;
                SMTP_Body = SMTP_Body.Replace("\r\n", "<BR>");
                mailMsg.Body = SMTP_Body;

                // Attachments
                if (SMTP_Attachments != null)
                {
                    foreach (Attachment ps in SMTP_Attachments)
                    {
                        mailMsg.Attachments.Add(ps);
                    }
                }

                // UseDefaultCredentials authenticates as the current Windows account. No other
                // credentials can be supplied through this method.
                SmtpClient smtp = new SmtpClient
                {
                    Host = SMTP_Server,
                    Port = SMTP_Port,
                    UseDefaultCredentials = true,
                    DeliveryMethod = SmtpDeliveryMethod.Network
                };

                // Send
                smtp.Send(mailMsg);
            }
            catch (Exception ex)
            {
                Notifications_Controller.Notifications.NLA(ex.Message, Notifications_Controller.Alert_Objects.CE_Alert_Level.General);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Determines whether at least one user is currently logged in to the system.
        /// </summary>
        /// <remarks>This method may be useful for determining whether interactive user operations can
        /// proceed, or whether the system is running in a service or headless environment. Windows running in
        /// recovery mode is treated as logged in.</remarks>
        /// <returns>true if a user is currently logged in and interacting with the system; otherwise, false.</returns>
        public static bool _isUserLoggedIn()
        {
            // Default response just in case we are not able to fetch information.
            bool logged = true;
            // logged stays true on any exception, so a failed registry or process query reports a
            // logged-in user.
            try
            {
                // Registry names are case-insensitive, so "CurrentControlset" finds
                // CurrentControlSet. The MiniNT key is present when running under Windows PE.
                if (KeyExists(Registry.LocalMachine, @"SYSTEM\CurrentControlset\Control\MiniNT"))
                    return true; // True for: Windows in recovery mode

                // explorer.exe runs while a user is logged in
                Process[] process = Process.GetProcessesByName("explorer");
                // GetProcessesByName returns matches from every session on the machine, so an
                // explorer process of any user counts.
                if (process.Length == 0)
                    logged = false;
            }
            catch (Exception)
            {
            }
            return logged;
        }
        /// <summary>
        /// Returns a string containing a list of groups to which the current user belongs.
        /// </summary>
        /// <remarks>If a group's security identifier (SID) cannot be translated, the SID is returned
        /// instead of the group name.</remarks>
        /// <returns>A newline-separated string listing each group the current user is a member of. If the user does not belong
        /// to any groups, the returned string will be empty.</returns>
        public static string listGroups()
        {
            string t = "";
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            if (wi.Groups != null)
            {
                foreach (IdentityReference group in wi.Groups)
                {
                    try
                    {
                        // Translate can throw for a SID with no account name. The catch writes the
                        // raw SID instead, so every group still gets a line.
                        IdentityReference identity = group.Translate(typeof(NTAccount));
                        t = t + identity.ToString() + Environment.NewLine;
                    }
                    catch (Exception) { t = t + group?.ToString() + Environment.NewLine; }
                }
            }
            return t;
        }
        /// <summary>
        /// Retrieves the Windows username associated with the specified security identifier (SID).
        /// </summary>
        /// <remarks>If the SID is invalid or cannot be resolved to a username, an empty string is
        /// returned.</remarks>
        /// <param name="SID">The security identifier (SID) to resolve to a username. Cannot be null or empty.</param>
        /// <returns>The username corresponding to the specified SID, or an empty string if the SID is null, empty, or cannot be
        /// translated.</returns>
        private static string getUsernameFromSid(string SID)
        {
            if (string.IsNullOrEmpty(SID)) { return ""; }
            try
            {
                // The SecurityIdentifier constructor throws on malformed SID text, and Translate
                // throws when no account maps to it. Both cases end in "".
                return new System.Security.Principal.SecurityIdentifier(SID).Translate(typeof(System.Security.Principal.NTAccount)).ToString();
            }
            catch (Exception) { } return "";
        }
        /// <summary>
        /// Determines whether the specified registry key exists beneath a given base registry key.
        /// </summary>
        /// <param name="baseKey">The base registry key in which to check for the existence of the subkey.</param>
        /// <param name="subKeyName">The name of the subkey to check for existence beneath the base registry key.</param>
        /// <returns>true if the specified subkey exists under the base registry key; otherwise, false.</returns>
        private static bool KeyExists(RegistryKey baseKey, string subKeyName)
        {
            // OpenSubKey returns null for a missing key. An access failure throws and is left to
            // the caller.
            using RegistryKey? subKey = baseKey.OpenSubKey(subKeyName);
            return (subKey != null);
        }
        /// <summary>
        /// Creates a backup copy of the specified file in a "Backup" subdirectory, appending a timestamp to the
        /// backup's filename.
        /// </summary>
        /// <param name="Backup_File_Name">The full name and path of the file to back up. If the file does not exist, no backup is created.</param>
        public static void backupFile(string Backup_File_Name = "")
        {
            if (Backup_File_Name == "")
            {
                return;
            }

            FileInfo fI;
            // The stamp has one-second resolution in day-month-year order. Two backups of the same
            // file within one second get the same name, and the later copy overwrites the earlier
            // because Copy is called with overwrite true.
            string Time_Stamp = DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss");

            if (File.Exists(Backup_File_Name))
            {
                fI = new FileInfo(Backup_File_Name);
            }
            else
                return;

            // The Backup folder sits beside the source file. For example, "settings.xml" is copied
            // to "Backup\settings.xml.<stamp>.bak".
            if (!Directory.Exists(fI.DirectoryName + @"\Backup"))
                Directory.CreateDirectory(fI.DirectoryName + @"\Backup");

            if (File.Exists(fI.FullName))
                File.Copy(fI.FullName, fI.DirectoryName + $@"\Backup\{fI.Name}.{Time_Stamp}.bak", true);

            // Only reached after the copy step. A missing file or an empty name returns earlier
            // without a notification.
            Notifications_Controller.Notifications.NLA("Backup " + fI.Name + " Created");
        }
        /// <summary>
        /// Generates a unique string based on the current local date and time.
        /// </summary>
        /// <returns>A string containing the current local date and time in yyyyMMddHHmmssfffffff format.</returns>
        public static string getUniqueString()
        {
            // "fffffff" is 100-nanosecond ticks, giving a 21-character string. Calls that read the
            // same DateTime.Now value return the same string.
            return DateTime.Now.ToString("yyyyMMddHHmmssfffffff");
        }
        /// <summary>
        /// Renders the visual content of a WPF UIElement into a RenderTargetBitmap image.
        /// </summary>
        /// <remarks>If an error occurs during rendering, an error dialog is displayed and null is
        /// returned. The image uses the width and height of the element's RenderSize.</remarks>
        /// <param name="source">The WPF UIElement whose rendered content will be captured as an image.</param>
        /// <returns>A RenderTargetBitmap containing a snapshot of the specified UIElement's visual content, or null if rendering
        /// fails.</returns>
        public static RenderTargetBitmap? CaptureUIElement(UIElement source)
        {
            try
            {
                // The bitmap and the rectangle both use the element's own size.
                double width = source.RenderSize.Width;
                double height = source.RenderSize.Height;
                // Sizes are truncated to whole pixels (100.7 becomes 100). 96 DPI maps one
                // device-independent unit to one pixel, and RenderTargetBitmap takes only Pbgra32.
                // A zero size makes the constructor throw, which lands in the catch.
                RenderTargetBitmap renderTargetBitmap = new RenderTargetBitmap((int)width, (int)height, 96d, 96d, PixelFormats.Pbgra32);
                // Painting through a VisualBrush at (0,0) captures the element without the offset
                // it has inside its parent, which rendering the element directly would include.
                VisualBrush sourceBrush = new VisualBrush(source);
                DrawingVisual drawingVisual = new DrawingVisual();
                using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                {
                    drawingContext.DrawRectangle(sourceBrush, null, new Rect(new System.Windows.Point(0, 0),
                        new System.Windows.Point(width, height)));
                }
                renderTargetBitmap.Render(drawingVisual);

                return renderTargetBitmap;
            }
            catch (Exception ex)
            {
                // The error is shown in a dialog, so this must be called on the UI thread. null is
                // returned once the dialog is closed.
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Applies the WS_EX_TRANSPARENT extended window style to the specified window, making it transparent to mouse
        /// and keyboard input.
        /// </summary>
        /// <param name="hwnd">The handle to the window to which the WS_EX_TRANSPARENT style will be applied. Must be a valid window
        /// handle.</param>
        public static void SetWindowExTransparent(IntPtr hwnd)
        {
            uint extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);
            // The OR keeps every existing extended style and only adds WS_EX_TRANSPARENT, so a
            // second call changes nothing more.
            SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | (uint)WS_EX_TRANSPARENT);
        }
        private const int WS_EX_TRANSPARENT = 0x20;
        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
        private const int GWL_EXSTYLE = -20;
        /// <summary>
        /// Searches for the specified file in the application directory, the executable's directory, the current
        /// directory, and optionally in the user's personal and temporary folders, returning the full path if found.
        /// </summary>
        /// <remarks>The method checks several locations in the following order unless otherwise
        /// specified: the application directory, the current directory, the personal documents folder, the temporary
        /// folder, and finally returns the original filename if no file is found. If multiple files with the same name
        /// exist in different locations, the method returns the first match according to the search order.</remarks>
        /// <param name="fileName">The name of the file to locate, including any relevant file extension.</param>
        /// <param name="includePersonal">true to include the user's personal documents folder in the search; otherwise, false. The default is false.</param>
        /// <param name="includeTemp">true to include the system's temporary folder in the search; otherwise, false. The default is false.</param>
        /// <param name="includeSearchInResponse">true to return the original filename if the file is not found; otherwise, false. The default is true.</param>
        /// <returns>The full path to the specified file, or the original filename if the file is not found and
        /// includeSearchInResponse is true; otherwise, an empty string if not found and includeSearchInResponse is false.</returns>
        public static string FindFilePath(string fileName, bool includePersonal = false, bool includeTemp = false, bool includeSearchInResponse = true)
        {
            // Locations are tried in this order and the first hit wins: the executing assembly
            // folder, the process folder, the current directory, then Documents and TEMP when
            // asked.
            string response = "";
            // exe or dll directory
            if (response == "")
            {
                try
                {
                    // Assembly.Location is empty in a single-file app, and FileInfo rejects an
                    // empty path. The try lets the search go on to the next location.
                    FileInfo fI = new FileInfo(Assembly.GetExecutingAssembly().Location);
                    if (File.Exists($@"{fI.Directory}\{fileName}"))
                    {
                        response = $@"{fI.Directory}\{fileName}";
                    }
                }
                catch { }
            }
            // exe directory
            if (response == "")
            {
                try
                {
                    FileInfo fI = new FileInfo(Environment.ProcessPath ?? "");
                    if (File.Exists($@"{fI.Directory}\{fileName}"))
                    {
                        response = $@"{fI.Directory}\{fileName}";
                    }
                }
                catch { }
            }
            // current working directory
            if (response == "")
            {
                try
                {
                    // A relative name resolves against the current directory here, and an absolute
                    // name is matched as it is. Only this branch returns a normalised full path.
                    if (File.Exists(fileName))
                    {
                        response = Path.GetFullPath(fileName);
                    }
                }
                catch { }
            }
            // personal documents
            if (response == "" && includePersonal)
            {
                string personal = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                if (File.Exists($@"{personal}\{fileName}"))
                {
                    response = $@"{personal}\{fileName}";
                }
            }
            // temporary directory
            if (response == "" && includeTemp)
            {
                if (File.Exists(Environment.GetEnvironmentVariable("TEMP") + @"\" + fileName))
                {
                    response = Environment.GetEnvironmentVariable("TEMP") + @"\" + fileName;
                }
            }
            // Just in case response
            if (response == "" && includeSearchInResponse)
            {
                // The bare name comes back on a miss, so a caller needs its own File.Exists check
                // to tell a miss from a hit.
                response = fileName;
            }

            return response;
        }
        #endregion
    }
}
