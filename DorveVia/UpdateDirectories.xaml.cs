/*
 * Lets the user pick new pw:\\ workspace and work-area template folders and applies the change to
 * the files in the sync directory. The window starts from the current Globals values, and the
 * browse buttons only change text boxes, so nothing is stored until Change runs. Change requires
 * all three paths to sit under the datasource Documents base, rewrites SetUpInfo.txt, then
 * replaces the old workspace subpath with the new one in every line of FileSyncMetaData.txt. If
 * the metadata step fails, SetUpInfo.txt is rewritten from the unchanged globals, which are
 * updated only after both files succeed. Each outcome writes the accumulated log to SyncLog.txt
 * and shows a message box.
 */
using System;
namespace DorveVia
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Interop;
    using System.Net.Http;

    public partial class UpdateDirectories : Window
    {
        public UpdateDirectories()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the stored directories; edits made here or by the browse buttons are discarded
        /// unless Change succeeds.
        /// </summary>
        private void Window_Initialized(Object sender, EventArgs e)
        {
            this.txtWorkSpaceDir.Text = Globals.MyOverallGlobals.WorkSpaceDir;
            this.txtWorkSetDir.Text = Globals.MyOverallGlobals.WorkSetDir;
        }

        /// <summary>
        /// The owning window's handle is passed so the folder picker can be parented to this
        /// window.
        /// </summary>
        private void btnWorkSpaceDir_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            var interopHelper = new WindowInteropHelper(window);
            IntPtr mwHandle = interopHelper.Handle;

            string AFolder = Methods.selectPWFolder(mwHandle, "Select NorleLor Workspace Directory");
            // A null result leaves the text box as it was.
            if (AFolder == null)
            {
                //do nothing
            }
            else
            {
                // Adds a trailing backslash so the value matches the stored form, for example
                // "pw:\\DS\Documents\WS" becomes "pw:\\DS\Documents\WS\".
                if (AFolder.Substring(AFolder.Length - 1) == @"\")
                {
                    //do nothing
                }
                else
                {
                    AFolder = AFolder + @"\";
                }

                this.txtWorkSpaceDir.Text = AFolder;
            }


        }

        /// <summary>
        /// Same flow as the workspace button, but it fills the template directory box.
        /// </summary>
        private void btnWorkSetDir_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            var interopHelper = new WindowInteropHelper(window);
            IntPtr mwHandle = interopHelper.Handle;

            string AFolder = Methods.selectPWFolder(mwHandle, "Select WorkArea Templates Directory");
            if (AFolder == null)
            {
                //do nothing
            }
            else
            {
                if (AFolder.Substring(AFolder.Length - 1) == @"\")
                {
                    //do nothing
                }
                else
                {
                    AFolder = AFolder + @"\";
                }

                this.txtWorkSetDir.Text = AFolder;
            }

        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {

            // Analytics must never block the update, so any exception while building or starting
            // the post is swallowed.
            try
            {
                //send google analytics out
                bool sendAnalytics = GA.GAMethods.sendAnalyticsCheck();
                if (sendAnalytics)
                {
                    HttpContent outContent =
                    GA.GAMethods.getHTTPvalue(Globals.MyOverallGlobals.googleVersion, Globals.MyOverallGlobals.googleTrackingID, Globals.MyOverallGlobals.googleT,
                        Globals.MyOverallGlobals.googleAppStandard, Globals.MyOverallGlobals.AppName, Globals.MyOverallGlobals.AppVersion, "UpdateDirectories");
                    // The post is started but not awaited, so the handler carries on at once and
                    // only exceptions thrown while starting it reach the empty catch.
                    Globals.MyOverallGlobals.client.PostAsync("https://www.google-analytics.com/collect", outContent).ConfigureAwait(false); ;
                }
            }
            catch { }

            Methods.GetLog();
            Globals.MyOverallGlobals.logFile.Add("***Updating WorkSpaceDir/WorkSetDir...");

            // With PWDSName "DS" this is pw:\\DS\Documents\; the subpaths compared and replaced
            // below are measured from the end of this prefix.
            string pwBase = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";     //pw path base, this should never contains the value since it is set initially when a user logs in.

            string newWorkSpaceText = txtWorkSpaceDir.Text;

            // The comparison is case-insensitive through ToUpper, and the current workspace, the
            // new workspace and the template box must all contain the base; otherwise no file is
            // touched.
            if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(pwBase.ToUpper())
                    && newWorkSpaceText.ToUpper().Contains(pwBase.ToUpper())
                    && txtWorkSetDir.Text.ToUpper().Contains(pwBase.ToUpper()))
            {
                // Replaces the first pwBase.Length characters with pwBase itself, so
                // "PW:\\DS\documents\WS\" becomes "pw:\\DS\Documents\WS\" and the later Substring
                // calls line up on one casing.
                Globals.MyOverallGlobals.WorkSpaceDir = pwBase + Globals.MyOverallGlobals.WorkSpaceDir.Substring(pwBase.Length);
                newWorkSpaceText = pwBase + newWorkSpaceText.Substring(pwBase.Length);
                txtWorkSetDir.Text = pwBase + txtWorkSetDir.Text.Substring(pwBase.Length);
            }
            else
            {
                // The validation failure is logged, the full log is flushed to SyncLog.txt, and
                // the handler returns with the globals unchanged.
                Globals.MyOverallGlobals.logFile.Add("***Failed to Update Directories, invalid Workspace or WorkArea Directory!");

                try
                {
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                    {

                        foreach (String s in Globals.MyOverallGlobals.logFile)
                            tw.WriteLine(s);

                    }
                }
                catch { }

                System.Windows.MessageBox.Show("Update Directories Failed!, Check Log File for details");
                return;
            }

            // Strips the base to get the relative subpaths, for example "Old\WS\" and "New\WS\",
            // which are swapped in the metadata lines.
            String oldSetUpDir = Globals.MyOverallGlobals.WorkSpaceDir.Substring(pwBase.Length);
            String newSetUpDir = newWorkSpaceText.Substring(pwBase.Length);


            //update SetUpFiles, if this fails abort operation and revert back to orginial directories
            //do not want to update Sync Files if the SetupFiles don't get updated!

            String[] lines = { "WorkSpaceDir=" + newWorkSpaceText, "WorkSetTemplateDir=" + txtWorkSetDir.Text, "ORDVersion=" + Globals.MyOverallGlobals.savedORDVersion, "PWDSName=" + Globals.MyOverallGlobals.PWDSName };

            // SetUpInfo.txt is written first as four key=value lines, the new workspace and
            // template directories plus the unchanged ORD version and datasource name, so a
            // failure here stops the handler before the metadata file is touched.
            try
            {
                // A failed delete is ignored; whether WriteAllLines succeeds decides if the
                // handler continues.
                System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt");
            }
            catch (Exception)
            {

            }

            try
            {
                System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt", lines, Encoding.UTF8);
                Globals.MyOverallGlobals.logFile.Add("Updated SetUpInfo.txt with new WorkSpaceDir/WorkAreaDir");
            }
            catch (System.Exception)
            {
                Globals.MyOverallGlobals.logFile.Add("Failed to Update SetUpInfo.txt with new WorSpaceDir/WorkAreaDir, Update to WorkSpaceDir/WorkSetDir Aborted!");
                Globals.MyOverallGlobals.logFile.Add("***Failed to Update Directories!");
                try
                {
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                    {

                        foreach (String s in Globals.MyOverallGlobals.logFile)
                            tw.WriteLine(s);

                    }
                }
                catch { }

                System.Windows.MessageBox.Show("Update Directories Failed!, Check Log File for details");
                return;

            }

            //update Sync File with new directory information
            string anewSetUpDir = newSetUpDir;
            string aoldSetUpDir = oldSetUpDir;

            try
            {
                // A missing or unreadable metadata file throws here, and the outer catch then
                // reverts SetUpInfo.txt.
                string[] myLines = System.IO.File.ReadAllLines(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt");

                //change out strings in lines
                List<string> replacedMetaData = new List<string>(myLines);
                for (var i = 0; i <= replacedMetaData.Count() - 1; i++)
                {
                    // String.Replace is case-sensitive and changes every occurrence in the line.
                    // An empty old subpath makes Replace throw, which also ends in the outer
                    // revert path.
                    replacedMetaData[i] = replacedMetaData[i].Replace(aoldSetUpDir, anewSetUpDir);
                }



                //delete the current Sync file, rewrite with new directory information
                try { 
                // Opening the writer overwrites FileSyncMetaData.txt in place; a failure while
                // writing goes to the inner catch, which reverts SetUpInfo.txt.
                using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt"))
                {
                    foreach (String s in replacedMetaData)
                        tw.WriteLine(s);
                        Globals.MyOverallGlobals.logFile.Add("Updated FileSyncMetaData for new WorkSpaceDir");
                    }
                }
                catch
                {
                      Globals.MyOverallGlobals.logFile.Add("Failed to Update FileSyncMetaData for new WorkSpaceDir, Update to WorkSpaceDir/WorkAreaDir Aborted!");
                      // Rebuilt from the globals, which still hold the old directories because
                      // they are assigned only after both files succeed.
                      String[] lines1 = { "WorkSpaceDir=" + Globals.MyOverallGlobals.WorkSpaceDir, "WorkSetTemplateDir=" + Globals.MyOverallGlobals.WorkSetDir, "ORDVersion=" + Globals.MyOverallGlobals.savedORDVersion, "PWDSName=" + Globals.MyOverallGlobals.PWDSName };
                        try
                        {
                            System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt");

                        }
                        catch (System.Exception)
                        {
                        
                        }
                                 
                        try
                        {
                            System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt", lines1, Encoding.UTF8);
                            Globals.MyOverallGlobals.logFile.Add("Reverted SetUpInfo.txt");
                        }
                        catch { }

                        Globals.MyOverallGlobals.logFile.Add("***Failed to Update Directories!");
                        try
                        {
                            using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                            {

                                foreach (String s in Globals.MyOverallGlobals.logFile)
                                    tw.WriteLine(s);

                            }
                        }
                        catch { }

                        System.Windows.MessageBox.Show("Update Directories Failed!, Check Log File for details");
                        return;

                }

            }
            catch (System.Exception)
            {

                // Handles read and replace failures with the same revert as the inner catch: it
                // restores SetUpInfo.txt from the old globals, logs, flushes SyncLog.txt and
                // returns.
                Globals.MyOverallGlobals.logFile.Add("Failed to Update FileSyncMetaData for new WorkSpaceDir, Update to WorkSpaceDir/WorkAreaDir Aborted!");
                String[] lines1 = { "WorkSpaceDir=" + Globals.MyOverallGlobals.WorkSpaceDir, "WorkSetTemplateDir=" + Globals.MyOverallGlobals.WorkSetDir, "ORDVersion=" + Globals.MyOverallGlobals.savedORDVersion, "PWDSName=" + Globals.MyOverallGlobals.PWDSName };
                try
                {
                    System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt");

                }
                catch (System.Exception)
                {

                }

                try
                {
                    System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + "SetUpInfo.txt", lines1, Encoding.UTF8);
                    Globals.MyOverallGlobals.logFile.Add("Reverted SetUpInfo.txt");
                }
                catch { }

                Globals.MyOverallGlobals.logFile.Add("***Failed to Update Directories!");
                try
                {
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                    {

                        foreach (String s in Globals.MyOverallGlobals.logFile)
                            tw.WriteLine(s);

                    }
                }
                catch { }

                System.Windows.MessageBox.Show("Update Directories Failed!, Check Log File for details");
                return;
            }

            //Update names in DorveVia.UpdateDirectory
            Globals.MyOverallGlobals.WorkSpaceDir = newWorkSpaceText;
            // The globals change only here, after both files were rewritten, so every earlier
            // failure path could rebuild SetUpInfo.txt from the old values.
            Globals.MyOverallGlobals.WorkSetDir = txtWorkSetDir.Text;
            Globals.MyOverallGlobals.logFile.Add("***Updated Directories Successfully!");
            try
            {
                using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                {

                    foreach (String s in Globals.MyOverallGlobals.logFile)
                        tw.WriteLine(s);

                }
            }
            catch { }
             System.Windows.MessageBox.Show("Updated Directories Successfully!");

            // The window closes only on success; every failure path returns early and leaves it
            // open for another try.
            this.Close();
        }

        /// <summary>
        /// Closes without touching the globals or any file.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
