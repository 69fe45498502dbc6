/*
 * Builds a plain-text report about one file, chosen by drag and drop or a browse dialog, and shows
 * it in the page's output box. The chosen path is stored in FullFilePath and handed to a fresh
 * BackgroundWorker, whose DoWork runs GetFileInfo off the UI thread; the completed handler then
 * puts the report or the error message into the output box. GetFileInfo gathers version data, or
 * Windows Installer properties for .msi files, then dates, size, three hashes and signing
 * certificate details. Saving the report, launching the external tool and exporting icons all
 * reuse the last stored path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using WixToolset.Dtf.WindowsInstaller;
using Environment = System.Environment;
using RootObjects = BELBELIO.RootObjects;
using System.Runtime.InteropServices;

namespace FileInfoBuilder.Modules.FileInfoBuilderModule;

/// <summary>
///     Interaction logic for FileInfoBuilderControl.xaml
/// </summary>
public partial class FileInfoBuilderControl : Page
{
    /// <summary>
    /// Last path sent for analysis; stays empty until a file is dropped or browsed, and is used by
    /// the save, launch and icon handlers.
    /// </summary>
    private string FullFilePath = "";
    /// <summary>
    /// The worker building the report for the last file chosen. An older worker that finishes after
    /// it is ignored, so its report does not replace the newer one.
    /// </summary>
    private BackgroundWorker FileProcessor;

    public FileInfoBuilderControl()
    {
        InitializeComponent();
        if (RootObjects.Classes.Common.Main_Window != null)
            RootObjects.Classes.Common.Main_Window.Height = 400;
    }

    private void File_Drop(object sender, DragEventArgs e)
    {
        Get_Detections(e);
    }

    private void Get_Detections(DragEventArgs e)
    {
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
        {
            // Only the first of several dropped files is analysed.
            var FilePath = ((string[])e.Data.GetData(DataFormats.FileDrop))[0];
            GetFileInfoThread(FilePath);
        }
    }

    private void GetFileInfoThread(string FilePath)
    {
        FullFilePath = FilePath;
        // The output is cleared and the loading bar shown on the UI thread before the worker
        // starts, so old text never sits beside a new run.
        Detections_Output.Text = "";
        LoadingBar.SetVisibility = Visibility.Visible;
        // A new worker per request, because RunWorkerAsync throws while a worker is still busy;
        // the old one keeps running and its result is dropped by the completed handler.
        FileProcessor = new BackgroundWorker();
        FileProcessor.DoWork += FileProcessor_DoWork;
        FileProcessor.RunWorkerCompleted += FileProcessor_RunWorkerCompleted;
        FileProcessor.RunWorkerAsync(FilePath);
    }

    private void FileProcessor_DoWork(object sender, DoWorkEventArgs e)
    {
        var FilePath = e.Argument as string;
        // Runs on a thread-pool thread, so GetFileInfo touches only the path and never the page's
        // controls.
        e.Result = GetFileInfo(FilePath);
    }


    private void FileProcessor_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (sender != FileProcessor) return;
        // RunWorkerCompleted is raised back on the UI thread, which is why the controls can be set
        // here directly.
        LoadingBar.SetVisibility = Visibility.Collapsed;
        // Reading e.Result after GetFileInfo threw would throw again, so its message is shown instead.
        Detections_Output.Text = e.Error != null ? e.Error.Message : e.Result as string;
    }

    /// <summary>
    /// A blank path gives an empty report. A missing or unreadable file makes the version and hash
    /// calls throw; the worker hands the exception to RunWorkerCompleted, which shows its message.
    /// </summary>
    private string GetFileInfo(string FilePath)
    {
        if (string.IsNullOrWhiteSpace(FilePath)) return "";
        var FI = new FileInfo(FilePath);
        var FVI = FileVersionInfo.GetVersionInfo(FilePath);
        var Output = "";
        Output += "Path: " + FI.FullName + Environment.NewLine;

        // The comparison is case-insensitive, so "Setup.MSI" also takes the installer branch.
        if (FI.Extension.ToLower() != ".msi")
        {
            Output += "CompanyName: " + FVI.CompanyName + Environment.NewLine;
            Output += "Comments: " + FVI.Comments + Environment.NewLine;
            // Joins the four numeric parts, e.g. 10, 0, 19041 and 1 give "10.0.19041.1",
            // independent of how the FileVersion string is written.
            Output += $"MMBP File Version: {FVI.FileMajorPart}.{FVI.FileMinorPart}.{FVI.FileBuildPart}.{FVI.FilePrivatePart}{Environment.NewLine}";
            Output += "File Version: " + FVI.FileVersion + Environment.NewLine;
            Output += "Product Version: " +
                      FVI.ProductVersion?.Replace(",", ".") + Environment.NewLine;
        }
        else
        {
            // An .msi that cannot be opened leaves this null, and each lookup below then prints
            // the "#DNF#" placeholder instead of failing the report.
            Database MSI_Database = null;
            try
            {
                MSI_Database = new Database(FilePath, DatabaseOpenMode.ReadOnly);
            }
            catch
            {
                // ignored
            }

            Output += $"CompanyName: {GetMSIInfo(MSI_Database, "Manufacturer")}{Environment.NewLine}";
            Output += $"Comments: {GetMSIInfo(MSI_Database, "Comments")}{Environment.NewLine}";
            Output += $"Product Version: {GetMSIInfo(MSI_Database, "ProductVersion")}{Environment.NewLine}";
            Output += $"Product GUID: {GetMSIInfo(MSI_Database, "ProductCode")}{Environment.NewLine}";
            Output += $"Upgrade GUID: {GetMSIInfo(MSI_Database, "UpgradeCode")}{Environment.NewLine}";
            Output +=
                $"InstalledProductName: {GetMSIInfo(MSI_Database, "InstalledProductName")}{Environment.NewLine}";
            // Closed only after all six lookups, since each of them queries the same open
            // database.
            MSI_Database?.Dispose();
        }

        Output += $"CreationTime: {FI.CreationTime} - (UTC: {FI.CreationTimeUtc}){Environment.NewLine}";
        Output += $"LastWriteTime: {FI.LastWriteTime} - (UTC: {FI.LastWriteTimeUtc}){Environment.NewLine}";
        Output += $"LastAccessTime: {FI.LastAccessTime} - (UTC: {FI.LastAccessTimeUtc}){Environment.NewLine}";
        // Integer division truncates: 1,500,000 bytes gives 1464 KB and 1 MB.
        Output +=
            $"Size (B): {FI.Length} - Size (KB): {FI.Length / 1024} - Size (MB): {FI.Length / 1024 / 1024}{Environment.NewLine}";
        // Each hash reopens and reads the whole file, so a large file is read three times here.
        Output += "MD5 Hash: " + MD5Hash(FilePath) + Environment.NewLine;
        Output += "SHA256 Hash: " + SHA256Hash(FilePath) + Environment.NewLine;
        Output += "SHA256 Checksum: " + SHA256CheckSum(FilePath) + Environment.NewLine;

        // Certificate errors are caught inside the call, so this line never stops the report.
        Output += GetDigitalSignatureInformation(FilePath) + Environment.NewLine;

        return Output;
    }

    /// <summary>
    /// Returns object because ExecuteScalar does, and the interpolated strings format whatever
    /// comes back; "#DNF#" marks a missing database or property.
    /// </summary>
    private static object GetMSIInfo(Database MSI_Database, string MSIProperty)
    {
        const string NoRecord = "#DNF#";

        if (MSI_Database == null) return NoRecord;

        // ExecuteQuery returns the whole Property table as one flat list of names and values, and
        // the name must be in it before the parameterised lookup runs.
        if (MSI_Database.ExecuteQuery("SELECT `Property`, `Value` FROM `Property`").Contains(MSIProperty))
            using (var Parameters = new Record(MSIProperty))
                return MSI_Database.ExecuteScalar("SELECT `Value` FROM `Property` WHERE `Property` = ?", Parameters);

        return NoRecord;
    }

    private string MD5Hash(string filename)
    {
        using (var md5 = MD5.Create())
        {
            using (var stream = File.OpenRead(filename))
            {
                // Lowercase hex without dashes, 32 characters for an MD5 digest.
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
            }
        }
    }

    public string SHA256Hash(string file)
    {
        using (FileStream stream = File.OpenRead(file))
        {
            using var sha = SHA256.Create();
            // Uppercase hex, 64 characters; the checksum below is the same digest in Base64.
            return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "").ToUpperInvariant();
        }
    }

    public string SHA256CheckSum(string filePath)
    {
        using (var sha = SHA256.Create())
        {
            using (var fileStream = File.OpenRead(filePath))
            {
                // Base64 of the 32-byte digest, 44 characters including padding.
                return Convert.ToBase64String(sha.ComputeHash(fileStream));
            }
        }
    }

    public static string GetDigitalSignatureInformation(string filePath)
    {
        var Output = "";
        try
        {
            // A file the constructor cannot read as a certificate or signed file throws, and the
            // catch writes the exception message into the report instead.
            var cert = new X509Certificate2(File.ReadAllBytes(filePath));
            if (cert != null)
            {
                Output += "Digital Certificate: True" + Environment.NewLine;
                Output += "    Issuer: " + cert.Issuer + Environment.NewLine;
                Output += "    Subject: " + cert.Subject + Environment.NewLine;
                Output +=
                    $"    Signature Algorithm: {cert.SignatureAlgorithm.FriendlyName} [{cert.SignatureAlgorithm.Value}]{Environment.NewLine}";
                Output += $"    Valid from: {cert.NotBefore}{Environment.NewLine}";
                Output += $"    Valid to: {cert.NotAfter}{Environment.NewLine}";
                // No newline after the thumbprint, because GetFileInfo appends one after this
                // block.
                Output += "    Thumbprint: " + cert.Thumbprint;
            }
            else
                Output += "Digital Certificate: False" + Environment.NewLine;
        }
        catch (Exception ex)
        {
            Output += "Digital Certificate: Error " + ex.Message + " " + Environment.NewLine;
        }

        return Output;
    }

    private void Browse_Source_File(object sender, RoutedEventArgs e)
    {
        // CheckFileExists limits the choice to existing files, so the analysis starts with a real
        // path.
        var _BrowseSource = new OpenFileDialog
        {
            Title = "Browse Source File",
            CheckFileExists = true,
            CheckPathExists = true
        };
        if (_BrowseSource.ShowDialog() == true)
        {
            var FilePath = _BrowseSource.FileName;
            GetFileInfoThread(FilePath);
        }
    }

    private void Detections_Output_PreviewDragOver(object sender, DragEventArgs e)
    {
        // Marking the preview drag events handled keeps the text box's own drag handling from
        // refusing a file, so the drop reaches File_Drop.
        e.Handled = true;
    }

    private void Detections_Output_PreviewDragEnter(object sender, DragEventArgs e)
    {
        e.Handled = true;
    }

    private void SaveFI(object sender, RoutedEventArgs e)
    {
        // Defaults to the analysed path plus ".txt", e.g. C:\a\setup.exe becomes
        // C:\a\setup.exe.txt; CheckFileExists is off so a new name can be typed.
        var _BrowseSaveFile = new OpenFileDialog
        {
            Title = "Browse Save File",
            CheckFileExists = false,
            CheckPathExists = true,
            FileName = FullFilePath + ".txt"
        };
        if (_BrowseSaveFile.ShowDialog() == true)
        {
            if (File.Exists(_BrowseSaveFile.FileName)) File.Delete(_BrowseSaveFile.FileName);
            // Saves what the output box shows, including an error message if the last run failed.
            File.WriteAllText(_BrowseSaveFile.FileName, Detections_Output.Text);
        }
    }

    private void SendITW(object sender, RoutedEventArgs e)
    {
        var ITWBin = GetITWBin();
        // Runs only when both the tool and the last analysed file exist, so nothing starts before
        // a file is chosen.
        if (File.Exists(ITWBin) && File.Exists(FullFilePath))
        {
            // The path is quoted so spaces survive as one argument; disposing the Process object
            // at the end releases its handle but leaves the started program running.
            using var TProcess = new Process
            {
                StartInfo =
                {
                    FileName = ITWBin, Arguments =
                        "\"" + FullFilePath + "\""
                },
                EnableRaisingEvents = true
            };
            TProcess.Start();
        }
    }

    [DllImport("shell32.dll", CharSet = CharSet.Auto)]
    public static extern uint ExtractIconEx(string lpszFile, int nIconIndex, [Out] IntPtr[] phiconLarge,
        [Out] IntPtr[] phiconSmall, [In] uint nIcons);

    [DllImport("user32.dll")]
    public static extern int DestroyIcon(IntPtr hIcon);

    private void Page_Loaded(object sender, RoutedEventArgs e)
    {
        // The button appears only if the tool is found when the page loads; it is not checked
        // again later.
        if (File.Exists(GetITWBin())) SendITWB.Visibility = Visibility.Visible;
    }

    private string GetITWBin()
    {
        // Tries four executable names in order and keeps the first non-empty result.
        var Output = RootObjects.Classes.Common.FindFilePath("BELBELIO_IntuneWinBuilder_UI.exe", includeSearchInResponse: false);
        if (Output == null || Output == "") Output = RootObjects.Classes.Common.FindFilePath("IntuneWinBuilder_UI.exe", includeSearchInResponse: false);
        if (Output == null || Output == "") Output = RootObjects.Classes.Common.FindFilePath("STCMIWBUI.exe", includeSearchInResponse: false);
        if (Output == null || Output == "") Output = RootObjects.Classes.Common.FindFilePath("IWBUI.exe", includeSearchInResponse: false);
        // A null result becomes an empty string, so File.Exists callers get a plain "not found".
        Output ??= "";
        return Output;
    }

    public static void ExtractIcons(string filePath)
    {
        // Create the output directory if it doesn't exist
        var FolderName = Path.Combine(Path.GetDirectoryName(filePath) ?? @"C:\Temp", "Icons");

        // Icons are written into an "Icons" folder beside the file, falling back to C:\Temp\Icons
        // when the path has no directory part.
        if (!Directory.Exists(FolderName)) Directory.CreateDirectory(FolderName);

        // Get the number of icons in the file
        var iconCount = ExtractIconEx(filePath, -1, null, null, 1);

        if (iconCount > 0)
        {
            // Extract the icons
            var largeIconHandles = new IntPtr[iconCount];
            var smallIconHandles = new IntPtr[iconCount];

            // Fills both arrays with native icon handles, one large and one small per icon.
            ExtractIconEx(filePath, 0, largeIconHandles, smallIconHandles, iconCount);

            var LargeIcons = new System.Drawing.Icon[iconCount];
            var SmallIcons = new System.Drawing.Icon[iconCount];

            for (var i = 0; i < iconCount; i++)
            {
                if (largeIconHandles != null)
                {
                    // Clone gives a managed copy, so the native handle can be destroyed afterwards
                    // without breaking the saved icon.
                    LargeIcons[i] = System.Drawing.Icon.FromHandle(largeIconHandles[i]).Clone() as System.Drawing.Icon;
                    // Files are numbered by icon index, e.g. Icon0.ico and SmallIcon0.ico, and are
                    // overwritten on a repeat export.
                    using (var Bitmap = LargeIcons[i].ToBitmap()) Bitmap.Save($"{FolderName}\\Icon{i}.ico");
                    LargeIcons[i].Dispose();
                    DestroyIcon(largeIconHandles[i]); // Clean up
                }

                if (smallIconHandles != null)
                {
                    SmallIcons[i] = System.Drawing.Icon.FromHandle(smallIconHandles[i]).Clone() as System.Drawing.Icon;
                    using (var Bitmap = SmallIcons[i].ToBitmap()) Bitmap.Save($"{FolderName}\\SmallIcon{i}.ico");
                    SmallIcons[i].Dispose();
                    DestroyIcon(smallIconHandles[i]); // Clean up
                }
            }
        }
    }

    private void SaveIcons(object sender, RoutedEventArgs e)
    {
        // Exports icons from the last analysed file, not from anything shown in the output box.
        ExtractIcons(FullFilePath);
    }
}
