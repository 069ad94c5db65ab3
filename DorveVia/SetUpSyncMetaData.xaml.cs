/*
 * Prefills its fields from the sync tool's globals and lets the user log in and pick datasource
 * folders. On OK it checks the inputs, stores them in the globals, and writes SetUpInfo.txt plus
 * empty metadata and log files. The showSetup flag ties the window to program exit: Window_Closed
 * shuts the application down while the flag is still set. Only a successful OK clears the flag
 * before closing and hands control back to the owning main window.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Interop;

namespace DorveVia
{
    /// <summary>
    /// Shown instead of the main window when the sync folder or its SetUpInfo.txt is missing: asks for the sync
    /// folder, the ProjectWise log-in, the WorkSpace and WorkArea templates folders and the version, then writes
    /// the sync files and shows the main window. Cancel ends the program.
    /// </summary>
    public partial class SetUpSyncMetaData : Window
    {
        public SetUpSyncMetaData()
        {
            InitializeComponent();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
            txtSyncDir.Text = Globals.MyOverallGlobals.defaultSyncDir;
            txtWorkSpaceDir.Text = Globals.MyOverallGlobals.WorkSpaceDir;
            txtWorkSetDir.Text = Globals.MyOverallGlobals.WorkSetDir;
            cboxVersions.ItemsSource = Globals.MyOverallGlobals.AvailableVersions;
            // Selects the saved version if it is listed, else the Most_Current entry; Find returns
            // null when neither exists, which leaves nothing selected.
            cboxVersions.SelectedItem = Globals.MyOverallGlobals.AvailableVersions.Find(v => v.DisplayVersion == Globals.MyOverallGlobals.ORDVersion)
                ?? Globals.MyOverallGlobals.AvailableVersions.Find(v => v.DisplayVersion == "Most_Current");
        }

        /// <summary>
        /// The Win32 handle of this window, passed to the login and folder-picker calls.
        /// </summary>
        private IntPtr Handle()
        {
            return new WindowInteropHelper(this).Handle;
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            txtLogin.Text = Methods.logintoPW(Handle()) ? "Logged in" : "Not logged in";
        }

        private void btnWorkSpaceDir_Click(object sender, RoutedEventArgs e)
        {
            string folder = Methods.selectPWFolder(Handle(), "Select NorleLor Workspace Directory");
            // A null folder means the picker returned nothing, so the text stays as it was; a
            // trailing backslash is added when missing.
            if (folder != null) txtWorkSpaceDir.Text = folder.EndsWith(@"\") ? folder : folder + @"\";
        }

        private void btnWorkSetDir_Click(object sender, RoutedEventArgs e)
        {
            string folder = Methods.selectPWFolder(Handle(), "Select WorkArea Templates Directory");
            if (folder != null) txtWorkSetDir.Text = folder.EndsWith(@"\") ? folder : folder + @"\";
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string syncDir = txtSyncDir.Text.Trim();
            string workSpaceDir = txtWorkSpaceDir.Text;
            Version version = cboxVersions.SelectedItem as Version;
            int dsStart = workSpaceDir.IndexOf(@"pw:\\", StringComparison.OrdinalIgnoreCase);
            int dsEnd = workSpaceDir.IndexOf(@"\Documents\", StringComparison.OrdinalIgnoreCase);
            // The WorkSpace address must start with pw:\\ and have at least one character before
            // \Documents\; for pw:\\DS\Documents\CADD\, dsStart is 0 and dsEnd is 7, which is
            // above the prefix length 5.
            if (syncDir == "" || dsStart != 0 || dsEnd <= @"pw:\\".Length || txtWorkSetDir.Text == "" || version == null)
            {
                MessageBox.Show("Choose the sync files directory, a WorkSpace directory in ProjectWise, the WorkArea templates directory and a version.");
                return;
            }
            if (!syncDir.EndsWith(@"\")) syncDir = syncDir + @"\";

            Globals.MyOverallGlobals.defaultSyncDir = syncDir;
            Globals.MyOverallGlobals.WorkSpaceDir = workSpaceDir;
            Globals.MyOverallGlobals.WorkSetDir = txtWorkSetDir.Text;
            Globals.MyOverallGlobals.ORDVersion = version.DisplayVersion;
            Globals.MyOverallGlobals.savedORDVersion = version.DisplayVersion;
            // The datasource name is the text between the prefix and \Documents\: in the example
            // above, Substring(5, 2) gives DS.
            Globals.MyOverallGlobals.PWDSName = workSpaceDir.Substring(@"pw:\\".Length, dsEnd - @"pw:\\".Length);

            try
            {
                Directory.CreateDirectory(syncDir);
                File.WriteAllLines(syncDir + "SetUpInfo.txt", new[]
                {
                    "WorkSpaceDir=" + Globals.MyOverallGlobals.WorkSpaceDir,
                    "WorkSetTemplateDir=" + Globals.MyOverallGlobals.WorkSetDir,
                    "ORDVersion=" + Globals.MyOverallGlobals.savedORDVersion,
                    "PWDSName=" + Globals.MyOverallGlobals.PWDSName
                }, Encoding.UTF8);
                foreach (string name in new[] { "FileSyncMetaData.txt", "FTPSyncMetaData.txt", "SyncLog.txt" })
                {
                    // Only missing files are created, so an existing metadata or log file keeps
                    // its content.
                    if (!File.Exists(syncDir + name)) File.WriteAllText(syncDir + name, string.Empty);
                }
            }
            catch (Exception exc)
            {
                // On failure the window stays open, and the globals already hold the new values.
                MessageBox.Show("Failed to write the sync files, " + exc.Message);
                return;
            }

            if (!Methods.verifySyncFiles(syncDir))
            {
                MessageBox.Show("The sync files in " + syncDir + " could not be read back.");
                return;
            }

            // Cleared before Close so that Window_Closed does not shut the application down.
            Globals.MyOverallGlobals.showSetup = false;
            // The Owner must be a MainWindow or the cast throws; its load handler runs again, with
            // null arguments, before the window is shown.
            MainWindow main = (MainWindow)Owner;
            main.Window_Loaded(main, null);
            main.Show();
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            if (Globals.MyOverallGlobals.showSetup) Application.Current.Shutdown();
        }
    }
}
