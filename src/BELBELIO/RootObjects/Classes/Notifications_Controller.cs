using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static BELBELIO.RootObjects.Classes.Notifications_Controller.Alert_Objects;

namespace BELBELIO.RootObjects.Classes
{
    /// <summary>
    /// Provides controls for managing and processing notification alerts and log updates in the application.
    /// </summary>
    /// <remarks>Use this class to add notification alerts, update application logs, and display system notifications. The class supports
    /// event-driven handling of new notification alerts through the New_Notification_Alert event. Log file writes are
    /// started asynchronously. This class is typically used for
    /// centralized alert and log management across the application.</remarks>
    public class Notifications_Controller
    {
        /// <summary>
        /// CS_Alert_Object is a struct, so the args carry their own copy of the alert.
        /// </summary>
        public class Alert_EventArgs : EventArgs
        {
            public CS_Alert_Object Notification_Alert_Object { get; set; }
        }

        /// <summary>
        /// Raised after the alert is logged, on whatever thread called NotificationWindow_Log_Add;
        /// WriteFile's timeout raises it from a pool thread. Handlers that update controls must
        /// marshal to the dispatcher.
        /// </summary>
        public event EventHandler<Alert_EventArgs>? New_Notification_Alert;
        private void Application_Log_Update(CS_Alert_Object cS_Alert)
        {
            // The log line is "<timestamp>: <text>", with the timestamp in the current culture's
            // default format.
            string alert = cS_Alert.timeStamp.ToString() + ": " + cS_Alert.Alert_Text;
            // Newest entries go first. The cap is checked against the old length, so the text can
            // pass 9000 once, and the next call keeps only the first 9000 characters, dropping the
            // oldest. Example: 8990 characters plus a 40-character entry and "\r\n" stay as 9032,
            // and the following entry trims back to 9000. The lock keeps an entry logged from
            // WriteFile's pool thread from being lost to one logged at the same time.
            lock (Application_Logs_Lock)
            {
                if (Application_Logs.Length > 9000)
                {
                    Application_Logs = (alert + "\r\n" + Application_Logs).Substring(0, 9000);
                }
                else
                {
                    Application_Logs = alert + "\r\n" + Application_Logs;
                }
            }

            if (cS_Alert.writeLogFile)
            {
                // Example: title "My Tool" gives "My_Tool.log" beside the executable. The write is
                // not awaited, so the caller continues while the append runs on a pool thread.
                WriteFileAsync(Common.get_exeFilePath() + @"\" + Common.Get_Title().Replace(" ", "_") + ".log", alert + "\r\n");
            }
        }
        /// <summary>
        /// Newest-first text of recent alerts, kept near 9000 characters by Application_Log_Update.
        /// </summary>
        public string Application_Logs = "";
        private readonly object Application_Logs_Lock = new object();
        /// <summary>
        /// Represents the global notification controller used to manage and display application notifications
        /// throughout the system.
        /// </summary>
        /// <remarks>Use this shared instance to add, update, or remove notifications from the user
        /// interface. All notifications should be managed through this controller to ensure a consistent notification
        /// experience across the application.</remarks>
        public static Notifications_Controller Notifications = new Notifications_Controller();


        /// <summary>
        /// Asynchronously writes the specified text content to a file at the given location.
        /// </summary>
        /// <remarks>If the file does not exist, it will be created. If the file exists, the content is
        /// appended to the end of the file. The returned task completes when the file has been fully written.</remarks>
        /// <param name="vFullName">The full path and name of the file to write to. Cannot be null or empty.</param>
        /// <param name="vOutputText">The text content to write to the specified file. Cannot be null.</param>
        /// <returns>A task that represents the asynchronous file write operation.</returns>
        public async Task WriteFileAsync(string vFullName, string vOutputText)
        {
            // Only moves the blocking WriteFile, with its retry loop of about 30 seconds, off the
            // calling thread.
            await Task.Run(() =>
            {
                WriteFile(vFullName, vOutputText);
            });
        }
        /// <summary>
        /// Appends the specified text to a file, creating the directory if it does not exist and logging an error if the
        /// operation fails within the allotted time.
        /// </summary>
        /// <remarks>If the directory for the specified file does not exist, it is created automatically.
        /// The method attempts to write to the file repeatedly if a transient error occurs, and will stop after 30
        /// seconds, logging an error notification if the file cannot be written. This method does not provide
        /// asynchronous behavior and may block for up to 30 seconds in error scenarios.</remarks>
        /// <param name="vFullName">The full path and name of the file to which the text will be appended. Cannot be null or empty.</param>
        /// <param name="vOutputText">The text to append to the specified file. Cannot be null.</param>
        public void WriteFile(string vFullName, string vOutputText)
        {
            FileInfo fI = new FileInfo(vFullName);
            string directoryName = fI.DirectoryName ?? "";
            Stopwatch stopwatch = Stopwatch.StartNew();
            string Return_Text = "";

            // Ensure output directory exists
            if (!Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            bool file_written;
            do
            {
                try
                {
                    // Append text to the file
                    File.AppendAllText(vFullName, vOutputText);
                    file_written = true;  //sucess, end loop
                }
                catch (Exception ex)
                {
                    file_written = false; //continue to trow process
                    Return_Text = ex.Message;
                }

                // The timeout is checked after each failed attempt and before the pause, so a locked
                // file is tried about once a second for just over 30 seconds.
                if (file_written == false && stopwatch.ElapsedMilliseconds > 30000)
                {
                    // writeLogFile is false so that reporting the failure does not queue another
                    // append to the same file and start another 30-second retry loop.
                    NotificationWindow_Log_Add(Return_Text, CE_Alert_Level.General_Error, "BELBELIO Notification Toast", null, false, false);
                    stopwatch.Stop();
                    break;
                }
                // There is no pause after a success, so the normal path writes once and returns.
                if (file_written == false)
                {
                    // Pause for 1 second between attempts
                    Thread.Sleep(1000);
                }
            } while (file_written == false); // Continue until the file is written or timeout
        }
        /// <summary>
        /// Adds a new notification alert with the specified text and severity level to the notification log, and
        /// optionally displays it in the user interface.
        /// </summary>
        /// <remarks>If a non-null Alert_Object is provided, it is associated with the notification for
        /// use by subscribed handlers. Setting showToast to true will trigger a visual notification to the user. Log
        /// entries can be excluded from the log file by setting writeLogFile to false.</remarks>
        /// <param name="Alert_Text">The text message to display in the notification alert. Leading and trailing whitespace is automatically
        /// removed.</param>
        /// <param name="AlertLevel">The severity level of the notification alert. Determines how the notification is presented to the user.</param>
        /// <param name="Title">The title to display for the notification. If not specified, a default title is used.</param>
        /// <param name="Alert_Object">An optional object associated with the alert, which can be used to pass additional context or metadata.</param>
        /// <param name="showToast">true to display a user interface toast notification; otherwise, false.</param>
        /// <param name="writeLogFile">true to write the notification to the log file; otherwise, false.</param>
        public void NotificationWindow_Log_Add(
            string Alert_Text,
            CE_Alert_Level AlertLevel,
            string Title = "BELBELIO Notification Toast",
            object? Alert_Object = null,
            bool showToast = false,
            bool writeLogFile = true)
        {
            CS_Alert_Object cS_Alert = new CS_Alert_Object();
            // Trim throws on a null text. NLA's default of "" covers callers that leave the text
            // out.
            Alert_Text = Alert_Text.Trim();
            cS_Alert.Title = Title;
            cS_Alert.Alert_Text = Alert_Text;
            cS_Alert.AlertLevel = AlertLevel;
            cS_Alert.showToast = showToast;
            cS_Alert.writeLogFile = writeLogFile;
            cS_Alert.timeStamp = System.DateTime.Now;
            if (Alert_Object != null)
            {
                cS_Alert.Alert_Object = Alert_Object;
            }

            if (cS_Alert.showToast)
            {
                Show_Windows_Toast(cS_Alert);
            }
            // The entry is logged before the event is raised, so handlers reading Application_Logs
            // already see it.
            Application_Log_Update(cS_Alert);
            OnNewNotification(new Alert_EventArgs() { Notification_Alert_Object = cS_Alert});
        }
        /// <summary>
        /// Shorthand for <see cref="NotificationWindow_Log_Add"/> with defaults for every parameter.
        /// </summary>
        /// <param name="Alert_Text">The text message to display in the notification alert.</param>
        /// <param name="AlertLevel">The severity level of the notification alert.</param>
        /// <param name="Title">The title to display for the notification.</param>
        /// <param name="Alert_Object">An optional object associated with the alert.</param>
        /// <param name="showToast">true to display a user interface toast notification; otherwise, false.</param>
        /// <param name="writeLogFile">true to write the notification to the log file; otherwise, false.</param>
        public void NLA(
            string Alert_Text = "",
            CE_Alert_Level AlertLevel = CE_Alert_Level.General,
            string Title = "BELBELIO Notification Toast",
            object? Alert_Object = null,
            bool showToast = false,
            bool writeLogFile = true)
        {
            // With every default, the alert is General level, shows no toast and is written to the
            // log file.
            NotificationWindow_Log_Add(Alert_Text, AlertLevel, Title, Alert_Object, showToast, writeLogFile);
        }
        /// <summary>
        /// Notifies listeners when a new notification alert occurs.
        /// </summary>
        /// <param name="NewAlert">The event data containing information about the new notification alert.</param>
        protected virtual void OnNewNotification(Alert_EventArgs NewAlert)
        {
            // The null-conditional reads the delegate once, so a handler unsubscribing between the
            // check and the call does not cause a null reference.
            New_Notification_Alert?.Invoke(this, NewAlert);
        }
        /// <summary>
        /// Displays a Windows toast notification based on the specified alert object.
        /// </summary>
        /// <param name="NA">The alert object containing the information to display in the toast notification.</param>
        private static void Show_Windows_Toast(CS_Alert_Object NA)
        {
        }
        /// <summary>
        /// Creates a UI container that displays a text alert with an associated icon and timestamp tooltip.
        /// </summary>
        /// <param name="cS_Alert">The alert object containing the text to display, the alert level that determines the icon, and the timestamp
        /// for the tooltip.</param>
        /// <returns>A <see cref="UIElement"/> representing the formatted alert, including the alert text, an icon based on the
        /// alert level, and a timestamp tooltip.</returns>
        public static UIElement Create_Text_Object(CS_Alert_Object cS_Alert)
        {
            // No width is set, so the text wraps within whatever width the parent panel gives it.
            TextBlock t = new TextBlock()
            {
                Background = Brushes.Transparent,
                Text = cS_Alert.Alert_Text,
                Margin = new Thickness(2),
                TextWrapping = TextWrapping.Wrap
            };
            Image? i;
            // Each listed level has its own icon. General, and any value not listed, uses
            // notes.png. getResourceImage falls back to its error image when a file is missing.
            switch (cS_Alert.AlertLevel)
            {
                case CE_Alert_Level.General_Error:
                    i = new Image()
                    {
                        Height = 20,
                        Width = 20,
                        Source = Common.getResourceImage("RootObjects/Images/notes_warning.png")
                    };
                    break;
                case CE_Alert_Level.Alert_Error:
                    i = new Image()
                    {
                        Height = 20,
                        Width = 20,
                        Source = Common.getResourceImage("RootObjects/Images/warning.png")
                    };
                    break;
                case CE_Alert_Level.Security_Warning:
                    i = new Image()
                    {
                        Height = 20,
                        Width = 20,
                        Source = Common.getResourceImage("RootObjects/Images/security_warning.png")
                    };
                    break;
                case CE_Alert_Level.Security_Error:
                    i = new Image()
                    {
                        Height = 20,
                        Width = 20,
                        Source = Common.getResourceImage("RootObjects/Images/security.png")
                    };
                    break;
                default:
                    i = new Image()
                    {
                        Height = 20,
                        Width = 20,
                        Source = Common.getResourceImage("RootObjects/Images/notes.png")
                    };
                    break;
            }

            var p = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };
            // The icon is added before the text, so it appears on the left.
            p.Children.Add(i);
            p.Children.Add(t);
            p.Margin = new Thickness(2);
            p.ToolTip = cS_Alert.timeStamp.ToString();

            return p;
        }

        public static class Alert_Objects
        {
            /// <summary>
            /// Each value selects an icon in Create_Text_Object, and General_Error and Alert_Error
            /// select the notification levels used by WriteFile and RunAs.
            /// </summary>
            public enum CE_Alert_Level
            {
                General,
                General_Error,
                Alert_Error,
                Security_Error,
                Security_Warning
            }
            /// <summary>
            /// This is a value type, so every assignment, including into Alert_EventArgs, copies
            /// all fields. The object held in Alert_Object is shared, not copied.
            /// </summary>
            public struct CS_Alert_Object
            {
                public DateTime timeStamp;
                public string Title;
                public string Alert_Text;
                public bool showToast;
                public bool writeLogFile;
                public CE_Alert_Level AlertLevel;
                private Object? alert_Object;
                public object? Alert_Object
                {
                    get { return alert_Object; }
                    set
                    {
                        alert_Object = value;
                    }
                }
            }
        }
    }
}
