/*
 * Runs the main window of a sync tool that keeps a local standards folder matched with a remote
 * copy. Window_Loaded reads shared settings from Globals.MyOverallGlobals, trims the version list
 * and picks which buttons show, depending on whether the initial download has happened. Each long
 * task (initial download, preview, sync, reset) runs on its own BackgroundWorker. The click
 * handler disables controls and starts it, DoWork calls into Methods, ProgressChanged feeds the
 * shared progress bar and label, and RunWorkerCompleted re-enables controls and shows the status
 * text left in Globals.MyOverallGlobals.workerResult. Most menu and button handlers first post an
 * analytics event without waiting for it.
 */
#region using statements

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.ComponentModel;
using System.Collections.ObjectModel;

using System.Net.Http;
using BeltaNo;
using WinSCP;


#endregion
namespace DorveVia
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        //This is the truely ugly code that we ended up using to get a reference to our main 
        //window. It is NOT how to do it in WPF but it seems to work given our limitations. 
        public static MainWindow mw = (MainWindow)System.Windows.Application.Current.MainWindow;
        
        /// <summary>
        /// The constructor replaces mw with this instance, so code that reaches the window through
        /// MainWindow.mw gets the live window rather than whatever Application.Current.MainWindow
        /// held when the static field was first initialized.
        /// </summary>
        public MainWindow()
        {
            // InitializeComponent must run first because it creates the named controls (text
            // boxes, cboxVersions, buttons, grids) that Window_Loaded and every handler below use.
            InitializeComponent();
            
            //This is the truely ugly code that we ended up using to get a reference to our main 
            //window. It is NOT how to do it in WPF but it seems to work given our limitations.
            mw = this;
           
        }

        /// <summary>
        /// Order matters here. AppVersion is built before the "Open" analytics event that sends it.
        /// SelectableVersions is created and bound before the initial-download check filters it, so
        /// the combobox follows the removals through the ObservableCollection.
        /// </summary>
        internal void Window_Loaded(object sender, RoutedEventArgs e)
        {
            AssemblyInfo ai = new AssemblyInfo();
            Globals.MyOverallGlobals.AppVersion =  Globals.MyOverallGlobals.AppName + '.'+ ai.AssemblyVersion;

            bool IntialDownload;

            //send analytics for app open
            try
            {
                // Analytics pattern shared by the handlers: sendAnalyticsCheck decides whether to
                // report, getHTTPvalue packs the tracking settings, AppName, AppVersion and an
                // event label into HTTP content, and PostAsync sends it. The empty catch means any
                // failure while building or starting the request is ignored and the handler
                // carries on.
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "Open");

                    // The post is started but never awaited. response only holds the configured
                    // awaitable, so the handler continues at once and the outcome of the request
                    // is not observed here.
                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }
            

            // With showSetup set, the main window hides and the setup window opens modeless, owned
            // by this window. Show does not block, so the rest of this handler still runs and
            // fills the controls behind it.
            if (Globals.MyOverallGlobals.showSetup == true)
            {
                SetUpSyncMetaData mySetup = new SetUpSyncMetaData();
                mySetup.Owner = this;
                Hide();
                mySetup.Show();
            }

            // deal with directory textboxs
            txtWorkSpaceDir.Text = Globals.MyOverallGlobals.WorkSpaceDir;
            txtWorkSetDir.Text = Globals.MyOverallGlobals.WorkSetDir;

            //set up version combobox
            Globals.MyOverallGlobals.SelectableVersions = new System.Collections.ObjectModel.ObservableCollection<Version>(Globals.MyOverallGlobals.AvailableVersions);
            // Binding to a fresh ObservableCollection copy lets the removals below shrink the
            // combobox list while AvailableVersions stays complete. Resetworker_RunWorkerCompleted
            // relies on that complete list to restore every option.
            cboxVersions.ItemsSource = Globals.MyOverallGlobals.SelectableVersions;
            // ORDVersion is overwritten whenever the combobox selection changes, so the value in
            // effect at load is kept separately in savedORDVersion.
            Globals.MyOverallGlobals.savedORDVersion = Globals.MyOverallGlobals.ORDVersion;
            
            //check for intial download (.sync directory missing)
            IntialDownload = Methods.checkforInitialDownload();
            
            // A true result is handled as an existing workspace: the initial-download button gives
            // way to Reset, Preview and Sync, and older versions are dropped from the list. A
            // false result shows only the initial-download button.
            if (IntialDownload == true)
            {

                // Any exception inside this block, such as the version lookup finding no match,
                // ends the filtering silently. The list stays as trimmed so far, and the buttons
                // have already been switched.
                try
                {
                    //re-do the combobox options
                    btnInitialDownload.Visibility = System.Windows.Visibility.Hidden;
                    btnReset.Visibility = System.Windows.Visibility.Visible;
                    btnPreview.Visibility = System.Windows.Visibility.Visible;
                    btnSync.Visibility = System.Windows.Visibility.Visible;
                    // Entries with VersionNum 0 are always kept. Each other entry is compared with
                    // the version whose DisplayVersion matches ORDVersion ignoring case. If that
                    // version's number is 0, every non-zero entry is removed; otherwise only
                    // lower-numbered ones are. Example: numbers 0, 3, 5, 7 with current 5 leave 0,
                    // 5, 7.
                    for (int index = 0; index < Globals.MyOverallGlobals.SelectableVersions.Count; index++)
                    {
                        if (Globals.MyOverallGlobals.SelectableVersions[index].VersionNum == 0)
                        {
                            continue;
                        }
                        Version currVersion = Globals.MyOverallGlobals.AvailableVersions.
                            Find(z => z.DisplayVersion.ToUpper() == Globals.MyOverallGlobals.ORDVersion.ToUpper());
                        if (currVersion.VersionNum == 0)

                        {
                            Globals.MyOverallGlobals.SelectableVersions.RemoveAt(index);
                            // Stepping index back after RemoveAt makes the loop visit the item
                            // that slid into the removed slot. Without it, the entry after each
                            // removal would be skipped: removing 3 from 0, 3, 4, 5 would leave 4
                            // unchecked.
                            index--;
                        }
                        else if (Globals.MyOverallGlobals.SelectableVersions[index].VersionNum < currVersion.VersionNum)
                        {
                            Globals.MyOverallGlobals.SelectableVersions.RemoveAt(index);
                            index--;
                        }
                    }

                }
                catch (Exception) { }
                
            }
            else
            {
                btnInitialDownload.Visibility = System.Windows.Visibility.Visible;
                btnReset.Visibility = System.Windows.Visibility.Hidden;
                btnPreview.Visibility = System.Windows.Visibility.Hidden;
                btnSync.Visibility = System.Windows.Visibility.Hidden;

            }

            //update selected item in version combobox
            try
            {
                // First throws when no entry's DisplayVersion equals ORDVersion exactly; this
                // match is case-sensitive, unlike the filter above. The empty catch then leaves
                // the combobox with no selection. Setting SelectedItem raises
                // cboxVersions_SelectionChanged, which writes the same DisplayVersion back to
                // ORDVersion.
                cboxVersions.SelectedItem = (from x in Globals.MyOverallGlobals.SelectableVersions where x.DisplayVersion == Globals.MyOverallGlobals.ORDVersion select x).First();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reports "HelpDoc", then hands the instructions document location to the shell. The shell
        /// opens it with whatever program is registered for that scheme.
        /// </summary>
        private void MenuItemPDF_Click(object sender, RoutedEventArgs e)
        {
            //open download tool instructions PDF
            //send analytics for pdf open
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "HelpDoc");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            System.Diagnostics.Process.Start(@"ftp://ftp.cadd-standards.example/pub/CADD/CADDSync/SOLRIMEX/SOLRIMEXStandardsSyncTool.pdf");
        }

        /// <summary>
        /// Same pattern as the instructions item, with the "HelpVideo" label. The page is opened
        /// through the shell.
        /// </summary>
        private void MenuItemVideo_Click(object sender, RoutedEventArgs e)
        {
            //open video
            //send analytics for video open
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "HelpVideo");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            System.Diagnostics.Process.Start(@"ftp://ftp.cadd-standards.example/pub/CADD/CADDSync/Links/InstallNorleLorStandards.html");
        }
        /// <summary>
        /// Reports "AboutDlg" and then shows About modally, so the main window is blocked until the
        /// dialog closes.
        /// </summary>
        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            //open about window
            //send analytics for about window open
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "AboutDlg");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            About myDialog = new About();
            myDialog.ShowDialog();
        }
        /// <summary>
        /// Reports "RunningUpdatesDoc" and opens the running-updates document through the shell.
        /// </summary>
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            //open running-items pdf
            //send analytics for pdf open
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "RunningUpdatesDoc");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }
            System.Diagnostics.Process.Start(@"ftp://ftp.cadd-standards.example/pub/CADD/CADDSync/SOLRIMEX/Standards/SOLRIMEX_RunningUpdates.pdf");
        }
        #region "buttons and expander"

        /// <summary>
        /// Row 0 of MainGrid is switched between 100 when the expander opens and 45 when it closes,
        /// so the rows below gain or give up that space.
        /// </summary>
        private void expander_Expanded(object sender, System.Windows.RoutedEventArgs e)
        {
            //resize mainwindow when expanded
            MainGrid.RowDefinitions[0].Height = new GridLength(100);

        }
        private void expander_Collapsed(object sender, System.Windows.RoutedEventArgs e)
        {
            //resize mainwindow when collapsed
            MainGrid.RowDefinitions[0].Height = new GridLength(45);
        }
        /// <summary>
        /// The warning appears before the dialog so it is read first. After the modal
        /// UpdateDirectories closes, the text boxes are reread from Globals, so any paths it stored
        /// there show up, and the status label is cleared.
        /// </summary>
        private void btnChange_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            //open dialog to change directory
            MessageBox.Show("ONLY USE THIS IF YOU HAVE MOVED AND/OR RENAMED THE DIRECTORY. THIS IS NOT FOR POINTING TO A NEW STANDARDS DIRECTORY!! ", "WARNING");
            UpdateDirectories myDialog = new UpdateDirectories();
            myDialog.Owner = this;
            myDialog.ShowDialog();

            //after closing, update progress content and directory textboxs.
            txtWorkSpaceDir.Text = Globals.MyOverallGlobals.WorkSpaceDir;
            txtWorkSetDir.Text = Globals.MyOverallGlobals.WorkSetDir;
            ProgressText.Content = "";
        }
        /// <summary>
        /// SelectedItem can be null when nothing is selected, for instance after ItemsSource is
        /// replaced. The null check keeps ORDVersion untouched in that case.
        /// </summary>
        private void cboxVersions_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // updating selected version value
            Version selected = (Version)cboxVersions.SelectedItem;
            if (selected == null) { return; }
            Globals.MyOverallGlobals.ORDVersion = selected.DisplayVersion;
            
        }
        
        /// <summary>
        /// Reports "OpenLog", then opens SyncLog.txt under defaultSyncDir through the shell. The
        /// path is a plain concatenation, so defaultSyncDir must end with a separator. A
        /// Process.Start failure shows a message instead of escaping the handler.
        /// </summary>
        private void btnOpenLog_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //Opens SyncLog.txt

            //send analytics for log open button
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "OpenLog");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            try
            {
                System.Diagnostics.Process.Start(Globals.MyOverallGlobals.defaultSyncDir + @"SyncLog.txt");
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to find SyncLog!");

            }

        }
        /// <summary>
        /// Starts the first full download on a background thread. Only the version combobox is
        /// disabled meanwhile, so the chosen version cannot change mid-download. The completed
        /// handler re-enables it on both success and failure.
        /// </summary>
        private void btnInitialDownload_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //Performes intial download

            //send analytics for intial downloand button
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "InitialDownload");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            cboxVersions.IsEnabled = false;
            BackgroundWorker worker;

            worker = new BackgroundWorker();
            // Handlers are attached before RunWorkerAsync. WorkerReportsProgress must be true, or
            // ReportProgress in DoWork throws InvalidOperationException.
            worker.RunWorkerCompleted += InitialDownloadworker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.DoWork += InitialDownloadworker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerAsync();
            // Making the bar indeterminate after starting the worker is fine. RunWorkerCompleted
            // is posted to this UI thread and cannot run until this handler returns, so the later
            // reset to zero cannot be overtaken.
            progressBar1.IsIndeterminate = true;



        }

        /// <summary>
        /// The confirmation names the folder to be deleted, WorkSpaceDir plus "Standards\", so
        /// WorkSpaceDir needs a trailing separator. Answering No returns before anything else
        /// happens, including the analytics event.
        /// </summary>
        private void btnReset_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            if (System.Windows.MessageBox.Show(
                "Are you Sure? this WILL delete SOLRIMEX standards folder, " +
                Globals.MyOverallGlobals.WorkSpaceDir + @"Standards\", "Warning!", MessageBoxButton.YesNo,
                MessageBoxImage.Warning
                ) == MessageBoxResult.No)
            {
                return;
            };


            //Performes reset

            //send analytics for reset button
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "ResetStandards");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            // Reset locks the version choice, Preview, Sync and Reset itself. The completed
            // handler re-enables Reset and the combobox but leaves Preview and Sync hidden and
            // disabled until a later initial download completes.
            cboxVersions.IsEnabled = false;
            btnPreview.IsEnabled = false;
            btnSync.IsEnabled = false;
            btnReset.IsEnabled = false;
            BackgroundWorker worker;

            worker = new BackgroundWorker();
            worker.RunWorkerCompleted += Resetworker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.DoWork += Resetworker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerAsync();
            progressBar1.IsIndeterminate = true;
            
            
        }

        /// <summary>
        /// Preview leaves the combobox enabled, unlike Sync and Reset. Only Preview and Sync are
        /// locked until Previewworker_RunWorkerCompleted.
        /// </summary>
        private void btnPreview_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            //Gets the preview of sync

            //send analytics for preview button
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "PreviewSync");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            btnPreview.IsEnabled = false;
            btnSync.IsEnabled = false;
            BackgroundWorker worker;

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += Previewworker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerCompleted += Previewworker_RunWorkerCompleted;
            worker.RunWorkerAsync();
            progressBar1.IsIndeterminate = true;

        }
        /// <summary>
        /// Sync locks Preview, Sync and the version combobox for the whole run.
        /// Syncworker_RunWorkerCompleted releases all three.
        /// </summary>
        private void btnSync_Click(object sender, System.Windows.RoutedEventArgs e)
        {

            //Sync

            //send analytics for sync button
            try
            {
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics == true)
                {
                    HttpContent theGoogStuff = GA.GAMethods.getHTTPvalue(
                        Globals.MyOverallGlobals.googleVersion,
                        Globals.MyOverallGlobals.googleTrackingID,
                        Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard,
                        Globals.MyOverallGlobals.AppName,
                        Globals.MyOverallGlobals.AppVersion,
                        "Sync");

                    var response = Globals.MyOverallGlobals.client.PostAsync
                        ("https://www.google-analytics.com/collect", theGoogStuff).ConfigureAwait(false);
                }
            }
            catch { }

            btnPreview.IsEnabled = false;
            btnSync.IsEnabled = false;
            cboxVersions.IsEnabled = false;
            BackgroundWorker worker;

            worker = new BackgroundWorker();
            worker.RunWorkerCompleted += Syncworker_RunWorkerCompleted;
            worker.WorkerReportsProgress = true;
            worker.DoWork += Syncworker_DoWork;
            worker.ProgressChanged += worker_ProgressChanged;
            worker.RunWorkerAsync();
            progressBar1.IsIndeterminate = true;
        }
        #endregion

        #region "Background Worker calls"


        /// <summary>
        /// Runs on the UI thread because every worker was created there. ProgressPercentage drives
        /// the bar's value, and UserState, the message string passed to ReportProgress, becomes the
        /// status label.
        /// </summary>
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar1.Value = e.ProgressPercentage;
            ProgressText.Content = e.UserState;

        }



        /// <summary>
        /// Runs on a worker thread, so it must not touch controls. runintialDownload receives the
        /// worker so it can report progress itself, and its bool goes into e.Result for the
        /// completed handler.
        /// </summary>
        private void InitialDownloadworker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(2, string.Format("Initial Download started..."));

            bool IntialDownload = Methods.runintialDownload(worker);
            e.Result = IntialDownload;


        }
        /// <summary>
        /// The status text is whatever the run left in Globals.MyOverallGlobals.workerResult,
        /// shared state that can be written off the UI thread during the run.
        /// </summary>
        private void InitialDownloadworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;
            ProgressText.Content = Globals.MyOverallGlobals.workerResult;
            // Error is checked first because reading e.Result after a DoWork exception throws. On
            // failure or a false result, only the combobox is re-enabled and the initial-download
            // button stays in place for another try.
            if (e.Error != null || !(bool)e.Result) { cboxVersions.IsEnabled = true; return; } // stay ready for another initial download

            //re-do the combobox options
            btnInitialDownload.Visibility = System.Windows.Visibility.Hidden;
            btnPreview.Visibility = System.Windows.Visibility.Visible;
            btnSync.Visibility = System.Windows.Visibility.Visible;
            btnPreview.IsEnabled = true;
            btnSync.IsEnabled = true;
            cboxVersions.IsEnabled = true;
            btnReset.Visibility = System.Windows.Visibility.Visible;

        }


        /// <summary>
        /// The bool from refreshPreview is not put into e.Result. The completed handler learns the
        /// outcome only from workerResult and the change collections in Globals.
        /// </summary>
        private void Previewworker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(2, string.Format("Sync Preview started..."));

            bool bRet = Methods.refreshPreview("Generating Sync Preview, ",worker);


        }
        private void Previewworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;

            progressBar1.Value = 0;

            ProgressText.Content = Globals.MyOverallGlobals.workerResult;

            // Assigning DataContext points each grid at the current collection object. If the run
            // replaced the collections in Globals, the grids pick up the new ones here.
            dgridLocalItems.DataContext = Globals.MyOverallGlobals.colLocalChanges;
            dgridFTPItems.DataContext = Globals.MyOverallGlobals.colFTPChanges;

            btnPreview.IsEnabled = true;
            btnSync.IsEnabled = true;
        }

       
        /// <summary>
        /// Unlike the other workers, this one writes workerResult itself from runSync's bool: false
        /// gives the upload-failure message and true gives "Finished Sync". e.Result stays unset.
        /// </summary>
        private void Syncworker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(2, string.Format("Sync started..."));
            bool Run = false;

            Run = Methods.runSync(worker);

            if (Run == false)
            {
                Globals.MyOverallGlobals.workerResult = "Some Local items failed to be uploaded, check log file";

            }

            else
                Globals.MyOverallGlobals.workerResult = "Finished Sync";
            return;
        }
        private void Syncworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;

            progressBar1.Value = 0;

            ProgressText.Content = Globals.MyOverallGlobals.workerResult;

            // Both grids are rebound after a sync, as after a preview, so they show the change
            // lists as Globals holds them once the run ends.
            dgridLocalItems.DataContext = Globals.MyOverallGlobals.colLocalChanges;
            dgridFTPItems.DataContext = Globals.MyOverallGlobals.colFTPChanges;


            btnPreview.IsEnabled = true;
            btnSync.IsEnabled = true;
            cboxVersions.IsEnabled = true;
        }

        /// <summary>
        /// The return value of resetstandards becomes e.Result, which the completed handler turns
        /// into the final status text.
        /// </summary>
        private void Resetworker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            worker.ReportProgress(2, string.Format("Resetting Standards..."));

            e.Result = Methods.resetstandards(worker);

        }
        /// <summary>
        /// Returns the window to its pre-download state: Reset, Preview and Sync hidden, Initial
        /// Download shown. The version list is rebuilt from the full AvailableVersions, so the
        /// filtering done at load is undone.
        /// </summary>
        private void Resetworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            progressBar1.IsIndeterminate = false;
            progressBar1.Value = 0;
            ProgressText.Content = Globals.MyOverallGlobals.workerResult;

            //re-do the button and combobox options

            btnReset.Visibility = System.Windows.Visibility.Hidden;
            btnInitialDownload.Visibility = System.Windows.Visibility.Visible;
            btnInitialDownload.Visibility = System.Windows.Visibility.Visible;
            btnPreview.Visibility = System.Windows.Visibility.Hidden;
            btnSync.Visibility = System.Windows.Visibility.Hidden;
            btnReset.IsEnabled = true;

            // A new collection replaces the filtered one. Setting ItemsSource drops the old
            // selection, and the null check in cboxVersions_SelectionChanged absorbs that without
            // changing ORDVersion.
            Globals.MyOverallGlobals.SelectableVersions = new System.Collections.ObjectModel.ObservableCollection<Version>(Globals.MyOverallGlobals.AvailableVersions);
            cboxVersions.ItemsSource = Globals.MyOverallGlobals.SelectableVersions;
            

            cboxVersions.IsEnabled = true;
            btnReset.Visibility = System.Windows.Visibility.Hidden;
            // This replaces the workerResult text set a few lines up, so the label ends up showing
            // the string form of the result returned by resetstandards.
            ProgressText.Content = e.Result.ToString();


        }
        #endregion
    }
}
