/*
 * Installs, updates and removes a local set of standards files, a notification tray tool and a
 * sync tool, and configures a PW datasource so that its configuration blocks and uploaded .cfg
 * documents point at the chosen folders. All shared state lives in the static MyOverallGlobals:
 * path and option fields are the inputs, the created* flags record what install made, and
 * strResults collects a newline-separated log that install returns. install runs its steps in a
 * fixed order and, once past the first folder checks, calls CancelInstall on any failure to undo
 * local files, registry keys and fonts. update re-extracts the embedded resources and refreshes
 * the uninstall entry, while uninstall schedules deletion of the install folder through a batch
 * file and then reuses CancelInstall. logintoPW and logintoPWSilent open the PW session that the
 * wrapper calls in the later steps work against.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Windows;
using System.Windows.Media;
using System.Diagnostics;
using BeltaNo;

namespace CONNECT_Installer_PW
{
    /// <summary>
    /// Has no fields of its own: every method reads its inputs from MyOverallGlobals and records
    /// its outcome there, mostly by appending lines to strResults, so each result depends on the
    /// values set in MyOverallGlobals before the call.
    /// </summary>
    public static class Methods
    {
        #region Fonts

        /// <summary>
        /// The entry point has no A or W suffix; with the default ANSI character set the runtime
        /// resolves it to the ANSI export. The native call returns the number of fonts added and
        /// zero when the file could not be loaded.
        /// </summary>
        [DllImport("gdi32", EntryPoint = "AddFontResource")]
        public static extern int AddFontResourceA(string lpFileName);

        /// <summary>
        /// Same native function as above under a private name; extractFile calls this one after
        /// copying a font file into the Fonts folder so the font is loaded for the current session.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "AddFontResource")]
        private static extern int AddFontResource(string lpszFilename);

        /// <summary>
        /// Explicit wide-character entry point with the path marshalled as a UTF-16 string; it
        /// returns nonzero on success and reports failure only through that return value, not an
        /// exception. It is called before a loaded font file is overwritten or deleted.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "RemoveFontResourceW", SetLastError = true)]
        public static extern int RemoveFontResource([In][MarshalAs(UnmanagedType.LPWStr)] string lpFileName);

        [DllImport("gdi32.dll", EntryPoint = "CreateScalableFontResource")]
        private static extern int CreateScalableFontResource(
           uint fdwHidden,
           string lpszFontRes,
           string lpszFontFile,
           string lpszCurrentPath);
        #endregion

        /// <summary>
        /// Compares two dotted version strings and returns Newer when curVersion is the greater
        /// one, so the result describes the current version relative to the new one. Identical
        /// strings short-circuit to Same without parsing; any other pair is parsed with
        /// System.Version, which throws on null or badly formed text, and nothing here catches
        /// that.
        /// </summary>
        public static updateStatusTypes compareVersions(string curVersion, string newVersion)
        {
            // Only exact text equality gives Same: "1.2" and "1.02" differ as strings, parse to
            // equal versions, then fail the greater-than test below and come back as Older.
            if (curVersion == newVersion)
            {
                return updateStatusTypes.Same;
            }
            else
            {
                // Fully qualified because the bare name Version in this file is the list-entry
                // type with DisplayVersion and VersionNum, not System.Version.
                System.Version currentversionValue = new System.Version(curVersion);
                System.Version newVersionValue = new System.Version(newVersion);
                // Component-wise comparison: "1.2.10" against "1.2.9" gives Newer because 10 > 9,
                // where a plain string comparison would order them the other way. Components left
                // out rank below zero, so current "1.2" against new "1.2.0" gives Older.
                if (currentversionValue > newVersionValue)
                {
                    return updateStatusTypes.Newer;
                }
                else
                {

                    return updateStatusTypes.Older;
                }
            }

        }

        /// <summary>
        /// Reports whether the process token holds the built-in Administrators role; any failure
        /// while reading the identity is treated as not elevated. Under UAC an administrator
        /// account running without elevation still gets false, because its filtered token lacks the
        /// role.
        /// </summary>
        public static bool IsRunAsAdmin()
        {
            try
            {
                var id = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(id);
                return principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Downloads a plain-text list from url and rebuilds MyOverallGlobals.VersionList from it,
        /// one entry per non-empty line in the form display~number. For example the line "A~2.5"
        /// becomes an entry with DisplayVersion "A" and VersionNum 2.5. Returns true after
        /// appending the fixed last entry, and false on any download or parse failure.
        /// </summary>
        public static bool getAvailableVersions(string url)
        {
            try
            {
                using (var client = new WebClient())
                {
                    // DownloadString blocks until the whole response has been read; network and
                    // HTTP errors surface as exceptions and end in the false branch below.
                    string stringlist = client.DownloadString(url);
                    client.Dispose();
                    // The list is cleared before any parsing, so a failure partway through leaves
                    // it holding only the lines parsed so far and without the fixed last entry.
                    MyOverallGlobals.VersionList.Clear();
                    // Splitting on all three line-ending forms with RemoveEmptyEntries accepts
                    // Windows, Unix or old Mac line breaks and drops blank lines, including the
                    // one a trailing newline would produce.
                    var tmpVersionList = stringlist.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (var t in tmpVersionList)
                    {
                        // Only the first two '~' fields are read and any further fields are
                        // ignored; a line without '~' makes temp[1] throw, which aborts the whole
                        // load.
                        var temp = t.Split('~');
                        Version ver = new Version();
                        ver.DisplayVersion = temp[0];
                        ver.VersionNum = Convert.ToDouble(temp[1]);
                        MyOverallGlobals.VersionList.Add(ver);
                    }
                    // A fixed entry with display text Most_Current and number 0.0 is appended
                    // after the downloaded ones on every successful load, so it is always the last
                    // item.
                    Version otherver = new Version();
                    otherver.DisplayVersion = "Most_Current";
                    otherver.VersionNum = 0.0;
                    MyOverallGlobals.VersionList.Add(otherver);
                    return true;
                }                
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Initializes the PW client once and logs in with the default datasource, user name and
        /// password held in MyOverallGlobals, without showing any dialog. Both steps are remembered
        /// in the global flags, so once logged in a repeated call returns true at once; it returns
        /// false when initialization failed or the login was refused.
        /// </summary>
        public static bool logintoPWSilent()
        {
            // Initialization runs only when it has not already succeeded; an exception from it is
            // swallowed and leaves isPWInitialized false, which the next test turns into a false
            // result.
            if (MyOverallGlobals.isPWInitialized)
            { }
            else
            {
                try
                {
                    MyOverallGlobals.isPWInitialized = PWWrappers.aaApi_Initialize(0);
                }
                catch (Exception ex1)
                {
                    Exception ex = ex1;
                }
            }

            if (MyOverallGlobals.isPWInitialized)
            {
                if (MyOverallGlobals.isPWLogedIn)
                { return true; }
                else
                {
                    // A refused login is stored as false, so the next call tries again with the
                    // same stored credentials.
                    MyOverallGlobals.isPWLogedIn = PWWrappers.aaApi_AdminLogin(PWConstants.DataSourceType.Unknown, MyOverallGlobals.defaultpwDSName, MyOverallGlobals.defaultpwUserName, MyOverallGlobals.defaultpwUserPassword);
                    if (MyOverallGlobals.isPWLogedIn)
                    { return true; }
                    else
                    { return false; }
                }
            }
            else
            { return false; }
        }

        /// <summary>
        /// Interactive counterpart of logintoPWSilent: the same one-time initialization, but the
        /// login goes through the PW login dialog owned by hWnd instead of stored credentials.
        /// </summary>
        public static bool logintoPW(IntPtr hWnd)
        {
            if (MyOverallGlobals.isPWInitialized)
            { }
            else
            {
                try
                {
                    MyOverallGlobals.isPWInitialized = PWWrappers.aaApi_Initialize(0);
                }
                catch
                { }
            }

            if (MyOverallGlobals.isPWInitialized)
            {
                if (MyOverallGlobals.isPWLogedIn)
                { return true; }
                else
                {
                    // The dialog's result is an IntPtr compared with PWConstants.IDOK; any other
                    // value, a cancel included, leaves the session marked as not logged in so a
                    // later call shows the dialog again.
                    IntPtr returnVal = PWWrappers.aaApi_LoginDlgExt(hWnd, null, (uint)PWConstants.LoginDialogCmdType.UsageAgreement, null, 50, null, null, null);
                    if (returnVal == PWConstants.IDOK)
                    {
                        MyOverallGlobals.isPWLogedIn = true;
                    }
                    else
                    {
                        MyOverallGlobals.isPWLogedIn = false;
                    }
                    if (MyOverallGlobals.isPWLogedIn)
                    { return true; }
                    else
                    { return false; }
                }
            }
            else
            { return false; }
        }

        /// <summary>
        /// Shows the PW folder picker with dlgtitle as its caption and returns the chosen folder's
        /// address built by PWHelpers.getPWFolderAddress, or null when nothing was chosen or the
        /// address could not be built.
        /// </summary>
        public static string selectPWFolder(IntPtr hWnd, string dlgtitle)
        {
            // The title is passed in a StringBuilder with 1024 characters of capacity, the buffer
            // form that the wrapper's signature takes.
            StringBuilder strtitle = new StringBuilder(1024);
            strtitle.Append(dlgtitle);
            // Any return other than 0 or IDABORT is treated as the selected project id and turned
            // into an address.
            int returnVal = PWWrappers.aaApi_SelectProjectDlg(hWnd, strtitle, 0);
            if (returnVal == 0 || returnVal == (int)PWConstants.IDABORT)
            { return null; }
            else
            {
                string returnpwFolderID = PWHelpers.getPWFolderAddress(returnVal);
                if (returnpwFolderID == null)
                { return null; }
                else
                { return returnpwFolderID; }
            }
        }

        #region WorkSpaces
        /// <summary>
        /// Runs the whole install and returns the accumulated strResults log, whose last line is
        /// the success message only when every required step passed. Steps run in this order: stop
        /// the two helper processes, normalize and validate the paths, create folders, extract
        /// embedded files and fonts, add the start-menu shortcut, create sync metadata, write the
        /// product registry values, register the program for uninstall and configure PW, the
        /// metadata and PW steps only on a full install. Failures up to the install-folder creation
        /// return without undoing anything; later failures call CancelInstall first. The startup
        /// Run entry is the one later step whose failure is only logged.
        /// </summary>
        public static string install()
        {
            try
            {
                // Every process with this exact name is stopped, since its executable and
                // libraries in the notifications folder are overwritten by the extraction step
                // below. ProcessName carries no .exe suffix, and an exception while stopping one,
                // such as access denied, cancels the install before anything is written.
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "NorleLor_NotificationsTray");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to stop running process of NorleLor_Notification, Install Canceled";
                return MyOverallGlobals.strResults;
            }

            try
            {
                // Same for the sync tool, whose executable and config are extracted into the
                // install folder; a failure here also cancels before anything is written.
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "DorveVia");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to stop running process of SyncTool, Install Canceled";
                return MyOverallGlobals.strResults;
            }


            #region validateFormatting

            try
            {
                MyOverallGlobals.defaultInstallDir = MyOverallGlobals.defaultInstallDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultInstallDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultInstallDir = MyOverallGlobals.defaultInstallDir + @"\"; }

                MyOverallGlobals.defaultSyncDir = MyOverallGlobals.defaultSyncDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultSyncDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultSyncDir = MyOverallGlobals.defaultSyncDir + @"\"; }

                MyOverallGlobals.defaultCADDDir = MyOverallGlobals.defaultCADDDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultCADDDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultCADDDir = MyOverallGlobals.defaultCADDDir + @"\"; }

                MyOverallGlobals.defaultCustomDir = MyOverallGlobals.defaultCustomDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultCustomDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultCustomDir = MyOverallGlobals.defaultCustomDir + @"\"; }

                MyOverallGlobals.defaultOrgDir = MyOverallGlobals.defaultOrgDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultOrgDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultOrgDir = MyOverallGlobals.defaultOrgDir + @"\"; }

                MyOverallGlobals.defaultWorkSpaceDir = MyOverallGlobals.defaultWorkSpaceDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultWorkSpaceDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultWorkSpaceDir = MyOverallGlobals.defaultWorkSpaceDir + @"\"; }

                MyOverallGlobals.defaultWorkSetDir = MyOverallGlobals.defaultWorkSetDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultWorkSetDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultWorkSetDir = MyOverallGlobals.defaultWorkSetDir + @"\"; }

                MyOverallGlobals.defaultWorkSetTemplatesDir = MyOverallGlobals.defaultWorkSetTemplatesDir.Replace(@"/", @"\");
                if (MyOverallGlobals.defaultWorkSetTemplatesDir.EndsWith(@"\"))
                { }
                else
                { MyOverallGlobals.defaultWorkSetTemplatesDir = MyOverallGlobals.defaultWorkSetTemplatesDir + @"\"; }
            }
            catch (Exception)
            {
                // Reached when any of these fields is null, since Replace is called on each one;
                // nothing has been created yet, so no rollback is needed.
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Specified directory paths are not valid, Install Canceled";
                return MyOverallGlobals.strResults;
            }


            // Canonical PW prefix for the configured datasource, e.g. datasource DS1 gives
            // "pw:\\DS1\Documents\". Every PW path field must contain it, and later steps remove
            // it with a case-sensitive Replace to get a path relative to the datasource root.
            string pwDSProject2 = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";

            try
            {
                // An additional install validates only the workspace location below; the CADD,
                // custom, organization and template locations are checked only on a full install.
                if (MyOverallGlobals.defaultAdditionalInstall)
                { }
                else
                {
                    // The CADD standards location is checked only when defaultsnewMW is set, the
                    // only case in which install later uses it, for the version block and the
                    // versions cfg upload.
                    if (MyOverallGlobals.defaultsnewMW)
                    {
                        // The match ignores case, and the prefix is then rewritten with the
                        // configured casing while the rest of the user's text is kept: with
                        // datasource DS1, "PW:\\ds1\DOCUMENTS\Std\" becomes
                        // "pw:\\DS1\Documents\Std\". The later case-sensitive Replace calls on
                        // this prefix rely on that rewrite.
                        if (MyOverallGlobals.defaultCADDDir.ToUpper().Contains(pwDSProject2.ToUpper())) //checks that pw path is valid-ish
                        {
                            MyOverallGlobals.defaultCADDDir = pwDSProject2 + MyOverallGlobals.defaultCADDDir.Substring(pwDSProject2.Length);
                        }
                        else
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Invalid path for All CADD standards location, Install Canceled";
                            return MyOverallGlobals.strResults;
                        }
                    }                    

                    // The custom configuration location is required on every full install,
                    // whatever defaultsnewMW says, because setupWorkSpaceSetUpFile always works
                    // inside it.
                    if (MyOverallGlobals.defaultCustomDir.ToUpper().Contains(pwDSProject2.ToUpper())) //checks that pw path is valid-ish
                    {
                        MyOverallGlobals.defaultCustomDir = pwDSProject2 + MyOverallGlobals.defaultCustomDir.Substring(pwDSProject2.Length);
                    }
                    else
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Invalid path for Custom Configuration location, Install Canceled";
                        return MyOverallGlobals.strResults;
                    }

                    // The organization location is validated only when defaultDefineOrg asks for
                    // one; otherwise defaultOrgDir is left as entered.
                    if (MyOverallGlobals.defaultDefineOrg)
                    {
                        if (MyOverallGlobals.defaultOrgDir.ToUpper().Contains(pwDSProject2.ToUpper())) //checks that pw path is valid-ish
                        {
                            MyOverallGlobals.defaultOrgDir = pwDSProject2 + MyOverallGlobals.defaultOrgDir.Substring(pwDSProject2.Length);
                        }
                        else
                        {
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Invalid path for Organization location, Install Canceled";
                                return MyOverallGlobals.strResults;
                        }
                    }



                    // The templates location is validated on every full install, but it is only
                    // applied to PW later when defaultSetWorkSetTemplatesDir is set.
                    if (MyOverallGlobals.defaultWorkSetTemplatesDir.ToUpper().Contains(pwDSProject2.ToUpper()))//checks that pw path is valid-ish
                        {
                            MyOverallGlobals.defaultWorkSetTemplatesDir = pwDSProject2 + MyOverallGlobals.defaultWorkSetTemplatesDir.Substring(pwDSProject2.Length);
                        }
                        else
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Invalid path for WorkArea templates location, Install Canceled";
                            return MyOverallGlobals.strResults;
                        }

                }

                // The workspace location is validated on every install, additional or not, because
                // its last segment becomes the workspace name stored in the registry.
                if (MyOverallGlobals.defaultWorkSpaceDir.ToUpper().Contains(pwDSProject2.ToUpper())) //checks that pw path is valid-ish
                {
                    MyOverallGlobals.defaultWorkSpaceDir = pwDSProject2 + MyOverallGlobals.defaultWorkSpaceDir.Substring(pwDSProject2.Length);
                }
                else
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Invalid path for SOLRIMEX WorkSpace location, Install Canceled";
                    return MyOverallGlobals.strResults;
                }
            }
            catch (Exception exc)
            {
                // Any exception during validation lands here with its message appended; as with
                // the earlier checks, nothing has been created yet.
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Unknown error occured when validation PW locations, Install Canceled";
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                return MyOverallGlobals.strResults;
            }
            #endregion

            #region Bentley Folders

            // An existing install folder is reused rather than treated as an error, but
            // CancelInstall deletes defaultInstallDir recursively on any later failure, including
            // a folder that was already there.
            if (Directory.Exists(MyOverallGlobals.defaultInstallDir))
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Install directory already exists, " + MyOverallGlobals.defaultInstallDir;
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(MyOverallGlobals.defaultInstallDir);
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created install directory, " + MyOverallGlobals.defaultInstallDir;
                }
                catch
                {
                    // This return skips CancelInstall; the only things done so far are stopping
                    // processes and rewriting the path fields.
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Create Install Folder, Install Canceled";
                    return MyOverallGlobals.strResults;
                }
            }

            #endregion

            #region Notifications Folder
            // Fixed notifications folder under Program Files (x86) for the tray tool's files;
            // unlike the install folder its location is not configurable. From this step on every
            // required failure calls CancelInstall before returning.
            if (Directory.Exists(@"C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\"))
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Notifications Install Directory already exists, C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\";
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(@"C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\");
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Created Notifications Install Directory, C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\";
                }
                catch
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Failed to Create Notifications Install Directory, Install Canceled";
                    CancelInstall();
                    return MyOverallGlobals.strResults;
                }
            }

            // All-users start-menu folder; shortcuts and web links extracted below go here, and
            // CancelInstall deletes the folder only when no other product key is left under the
            // same parent.
            if(Directory.Exists(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\"))
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"StartMenu folder already exists";
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\");
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Created Install Folder";
                }
                catch (Exception exc)
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Failed to Create StartMenu Folder, Install Canceled";
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                    CancelInstall();
                    return MyOverallGlobals.strResults;
                    
                }

            }
            #endregion

            #region Extract Embedded Files
            #region Notifications
            // Resources are matched by substring of the upper-cased manifest name, so any
            // namespace or folder prefix the build puts in front of a resource name does not
            // matter; each match is written to a fixed destination name. A resource that matches
            // no name is skipped.
            string notificationfilepath = @"C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\";
            string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            foreach (string tempName in resources)
            {
                // isExtracted is reset for each resource; every branch that writes a file checks
                // it and cancels on false, and extractFile has already logged the reason.
                bool isExtracted = false;
                // This test is a separate if rather than part of the else-if chain below, so a
                // name that matches it is still tested against the names that follow.
                if (tempName.ToUpper().Contains("INSTALLER.EXE"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + "INSTALLER.EXE", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        // CancelInstall removes the install folder and whatever else this run
                        // created, and the log built so far, including extractFile's failure line,
                        // is returned to the caller.
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }

                if (tempName.ToUpper().Contains("AGREEMENT.RTF"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + "AGREEMENT.RTF", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }

                else if (tempName.ToUpper().Contains("GADESC.RTF"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + "GADESC.RTF", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("GA.DLL"))
                {
                    // The same resource is written twice, once beside the tray tool and once into
                    // the install folder, and a failure of either copy cancels.
                    isExtracted = extractFile(notificationfilepath + "GA.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + "GA.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("MICROSOFT.TOOLKIT.UWP.NOTIFICATIONS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "Microsoft.Toolkit.Uwp.Notifications.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("MICROSOFT.WIN32.PRIMITIVES.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "Microsoft.Win32.Primitives.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("NORVERIO-THE-ZEPHYR_ZOOMED.PNG"))
                {
                    isExtracted = extractFile(notificationfilepath + "NORVERIO-The-Zephyr_Zoomed.png", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("NORVERIO_THE_ZEPHYR_ZOOMED.ICO"))
                {
                    isExtracted = extractFile(notificationfilepath + "NORVERIO_The_Zephyr_Zoomed.ico", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("NORLELOR_NOTIFICATIONSTRAY.EXE.CONFIG"))
                {
                    // The .exe.config name is tested before the .exe name because the config
                    // resource's name also contains the executable's name; with the order
                    // reversed, the config resource would be written over the executable.
                    isExtracted = extractFile(notificationfilepath + "NorleLor_NotificationsTray.exe.config", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("NORLELOR_NOTIFICATIONSTRAY.EXE"))
                {
                    isExtracted = extractFile(notificationfilepath + "NorleLor_NotificationsTray.exe", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("NORLELORCADDNOTIFICATIONS.LNK"))
                {
                    // The shortcut resource goes to two places: the notifications folder and the
                    // shared start-menu folder, where it is saved under a different file name.
                    isExtracted = extractFile(notificationfilepath + "NorleLorCADDNotifications.lnk", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                    isExtracted = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\IxletecDOTCADDNotifications.lnk", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.APPCONTEXT.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.AppContext.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.CONSOLE.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Console.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.DIAGNOSTICS.DIAGNOSTICSOURCE.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Diagnostics.DiagnosticSource.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.DIAGNOSTICS.TRACING.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Diagnostics.Tracing.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.GLOBALIZATION.CALENDARS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Globalization.Calendars.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.COMPRESSION.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.IO.Compression.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.COMPRESSION.ZIPFILE.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.IO.Compression.ZipFile.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.IO.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.FILESYSTEM.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.IO.FileSystem.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.FILESYSTEM.PRIMITIVES.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.IO.FileSystem.Primitives.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.NET.SOCKETS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Net.Sockets.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.REFLECTION.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Reflection.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Runtime.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.EXTENSIONS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Runtime.Extensions.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.INTEROPSERVICES.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Runtime.InteropServices.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.INTEROPSERVICES.RUNTIMEINFORMATION.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Runtime.InteropServices.RuntimeInformation.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.ALGORITHMS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Security.Cryptography.Algorithms.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.ENCODING.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Security.Cryptography.Encoding.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.PRIMITIVES.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Security.Cryptography.Primitives.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.X509CERTIFICATES.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Security.Cryptography.X509Certificates.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.XML.READERWRITER.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "System.Xml.ReaderWriter.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("WPFWINDOWS.DLL"))
                {
                    isExtracted = extractFile(notificationfilepath + "WPFWindows.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                
                else if (tempName.ToUpper().Contains("DorveVia.exe.config".ToUpper()))
                {
                    // As with the tray tool, this .exe.config branch must stay ahead of the .exe
                    // branch below, because the config name contains the executable name.
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"DorveVia.exe.config", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("DORVEVIA.EXE"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"DorveVia.exe", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("WINSCP.EXE"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"WinSCP.exe", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("WINSCPNET.DLL"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"WinSCPnet.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("CLOUD_REFRESH.ICO"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"cloud_refresh.ico", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("BELTANO.DLL"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"BeltaNo.dll", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("SOLRIMEX.CFG"))
                {
                    // The workspace cfg is extracted as a template: setupWorkSpaceSetUpFile later
                    // rewrites one line in this local copy and uploads it to PW under the
                    // workspace name.
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEX.cfg", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("MICROSTATION_VERSIONS.CFG"))
                {
                    // The versions cfg is also only a local working copy; later in install its
                    // _USTN_CONFIGURATION line is rewritten and the result uploaded into the CADD
                    // folder in PW.
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS.TTF"))
                {
                    // Font resources are saved under file names that differ from their resource
                    // names; extractFile copies them into the Windows Fonts folder under these
                    // local names, which are the names CancelInstall later deletes from there.
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols.ttf", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_BOLD.TTF"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_BOLD.ttf", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_BOLDITALICS.TTF"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_BOLDITALICS.ttf", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_ITALICS.TTF"))
                {
                    isExtracted = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_ITALICS.ttf", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - MAIN.URL"))
                {
                    // Web link files are written straight into the start-menu folder created above
                    // rather than the install folder.
                    isExtracted = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - Main.url", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - REQUEST FOR SUPPORT.URL"))
                {
                    isExtracted = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - Request for Support.url", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - YOUTUBE CHANNEL.URL"))
                {
                    isExtracted = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - YouTube Channel.url", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
                else if (tempName.ToUpper().Contains("BENTLEY COMMUNITIES - NORVERIO.URL"))
                {
                    isExtracted = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\Bentley Communities - NORVERIO.url", tempName);
                    if (isExtracted)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }




            }
            try
            {
                // Creates the sync tool's start-menu shortcut through the Windows Script Host COM
                // object, pointing at the executable just extracted and using the install folder
                // as its working directory.
                string lnkpath = @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\";
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                string shortcutAddress = System.IO.Path.Combine(lnkpath, @"DorveVia.lnk");
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
                shortcut.Description = "Sync Tool for NorleLor CADD Standards - PW";
                shortcut.WorkingDirectory = MyOverallGlobals.defaultInstallDir;
                shortcut.TargetPath = MyOverallGlobals.defaultInstallDir + @"DorveVia.exe";
                // Save writes the .lnk file to disk; a COM failure here, like any other in this
                // block, cancels the install.
                shortcut.Save();
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Failed to add shortcut for Sync Tool to Start Menu, Install canceled";
                CancelInstall();
                return MyOverallGlobals.strResults;
            }

            #endregion
            #endregion

            #region SyncMetaData

            // Sync metadata is set up only on a full install; an additional install leaves the
            // sync folder as it is.
            if (MyOverallGlobals.defaultAdditionalInstall)
            { }
            else
            {
                // An existing sync folder is kept together with any files already in it.
                if (Directory.Exists(MyOverallGlobals.defaultSyncDir))
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Sync directory already exists, " + MyOverallGlobals.defaultSyncDir;
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(MyOverallGlobals.defaultSyncDir);
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created sync directory, " + MyOverallGlobals.defaultSyncDir;
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create Sync Metadata directory, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }

                // Gives the built-in Users group modify rights on the sync folder; the result is
                // not checked, so a failed ACL change does not stop the install.
                AddAccess(MyOverallGlobals.defaultSyncDir);
                #region 
                // Each metadata file is created only if absent, and its created flag is set only
                // when this run made it, so CancelInstall can remove files this install created
                // and leave ones that were already there.
                if (File.Exists(MyOverallGlobals.defaultSyncDir + @"FileSyncMetaData.txt"))
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "FileSyncMetaData.txt already exists";
                }
                else
                {
                    try
                    {
                        // File.Create returns an open stream; disposing it at once leaves an empty
                        // file and releases the handle before anything else touches it.
                        File.Create(MyOverallGlobals.defaultSyncDir + @"FileSyncMetaData.txt").Dispose();
                        MyOverallGlobals.createdLocal = true;
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created FileSyncMetaData.txt";
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Create FileSyncMetaData.txt file, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }

                if (File.Exists(MyOverallGlobals.defaultSyncDir + @"FTPSyncMetaData.txt"))
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "FTPSyncMetaData.txt already exists";
                }
                else
                {
                    try
                    {
                        File.Create(MyOverallGlobals.defaultSyncDir + @"FTPSyncMetaData.txt").Dispose();
                        MyOverallGlobals.createdFTP = true;
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created FTPSyncMetaData.txt";
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Create FTPSyncMetaData.txt file, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }

                if (File.Exists(MyOverallGlobals.defaultSyncDir + @"SyncLog.txt"))
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "SyncLog.txt already exists";
                }
                else
                {
                    try
                    {
                        File.Create(MyOverallGlobals.defaultSyncDir + @"SyncLog.txt").Dispose();
                        // SyncLog.txt marks createdMetaData rather than a flag of its own;
                        // CancelInstall deletes the whole sync folder only when createdLocal,
                        // createdFTP and createdMetaData are all true.
                        MyOverallGlobals.createdMetaData = true;
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created SyncLog.txt";
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Create SyncLog.txt file, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }


                }

                #endregion

                #region

                // An existing SetUpInfo.txt is not rewritten, so a reinstall keeps the locations
                // that were recorded the first time.
                if (File.Exists(MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt"))
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "SetUpInfo.txt already exists";
                }
                else
                {
                    // Four key=value lines taken from the validated globals, e.g. the first reads
                    // WorkSpaceDir=pw:\\DS1\Documents\WS\ after the prefix rewrite above.
                    string[] newText = new string[]
                    {
                      "WorkSpaceDir=" + MyOverallGlobals.defaultWorkSpaceDir,
                      "WorkSetTemplateDir=" + MyOverallGlobals.defaultWorkSetTemplatesDir,
                      "ORDVersion=" + MyOverallGlobals.defaultORDVersion,
                      "PWDSName=" + MyOverallGlobals.defaultpwDSName
                    };
                    try
                    {
                        // Encoding.UTF8 makes WriteAllLines start the file with a byte-order mark.
                        File.WriteAllLines(MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt", newText, System.Text.Encoding.UTF8);
                        MyOverallGlobals.createdSetup = true;
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created SetUpInfo.txt";
                        MyOverallGlobals.createdMetaData = true;
                    }
                    catch (Exception)
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Create SetUpInfo.txt file, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }

                }
                #endregion

            }



            #endregion

            #region Program Configuration

            // Per-machine data folder for the tray tool; AddAccess right after gives built-in
            // Users modify rights on it, whether the folder was just created or already existed.
            if (Directory.Exists(@"C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\"))
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Notifications ProgramData directory already exists, C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\";
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(@"C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\");
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Created Notifications ProgramData directory, C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\";
                }
                catch
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Failed to Create Notifications ProgramData directory, Install Canceled";
                    CancelInstall();
                    return MyOverallGlobals.strResults;
                }
            }
            AddAccess(@"C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\");

            try
            {
                // The workspace name is the last segment of the workspace path:
                // "pw:\\DS1\Documents\WS\Mine\" is trimmed to end in "Mine" and gives "Mine". The
                // trailing backslash must be trimmed first, otherwise GetFileName would return an
                // empty string.
                MyOverallGlobals.defaultWorkSpaceName = Path.GetFileName(MyOverallGlobals.defaultWorkSpaceDir.TrimEnd('\\'));
                // An empty result falls back to a fixed default name, which then also goes into
                // the registry and the workspace block.
                if (MyOverallGlobals.defaultWorkSpaceName == "")
                {
                    MyOverallGlobals.defaultWorkSpaceName = "SOLRIMEX";
                }

            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to get workspace name, Install Canceled";
                CancelInstall();
                return MyOverallGlobals.strResults;
            }

            try
            {
                // Opened through the 32-bit registry view, so on 64-bit Windows these product keys
                // land under WOW6432Node, the same place CancelInstall reads them back through the
                // same view. CreateSubKey opens a key that exists and creates one that does not.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey regKey = baseKey.CreateSubKey(@"SOFTWARE\NorleLor\CADD");
                RegistryKey regKeyProduct1 = regKey.CreateSubKey(@"Analytics");
                // The analytics opt-in is stored as the text TRUE or FALSE, not as a number.
                if (MyOverallGlobals.defaultGAOptIn)
                {
                    regKeyProduct1.SetValue("OptIn", "TRUE");
                }
                else
                {
                    regKeyProduct1.SetValue("OptIn", "FALSE");
                }                
                regKeyProduct1.Close();

                RegistryKey regKeyProduct = regKey.CreateSubKey(@"Connect");
                RegistryKey regKeyProduct2 = regKeyProduct.CreateSubKey(@"NorleLorCADDStandardsInstaller_PW");
                // These three values record where this install put things; CancelInstall reads
                // WorkspaceName back before deleting the key, and an empty read there means no key
                // was found.
                regKeyProduct2.SetValue("installDir", MyOverallGlobals.defaultInstallDir);
                regKeyProduct2.SetValue("SyncFilesDir", MyOverallGlobals.defaultSyncDir);
                regKeyProduct2.SetValue("WorkspaceName", MyOverallGlobals.defaultWorkSpaceName);
                regKeyProduct2.Close();
                regKeyProduct.Close();                                
                regKey.Close();
                baseKey.Close();

                // Logged only after every key was written and closed; any exception above,
                // including from SetValue, cancels the install.
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Created Registry keys and values for product";
            }
            catch
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Failed to Create and/or add Registry keys and values for product, Install canceled";
                CancelInstall();
                return MyOverallGlobals.strResults;
            }




            #endregion

            #region Registry

            try
            {
                // Adds the tray tool to the machine-wide Run key. Every failure in this block only
                // appends a message; unlike the uninstall entry below, a missing startup entry
                // does not cancel the install.
                using (var rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion", true))
                {
                    if (rk == null)
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Registry key to run Notifications on startup"; }
                    try
                    {
                        RegistryKey key = null;
                        try
                        {
                            key = rk.OpenSubKey("Run", true);
                            if (key == null)
                            { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Registry key to run Notifications on startup"; }
                            // The executable path is quoted so the spaces in Program Files (x86)
                            // do not split the command, and /SILENT follows it as an argument.
                            key.SetValue("NorleLorNotifications", "\"C:\\Program Files (x86)\\OhioDOT\\IxletecDOTCADDNotifications\\NorleLor_NotificationsTray.exe\" /SILENT");
                        }
                        finally
                        {
                            // dont forget to close the store
                            if (key != null)
                            {
                                key.Close();
                            }
                        }
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nAdded Registry key to run Notifications on startup";
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Registry key to run Notifications on startup";
                    }
                }
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Registry key to run Notifications on startup";
            }

            try
            {
                // Registers the program in the machine's uninstall list under a key named by
                // ProgramGuid wrapped in braces; every failure in this block cancels the install.
                using (var rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall", true))
                {
                    if (rk == null)
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Program to Registry, Install canceled"; CancelInstall(); return MyOverallGlobals.strResults; }
                    try
                    {

                        RegistryKey key = null;
                        try
                        {
                            string captionkey = "{" + MyOverallGlobals.ProgramGuid + "}";
                            // An existing key for the same GUID is reopened and overwritten, so
                            // reinstalling keeps a single entry.
                            key = rk.OpenSubKey(captionkey, true) ?? rk.CreateSubKey(captionkey);
                            if (key == null)
                            { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Program to Registry, Install canceled"; CancelInstall(); return MyOverallGlobals.strResults; }

                            // DisplayIcon and UninstallString both point at the installer.exe
                            // extracted into the install folder, quoted for paths with spaces; the
                            // uninstall command is that quoted path followed by /UNINSTALL.
                            string displayicon = "\"" + MyOverallGlobals.defaultInstallDir.Replace(@"/", @"\\") + "installer.exe" + "\"";
                            key.SetValue("DisplayName", "NorleLorCADDStandardsInstaller_PW");
                            key.SetValue("ApplicationVersion", MyOverallGlobals.newestVersion);
                            key.SetValue("Publisher", "NorleLor");
                            key.SetValue("DisplayIcon", displayicon);
                            key.SetValue("DisplayVersion", MyOverallGlobals.newestVersion);
                            key.SetValue("Contact", "cadd.support@agency.example");
                            // InstallDate is today's date written as eight digits, year, then
                            // month, then day.
                            key.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
                            key.SetValue("UninstallString", displayicon + " /UNINSTALL");
                        }
                        finally
                        {
                            // dont forget to close the store
                            if (key != null)
                            {
                                key.Close();
                            }
                        }
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nAdded Program to Registry";
                    }
                    catch
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Program to Registry, Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                }
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to Add Program to Registry, Install canceled";
                CancelInstall();
                return MyOverallGlobals.strResults;
            }
            #endregion

            #region Add WorkSpace Project to PW

            // PW is changed only on a full install; an additional install ends with the local
            // files and registry entries.
            if (MyOverallGlobals.defaultAdditionalInstall)
            { }
            else
            {
                // With defaultSetWorkSetTemplatesDir set, the template folder is found or created
                // and its id stored as the datasource's global WorkArea template setting. A folder
                // id of zero or below skips the setting without logging or cancelling.
                if (MyOverallGlobals.defaultSetWorkSetTemplatesDir)
                {
                    // Removing the canonical prefix leaves a datasource-relative path such as
                    // Std\Templates\, the form createMissingPWFolder walks segment by segment.
                    var tempwsplatesaloc = MyOverallGlobals.defaultWorkSetTemplatesDir.Replace(pwDSProject2, "");
                    int foldID = createMissingPWFolder(tempwsplatesaloc, true);
                    if (foldID > 0)
                    {
                        // A false result from the setting call cancels the install with the
                        // template location in the message.
                        bool isaSet = PWWrappers.aaApi_SetNumericSetting((int)PWConstants.GlobalSettingRequestType.GLOBALSET_WORKSETFOLDER, foldID);
                        if (isaSet)
                        {MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nSet WorkArea Template Location, FolderID= " + foldID + ", Path= " + tempwsplatesaloc + ", DSName= " + MyOverallGlobals.defaultpwDSName; }
                        else
                        { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to set WorkArea Template Location to " + MyOverallGlobals.defaultWorkSetTemplatesDir + ", Install canceled"; CancelInstall(); return MyOverallGlobals.strResults; }
                    }




                }


                // The workspace-level block that names the workspace is created or refreshed on
                // every full install, before the version block and the cfg uploads.
                bool confWSBlock = addWorkSpaceBlock();
                if (confWSBlock)
                { }
                else
                { CancelInstall(); return MyOverallGlobals.strResults; }

                // defaultsnewMW selects the full PW setup: a predefined configuration block linked
                // to the datasource, plus a versions cfg uploaded into the CADD folder.
                if (MyOverallGlobals.defaultsnewMW)
                {

                    // addVersionsBlock returns the new block's id, or -1 on failure; the id is
                    // what the datasource link needs.
                    int confVerBlock = addVersionsBlock();
                    if (confVerBlock > 0)
                    {
                        // The link step logs its own failure, so only CancelInstall is needed
                        // here.
                        bool confDSBlockLink = linkVersionBlocktoDS(confVerBlock);
                        if (confDSBlockLink)
                        { }
                        else
                        {
                            CancelInstall(); return MyOverallGlobals.strResults;
                        }

                    }
                    else
                    { CancelInstall(); return MyOverallGlobals.strResults; }


                    string temploc = MyOverallGlobals.defaultCADDDir.Replace(pwDSProject2, "");
                    // The CADD folder is looked up first and created only when missing; a result
                    // of zero or below after both attempts cancels.
                    int cfgCADDFoldID = PWWrappers.aaApi_GetProjectIdByNamePath(temploc);
                    if (cfgCADDFoldID <= 0)
                    { cfgCADDFoldID = createMissingPWFolder(temploc, true); }

                    if (cfgCADDFoldID <= 0)
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create PW Folder, " + temploc + ", Install canceled";
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }
                    else
                    {
                        // Reads the versions cfg extracted earlier into the install folder and
                        // replaces its first active _USTN_CONFIGURATION assignment with the custom
                        // configuration location from relativeCustomLoc.
                        string[] ms_cfg = System.IO.File.ReadAllLines(MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg");
                        for (int i = 0; i <= ms_cfg.Length - 1; i++)
                        {
                            if (ms_cfg[i].Contains("_USTN_CONFIGURATION"))
                            {
                                // Lines whose first non-blank character is # are comments and
                                // skipped; the Contains test above means the trimmed line is never
                                // empty here.
                                if (ms_cfg[i].Trim().Substring(0, 1) == "#")
                                { }
                                else
                                {
                                    // Upper-casing, trimming and removing every space, then
                                    // comparing the leading characters, accepts any spacing around
                                    // '=' but rejects longer names: "  _USTN_CONFIGURATION = x"
                                    // becomes "_USTN_CONFIGURATION=X" and matches, while
                                    // "_USTN_CONFIGURATION_ROOT = y" gives the prefix
                                    // "_USTN_CONFIGURATION_" and does not.
                                    string sub = ms_cfg[i].ToUpper().Trim().Replace(" ", "").Substring(0, "_USTN_CONFIGURATION=".Length);
                                    if (sub == "_USTN_CONFIGURATION=")
                                    {
                                        string relativeloc = relativeCustomLoc();
                                        // Only the first matching line is rewritten, indented by
                                        // four spaces; the loop stops there and later assignments
                                        // keep their text.
                                        ms_cfg[i] = "    _USTN_CONFIGURATION" + " = " + relativeloc;
                                        break;
                                    }

                                }
                            }
                        }
                        // The local file is deleted before the edited lines are written back
                        // below; a failed delete is ignored because WriteAllLines overwrites an
                        // existing file anyway.
                        try
                        { System.IO.File.Delete(MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg"); }
                        catch { }

                        try
                        {
                            // Finds a document with the same file name, compared without case, in
                            // the CADD folder and deletes it together with its file; a refused
                            // delete cancels the install, while an exception during the search is
                            // ignored and the upload is still attempted.
                            int totalCount = PWWrappers.aaApi_SelectDocumentsByProjectId(cfgCADDFoldID);
                            if (totalCount > 0)
                            {
                                for (int i = 0; i <= totalCount - 1; i++)
                                {
                                    // Document properties are read by index from the result set
                                    // that aaApi_SelectDocumentsByProjectId just filled, so the
                                    // select must come first and the index runs from 0 to
                                    // totalCount - 1.
                                    int DocID = PWWrappers.aaApi_GetDocumentNumericProperty((int)PWConstants.DataSetNumericPropertyID.DOCUMENT_NUMBER, i);
                                    string DocFileName = PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, i);
                                    if (DocFileName.ToUpper() == "MicroStation_Versions.cfg".ToUpper())
                                    {
                                        bool removeoldVerCFG = PWWrappers.aaApi_DeleteDocument((uint)PWConstants.DeleteDocumentMask.DELDOC_MASK_PHYSICAL, cfgCADDFoldID, DocID);
                                        if (removeoldVerCFG)
                                        { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nDeleted existing MicroStation_Versions.cfg file, " + temploc; }
                                        else
                                        {
                                            // The PW error detail and message are read right after
                                            // the failed call so they describe that call, and both
                                            // go into the log.
                                            var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                            var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to delete existing MicroStation_Versions.cfg file, " + temploc + ", Install canceled";
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                                            CancelInstall();
                                            return MyOverallGlobals.strResults;
                                        }
                                        break;
                                    }

                                }
                            }
                        }
                        catch (Exception)
                        { }

                        try
                        {
                            // The edited lines are written back as UTF-8, and that local file
                            // becomes the source of the new PW document.
                            System.IO.File.WriteAllLines(MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg", ms_cfg, System.Text.Encoding.UTF8);

                            int newFuid = 0;
                            int newFparent = 0;
                            StringBuilder strExt2 = new StringBuilder();
                            strExt2.Append("cfg");
                            // The application id registered for the cfg extension is looked up and
                            // passed to the new document.
                            int extID2 = PWWrappers.aaApi_GetFExtensionApplication(strExt2);
                            int newrevision = 0;
                            int newDocReserveFlag = 0;
                            string localFile = MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg";
                            string newFileName = "MicroStation_Versions.cfg";
                            string newFmodifiedDateTime = null;
                            StringBuilder outFileName = new StringBuilder(2048, 2048);
                            int outStatus2 = 0;
                            // Creates the document in the CADD folder from the local file, using
                            // the same name for document and file; outFileName is a 2048-character
                            // buffer whose capacity is passed along with it.
                            bool createfile = PWWrappers.aaApi_CreateDocument(ref newFuid, cfgCADDFoldID, newFparent, 0, 0, extID2, newrevision, newDocReserveFlag, localFile, newFileName, newFileName, newFmodifiedDateTime, newFmodifiedDateTime, false, (uint)PWConstants.CheckInOutActionFlag.DCPA_NOCHECKIN_ONCOPYOUT, outFileName, outFileName.MaxCapacity, ref outStatus2);

                            // A false return cancels with the PW error text; a .NET exception from
                            // the write or the call cancels through the catch below.
                            if (createfile)
                            { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nAdded MicroStation_Versions.cfg file"; }
                            else
                            {
                                var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\nFailed to add MicroStation_Versions.cfg file, PW Error below, Install canceled";
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                                CancelInstall();
                                return MyOverallGlobals.strResults;
                            }

                        }
                        catch (Exception exc)
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to add MicroStation_Versions.cfg file to PW, .net Error below, Install canceled";
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                            CancelInstall();
                            return MyOverallGlobals.strResults;
                        }
                    }
                }

                // The configured workspace folder must exist or be creatable before
                // setupWorkSpaceSetUpFile runs; that method picks its own target folder for the
                // workspace cfg upload.
                string temploc2 = MyOverallGlobals.defaultWorkSpaceDir.Replace(pwDSProject2, "");
                int defaultWSFoldID = PWWrappers.aaApi_GetProjectIdByNamePath(temploc2);
                if (defaultWSFoldID <= 0)
                { defaultWSFoldID = createMissingPWFolder(temploc2, true); }

                if (defaultWSFoldID > 0)
                {
                    // setupWorkSpaceSetUpFile logs its own failures, so a false result only needs
                    // the rollback.
                    bool isWSSet = setupWorkSpaceSetUpFile();
                    if (isWSSet)
                    { }
                    else
                    {
                        CancelInstall();
                        return MyOverallGlobals.strResults;
                    }

                }
                else
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create PW Folder, " + temploc2 + ", Install canceled";
                    CancelInstall();
                    return MyOverallGlobals.strResults;
                }
            }
            #endregion

            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Program Successfully Installed!";
            return MyOverallGlobals.strResults;

        }

        /// <summary>
        /// Removes the product: stops the two helper processes, starts a hidden batch file that
        /// keeps deleting the install folder until it is gone, then runs CancelInstall for
        /// everything else. Every step swallows its exceptions, and the method returns true in all
        /// cases.
        /// </summary>
        public static bool uninstall()
        {
            try
            {
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "NorleLor_NotificationsTray");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch
            { }

            try
            {
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "DorveVia");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch
            { }

            try
            {
                //create temp bat file that keeps trying to remove the install directory that is passed in.
                //this is the trick we use to delete itself and the install directory.
                //we can't delete the files while the exe is running so we need to remove it after.
                string tempPath = System.IO.Path.GetTempPath();
                // The batch deletes regInstallDir, while CancelInstall below deletes
                // defaultInstallDir.
                string folderPath = MyOverallGlobals.regInstallDir;
                string tempBat = tempPath + @"\" + "tempNorleLorCADD_PWselfdelete.bat";
                // The batch repeats RD /S /Q until the folder no longer exists, so it keeps
                // retrying while files in it are still in use, then deletes its own file through
                // %0. The folder path is quoted for spaces.
                string text = "@echo off\n" +
                                ":loop\n" +
                                "RD /S /Q " + "\"" + folderPath + "\"\n" +
                                "if Exist " + "\"" + folderPath + "\" GOTO loop\n" +
                                "del %0";
                System.IO.StreamWriter sw = new System.IO.StreamWriter(tempBat);
                sw.Write(text);
                sw.Close();
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = tempBat;
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                // UseShellExecute lets the shell start the .bat file by its extension.
                proc.StartInfo.UseShellExecute = true;
                proc.Start();



            }
            catch (Exception)
            {
            }

            // With defaultPurgeSync set, all three created flags are forced true so CancelInstall
            // deletes the whole sync folder instead of only the files this run created.
            if (MyOverallGlobals.defaultPurgeSync)
            {
                MyOverallGlobals.createdFTP = true;
                MyOverallGlobals.createdLocal = true;
                MyOverallGlobals.createdMetaData = true;
            }
            // CancelInstall does the rest of the removal, including the registry keys, shared
            // folders, fonts and the uninstall entry.
            CancelInstall();
            return true;

        }

        /// <summary>
        /// Refreshes installed files without reconfiguring anything: stops the two helper
        /// processes, extracts the embedded resources over the existing files, and updates
        /// DisplayVersion and InstallDate in the uninstall entry. Unlike install, a failure neither
        /// stops the loop nor rolls anything back; it sets issuccess1 to true, and a true
        /// issuccess1 at the end makes the method return false.
        /// </summary>
        public static bool update()
        {
            try
            {
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "NorleLor_NotificationsTray");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch
            { }

            try
            {
                IEnumerable<Process> proclist1 = Process.GetProcesses().Where(pr => pr.ProcessName == "DorveVia");
                foreach (Process ts in proclist1)
                {
                    ts.Kill();
                }
            }
            catch
            { }


            #region Set paths
            // Same fixed notifications folder that install created.
            string notificationfilepath = @"C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\";
            #endregion


            // Same name matching and destinations as install, including the .exe.config branches
            // ahead of the .exe branches, except that no branch here matches the installer
            // executable.
            string[] resources = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            bool issuccess1 = false;
            foreach (string tempName in resources)
            {
                bool isExtracted1 = false;
                if (tempName.ToUpper().Contains("AGREEMENT.RTF"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"AGREEMENT.RTF", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }

                else if (tempName.ToUpper().Contains("GADESC.RTF"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"GADESC.RTF", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("GA.DLL"))
                {
                    // Written to both folders as in install; a failure of either copy marks the
                    // update as failed but the loop goes on.
                    isExtracted1 = extractFile(notificationfilepath + "GA.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + "GA.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("MICROSOFT.TOOLKIT.UWP.NOTIFICATIONS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "Microsoft.Toolkit.Uwp.Notifications.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("MICROSOFT.WIN32.PRIMITIVES.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "Microsoft.Win32.Primitives.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("NORVERIO-THE-ZEPHYR_ZOOMED.PNG"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "NORVERIO-The-Zephyr_Zoomed.png", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("NORVERIO_THE_ZEPHYR_ZOOMED.ICO"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "NORVERIO_The_Zephyr_Zoomed.ico", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("NORLELOR_NOTIFICATIONSTRAY.EXE.CONFIG"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "NorleLor_NotificationsTray.exe.config", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("NORLELOR_NOTIFICATIONSTRAY.EXE"))
                {
                    // The tray executable can be overwritten because the process was stopped at
                    // the start of this method.
                    isExtracted1 = extractFile(notificationfilepath + "NorleLor_NotificationsTray.exe", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("NORLELORCADDNOTIFICATIONS.LNK"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "NorleLorCADDNotifications.lnk", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                    isExtracted1 = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\IxletecDOTCADDNotifications.lnk", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.APPCONTEXT.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.AppContext.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.CONSOLE.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Console.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.DIAGNOSTICS.DIAGNOSTICSOURCE.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Diagnostics.DiagnosticSource.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.DIAGNOSTICS.TRACING.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Diagnostics.Tracing.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.GLOBALIZATION.CALENDARS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Globalization.Calendars.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.COMPRESSION.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.IO.Compression.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.COMPRESSION.ZIPFILE.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.IO.Compression.ZipFile.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.IO.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.FILESYSTEM.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.IO.FileSystem.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.IO.FILESYSTEM.PRIMITIVES.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.IO.FileSystem.Primitives.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.NET.SOCKETS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Net.Sockets.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.REFLECTION.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Reflection.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Runtime.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.EXTENSIONS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Runtime.Extensions.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.INTEROPSERVICES.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Runtime.InteropServices.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.RUNTIME.INTEROPSERVICES.RUNTIMEINFORMATION.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Runtime.InteropServices.RuntimeInformation.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.ALGORITHMS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Security.Cryptography.Algorithms.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.ENCODING.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Security.Cryptography.Encoding.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.PRIMITIVES.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Security.Cryptography.Primitives.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.SECURITY.CRYPTOGRAPHY.X509CERTIFICATES.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Security.Cryptography.X509Certificates.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SYSTEM.XML.READERWRITER.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "System.Xml.ReaderWriter.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("WPFWINDOWS.DLL"))
                {
                    isExtracted1 = extractFile(notificationfilepath + "WPFWindows.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("DORVEVIA.EXE.CONFIG"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"DorveVia.exe.config", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("DORVEVIA.EXE"))
                {
                    // The sync tool executable can be overwritten for the same reason, its process
                    // having been stopped above.
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"DorveVia.exe", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("WINSCP.EXE"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"WinSCP.exe", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("WINSCPNET.DLL"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"WinSCPnet.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("CLOUD_REFRESH.ICO"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"cloud_refresh.ico", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("BELTANO.DLL"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"BeltaNo.dll", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("SOLRIMEX.CFG"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEX.cfg", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("MICROSTATION_VERSIONS.CFG"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"MicroStation_Versions.cfg", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS.TTF"))
                {
                    // Font resources go through extractFile's font handling again, which releases,
                    // replaces and reloads a font file already in the Fonts folder.
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols.ttf", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_BOLD.TTF"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_BOLD.ttf", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_BOLDITALICS.TTF"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_BOLDITALICS.ttf", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("OHDOTSYMBOLS_ITALICS.TTF"))
                {
                    isExtracted1 = extractFile(MyOverallGlobals.defaultInstallDir + @"SOLRIMEXSymbols_ITALICS.ttf", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - MAIN.URL"))
                {
                    isExtracted1 = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - Main.url", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - REQUEST FOR SUPPORT.URL"))
                {
                    isExtracted1 = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - Request for Support.url", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("CADD SERVICES - YOUTUBE CHANNEL.URL"))
                {
                    isExtracted1 = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\CADD Services - YouTube Channel.url", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }
                else if (tempName.ToUpper().Contains("BENTLEY COMMUNITIES - NORVERIO.URL"))
                {
                    isExtracted1 = extractFile(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\Bentley Communities - NORVERIO.url", tempName);
                    if (isExtracted1)
                    { }
                    else
                    { issuccess1 = true; }
                }


            }

            #region Reg version
            RegistryKey regkey = null;
            try
            {
                // The 32-bit view's SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall is the
                // WOW6432Node key that install wrote through the explicit path, so on 64-bit
                // Windows this opens the same entry. If the entry is missing, OpenSubKey returns
                // null, SetValue throws and the catch logs a failure.
                regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Uninstall\\{" + MyOverallGlobals.ProgramGuid + "}", true);
                regkey.SetValue("DisplayVersion", MyOverallGlobals.newestVersion);
                regkey.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
                regkey.Close();
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Updated InstallDate and DisplayVersion for program";
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to update InstallDate and DisplayVersion for program";
                // A registry failure counts as a failed update, the same as a failed extraction.
                issuccess1 = true;
            }

            #endregion


            // issuccess1 is true when any extraction or the registry update failed.
            if (issuccess1)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to update!";
                return false;
            }
            else
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Update Complete!";
                return true;
            }


        }

        /// <summary>
        /// Undoes what install created and serves as the removal step of uninstall. It deletes the
        /// install folder, then either the whole sync folder or just the metadata files flagged as
        /// created, reads the workspace name and deletes this product's registry key; when no
        /// sibling key remains under the same parent it also removes the shared start-menu folder,
        /// notification folders, startup entry, fonts and the root product key. Finally it removes
        /// the uninstall entry. Each step catches its own exceptions so the later steps still run.
        /// </summary>
        public static void CancelInstall()
        {
            try
            {
                // Recursive delete of the whole install folder, including one that existed before
                // install ran; a locked file makes it fail and the failure is silently skipped.
                Directory.Delete(MyOverallGlobals.defaultInstallDir, true);
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed install folder, " + MyOverallGlobals.defaultInstallDir;
            }
            catch (Exception)
            { }

            // Only when all three flags are set is the folder itself removed; otherwise each
            // flagged file is deleted on its own and the folder stays.
            if (MyOverallGlobals.createdLocal && MyOverallGlobals.createdFTP && MyOverallGlobals.createdMetaData)
            {
                try
                {
                    Directory.Delete(MyOverallGlobals.defaultSyncDir, true);
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed sync folder, " + MyOverallGlobals.defaultSyncDir;
                }
                catch (Exception)
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to removed sync folder, " + MyOverallGlobals.defaultSyncDir;
                }
            }
            else
            {
                if (MyOverallGlobals.createdLocal)
                {
                    try
                    {
                        File.Delete(MyOverallGlobals.defaultSyncDir + @"FileSyncMetaData.txt");
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed FileSyncMetaData.txt from " + MyOverallGlobals.defaultSyncDir;
                    }
                    catch
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + " Failed to removed FileSyncMetaData.txt from " + MyOverallGlobals.defaultSyncDir; }
                }
                if (MyOverallGlobals.createdFTP)
                {
                    try
                    {
                        File.Delete(MyOverallGlobals.defaultSyncDir + @"FTPSyncMetaData.txt");
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed FTPSyncMetaData.txt from " + MyOverallGlobals.defaultSyncDir;
                    }
                    catch
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + " Failed to removed FTPSyncMetaData.txt from " + MyOverallGlobals.defaultSyncDir; }
                }
                if (MyOverallGlobals.createdMetaData)
                {
                    try
                    {
                        File.Delete(MyOverallGlobals.defaultSyncDir + @"SyncLog.txt");
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed SyncLog.txt from " + MyOverallGlobals.defaultSyncDir;
                    }
                    catch
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + " Failed to removed SyncLog.txt from " + MyOverallGlobals.defaultSyncDir; }
                }
                // SetUpInfo.txt has its own flag and is never removed by the whole-folder branch
                // unless that branch runs.
                if (MyOverallGlobals.createdSetup)
                {
                    try
                    {
                        File.Delete(MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt");
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed SetUpInfo.txt from " + MyOverallGlobals.defaultSyncDir;
                    }
                    catch
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + " Failed to removed SetUpInfo.txt from " + MyOverallGlobals.defaultSyncDir; }
                }
            }

            string tempWorkSpaceName = "";
            try
            {
                // CreateSubKey is used even for reading, so it opens the keys when present and
                // creates them otherwise. A missing WorkspaceName value makes GetValue return null
                // and ToString throw, which leaves tempWorkSpaceName empty.
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                RegistryKey regKey = baseKey.CreateSubKey(@"SOFTWARE\NorleLor\CADD");
                RegistryKey regKeyProduct = regKey.CreateSubKey(@"Connect");
                RegistryKey regKeyProduct2 = regKeyProduct.CreateSubKey(@"NorleLorCADDStandardsInstaller_PW");
                tempWorkSpaceName = regKeyProduct2.GetValue("WorkspaceName").ToString();
                regKeyProduct2.Close();
                regKeyProduct.Close();
                regKey.Close();
                baseKey.Close();
            }
            catch
            {
            }

            try
            { 
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // DeleteSubKey throws when the key is missing or still has subkeys; either way the
                // exception is swallowed and nothing is logged.
                baseKey.DeleteSubKey(@"SOFTWARE\NorleLor\CADD\Connect\NorleLorCADDStandardsInstaller_PW");
                baseKey.Close();
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed Registry Key for product";
            }
            catch { }


            #region Remove Changes to PW
            if (tempWorkSpaceName == "")//no registry key found
            { }
            else
            {
                if (MyOverallGlobals.defaultRemovecfg)
                {
                    if (MyOverallGlobals.isMSCinstalled)
                    { }
                    if (MyOverallGlobals.isORDinstalled)
                    {
                    }
                }
            }
            #endregion

            #region Delete Start Menu Stuff
            try
            {
                RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                // Counts the keys still under the Connect parent after this product's key was
                // removed, to tell whether any sibling product key remains; the loop leaves
                // tempStandardCount equal to the number of subkey names.
                RegistryKey regKey = baseKey.OpenSubKey(@"SOFTWARE\NorleLor\CADD\Connect");

                int tempStandardCount = 0;
                var myarrays = regKey.GetSubKeyNames();
                foreach (var w in myarrays.ToList())
                {
                    tempStandardCount = tempStandardCount + 1;
                }
                regKey.Close();
                // With a sibling key left, only start-menu files whose full upper-cased path
                // contains PW are deleted, and the shared folders, fonts and startup entry are
                // kept. The folder's own path does not contain PW, so the test depends on the file
                // names.
                if (tempStandardCount > 0)
                {
                    try
                    {
                        string[] files = System.IO.Directory.GetFiles(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\");
                        foreach (var file in files)
                        {

                            if (file.ToUpper().Contains("PW"))
                            {
                                try
                                {
                                    File.Delete(file);
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed " + file;
                                }
                                catch
                                { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to removed " + file; }
                            }



                        }
                    }
                    catch
                    { }

                }
                else
                {
                    try
                    {
                        // No sibling left: the whole root product key, including the analytics
                        // value, is deleted from the 32-bit view.
                        baseKey.DeleteSubKeyTree(@"SOFTWARE\NorleLor");
                    }
                    catch
                    {

                    }

                    try
                    {
                        // The start-menu folder, both notification folders and the startup Run
                        // value are removed in turn, each in its own try so one failure does not
                        // skip the rest.
                        Directory.Delete(@"C:\ProgramData\Microsoft\Windows\Start Menu\Programs\NorleLor-CADD\", true);
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Removed StartMenu Folder";
                    }
                    catch
                    {

                    }

                    try
                    {
                        Directory.Delete(@"C:\Program Files (x86)\OhioDOT\IxletecDOTCADDNotifications\", true);
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Removed Notifications install Folder";
                    }
                    catch (Exception)
                    {

                    }

                    try
                    {
                        Directory.Delete(@"C:\ProgramData\NorleLor\IxletecDOTCADDNotifications\", true);
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Removed Notifications ProgramData Folder";
                    }
                    catch (Exception)
                    {

                    }

                    try
                    {
                        //delete registry key to run NorleLor_NotificationsTray.exe
                        RegistryKey baseKey2 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                        RegistryKey regKey2 = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                        regKey2.DeleteValue("NorleLorNotifications");
                        regKey2.Close();
                        baseKey2.Close();
                        // Logged only when the Run value was found and deleted.
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + @"Removed Notifications Program from startup";
                    }
                    catch (Exception)
                    {

                    }

                    
                    // Two families of four font faces are removed in three stages: release each
                    // loaded face with RemoveFontResource, delete its file from the Fonts folder,
                    // then delete its registry value. The value names follow the pattern
                    // extractFile writes, family plus style plus " (TrueType)", so a family F
                    // gives "F Bold Italic (TrueType)".
                    try
                    {
                        //Remove font files by first stop using them.
                        try
                        {
                            // The return value is ignored; a face that was never loaded just makes
                            // the call return zero, so the catch only guards against marshalling
                            // errors.
                            RemoveFontResource(@"C:\Windows\Fonts\ODOTcadd.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\ODOTcadd_BOLD.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\ODOTcadd_BOLDITALICS.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\ODOTcadd_ITALICS.ttf");
                        }
                        catch
                        { }

                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\ODOTcadd.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\ODOTcadd_BOLD.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\ODOTcadd_BOLDITALICS.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\ODOTcadd_ITALICS.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            var regkeyKeyFontStuff = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                            var regkeyKeyFontStuff2 = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", true);
                            // Each value is deleted in its own try so a face that was never
                            // registered does not stop the removal of the others.
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("ODOTcadd (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("ODOTcadd Bold (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("ODOTcadd Bold Italic (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("ODOTcadd Italic (TrueType)");
                            }
                            catch
                            { }

                            regkeyKeyFontStuff2.Close();

                            regkeyKeyFontStuff.Close();
                        }
                        catch (Exception)
                        {

                        }
                        // The second family's files are the ones extractFile copied into the Fonts
                        // folder under the local names chosen during install.
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\SOLRIMEXSymbols.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\SOLRIMEXSymbols_BOLD.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\SOLRIMEXSymbols_BOLDITALICS.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            RemoveFontResource(@"C:\Windows\Fonts\SOLRIMEXSymbols_ITALICS.ttf");
                        }
                        catch
                        { }

                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\SOLRIMEXSymbols.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\SOLRIMEXSymbols_BOLD.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\SOLRIMEXSymbols_BOLDITALICS.ttf");
                        }
                        catch
                        { }
                        try
                        {
                            File.Delete(@"C:\Windows\Fonts\SOLRIMEXSymbols_ITALICS.ttf");
                        }
                        catch
                        { }

                        try
                        {
                            var regkeyKeyFontStuff = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                            var regkeyKeyFontStuff2 = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", true);
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("SOLRIMEXSymbols (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("SOLRIMEXSymbols Bold (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("SOLRIMEXSymbols Bold Italic (TrueType)");
                            }
                            catch
                            { }
                            try
                            {
                                regkeyKeyFontStuff2.DeleteValue("SOLRIMEXSymbols Italic (TrueType)");
                            }
                            catch
                            { }

                            regkeyKeyFontStuff2.Close();

                            regkeyKeyFontStuff.Close();

                        }
                        catch (Exception)
                        {

                        }

                        // Logged once the font steps have run, whether or not each individual
                        // removal succeeded.
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Uninstalled Fonts";
                    }
                    catch
                    {

                    }
                }

                baseKey.Close();
            }
            catch
            {

            }

            #endregion

            #region Remove Program From Add/Remove Programs

            try
            {
                // Deletes the uninstall entry through the 32-bit view, the same key install
                // created; a missing key throws and is ignored, so running this twice is harmless.
                using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                {
                    key.DeleteSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + MyOverallGlobals.ProgramGuid + "}");  //Delete uninstaller
                    key.Close();
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Removed program from programs and features";
                }
            }
            catch { }
            #endregion


        }

        /// <summary>
        /// Writes the embedded resource embedName to localfilefullpath, overwriting any existing
        /// file, and logs the outcome. For a .ttf resource it then installs the written file as a
        /// system font. Returns false after logging on any failure; install treats that as fatal
        /// and update as a failed update.
        /// </summary>
        public static bool extractFile(string localfilefullpath, string embedName)
        {
            string extractedfileName = Path.GetFileName(localfilefullpath);
            try
            {
                // GetManifestResourceStream returns null for a name that is not embedded, and the
                // null stream then throws on Length, which lands in the catch like any other
                // failure.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(embedName))
                {
                    // FileMode.Create truncates an existing file, so a shorter new resource leaves
                    // no stale bytes behind.
                    FileStream destination = new FileStream(localfilefullpath, FileMode.Create);
                    // Copies one byte per iteration for stream.Length iterations, so the written
                    // file has exactly the resource's length.
                    for (int i = 0; i < stream.Length; i++)
                        destination.WriteByte((byte)stream.ReadByte());
                    destination.Close();
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Extracted " + embedName;
                }
            }
            catch (Exception)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Extract " + embedName + ", Install canceled";
                return false;
            }

            // The font test looks at the resource name, but the Fonts-folder file name comes from
            // localfilefullpath, so a destination renamed by install keeps that new name in the
            // Fonts folder.
            if (embedName.ToUpper().EndsWith(".TTF"))
            {
                try
                {
                    // Environment.SpecialFolder.Fonts is the Windows Fonts folder; the target is
                    // that folder plus the local file name.
                    var fontInstallFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), Path.GetFileName(localfilefullpath));
                    // A font not yet present is copied in, loaded for the session and registered;
                    // one already present is released, overwritten and reloaded, and its registry
                    // value is left as it was.
                    if (!File.Exists(fontInstallFilePath))
                    {
                        File.Copy(localfilefullpath, fontInstallFilePath, true);

                        bool isCopiesToFontFolder = System.IO.File.Exists(fontInstallFilePath);
                        // PrivateFontCollection loads the copied file only so that the first
                        // family's name can be read from it.
                        PrivateFontCollection pfc1 = new PrivateFontCollection();
                        pfc1.AddFontFile(fontInstallFilePath);

                        var fontFamilyName = pfc1.Families[0].Name;
                        // each face gets its own entry, named as uninstall removes them
                        var fontFileName = extractedfileName.ToUpper();
                        // Order matters: _BOLDITALICS is tested before _BOLD because it contains
                        // it. File X_BOLDITALICS.TTF gives " Bold Italic", X_BOLD.TTF gives "
                        // Bold", X_ITALICS.TTF gives " Italic", and X.TTF gives an empty suffix.
                        var fontStyleName = fontFileName.Contains("_BOLDITALICS") ? " Bold Italic" : fontFileName.Contains("_BOLD") ? " Bold" : fontFileName.Contains("_ITALICS") ? " Italic" : "";


                        // Loads the font into the current session so it is usable without a
                        // restart; the returned count is not checked.
                        var is1 = AddFontResource(fontInstallFilePath);
                        // Registers the face under the machine's Fonts key with a value named
                        // family, style and " (TrueType)", e.g. "F Bold (TrueType)", whose data is
                        // the bare file name inside the Fonts folder.
                        Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Fonts", fontFamilyName + fontStyleName + " (TrueType)", extractedfileName, RegistryValueKind.String);
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Installed font, " + embedName;
                    }
                    else
                    {
                        // The loaded copy is released first so File.Copy can replace the file, and
                        // it is loaded again after the copy.
                        RemoveFontResource(fontInstallFilePath);
                        File.Copy(localfilefullpath, fontInstallFilePath, true);
                        AddFontResource(fontInstallFilePath);

                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Updated Font already Installed, " + embedName;
                    }


                }
                catch (Exception exc)
                {
                    // A font failure fails the whole extraction even though the file itself was
                    // written to localfilefullpath.
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Install Font, " + embedName + ", Install canceled";
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Adds an allow rule giving the built-in Users group Modify rights on folderDir. Container
        /// and object inheritance combined with NoPropagateInherit make the rule reach the folder's
        /// direct files and subfolders but not their descendants. Returns false when the folder
        /// does not exist or the ACL cannot be read or written; both calls in this file ignore the
        /// result.
        /// </summary>
        public static bool AddAccess(string folderDir)
        {

            bool isvlid = System.IO.Directory.Exists(folderDir);
            if (isvlid)
            {

            }
            else
            {
                return false;
            }

            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(folderDir);


                // The current ACL is read, extended with the new rule and written back, so
                // existing rules are kept.
                DirectorySecurity dSecurity = dInfo.GetAccessControl();
                dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null), FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));

                dInfo.SetAccessControl(dSecurity);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates, at the predefined level, a configuration block that sets _CONFIGURATION_ROOT to
        /// the CADD standards folder and conditionally includes the versions cfg stored there. Any
        /// existing predefined block with the same fixed name is deleted first, then the block and
        /// its variables are added one at a time, each only if the previous call succeeded. Returns
        /// the new block id, or -1 when the CADD folder is not found, the old block cannot be
        /// deleted or any creation step fails.
        /// </summary>
        public static int addVersionsBlock()
        {
            try
            {
                string temploc = MyOverallGlobals.defaultCADDDir;
                string pwDSProject = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";
                // The CADD folder must already exist: it is looked up here, not created, and a
                // missing folder makes the method return -1.
                string temploc2 = temploc.Replace(pwDSProject, "");
                int cfgCADDFoldID = PWWrappers.aaApi_GetProjectIdByNamePath(temploc2);

                if (cfgCADDFoldID > 0)
                {
                    #region delete existing block
                    bool istempsuccess = false;
                    // Lists all predefined-level blocks and deletes the first one with the fixed
                    // name, compared without case. istempsuccess ends true when no block matches
                    // or the delete succeeded, and false only when the delete failed.
                    IntPtr delcsbBuffer = PWWrappers.workspace_selectConfBlocksByLevel(PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED);
                    int itemCount1 = PWWrappers.workspace_getItemCountInDataBuffer(delcsbBuffer);
                    if (itemCount1 > 0)
                    {
                        for (int i = 0; i < itemCount1; i++)
                        {
                            string csbname1 = PWWrappers.workspace_getDataBufferStringProperty(delcsbBuffer, (int)PWConstants.BLOCK_D_STRING_PROPS.B_NAME, i);
                            int csbBlockId = PWWrappers.workspace_getDataBufferNumericProperty(delcsbBuffer, (int)PWConstants.BLOCK_D_NUM_PROPS.B_CONFBLKID, i);
                            if (csbname1.ToUpper() == ("MicroStation_Configuration").ToUpper())
                            {
                                bool isWSCSBdelete = PWWrappers.workspace_deleteConfBlock(csbBlockId);
                                if (isWSCSBdelete)
                                {
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Deleted existing Predefiend CSB named MicroStation_Configuration";
                                    istempsuccess = true;
                                }
                                else
                                {
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to delete existing Predefiend CSB named MicroStation_Configuration, Install canceled";
                                    istempsuccess = false;
                                }
                                break;
                            }
                            else
                            {
                                istempsuccess = true;
                            }
                        }
                    }
                    else
                    {
                        istempsuccess = true;
                    }

                    #endregion

                    // A failed delete returns -1 without a second log line, since the failure was
                    // already logged above.
                    if (istempsuccess)
                    {
                        bool issuccess = false;
                        int cfgBlockID = 0;
                        UInt32 blockFlags = 0;
                        // Block flags are zero; the new id comes back through cfgBlockID, and it
                        // is what every variable below attaches to and what the method returns.
                        bool isCSBCreated = PWWrappers.workspace_createConfBlock(@"MicroStation_Configuration", "Calls cfg file that kicks off which cadd standard to load", blockFlags, PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref cfgBlockID);
                        if (isCSBCreated)
                        {
                            // _CONFIGURATION_ROOT gets a project-type value carrying the CADD
                            // folder's id in valInt rather than a string path.
                            PWConstants.WorkspaceValueInfo csbWSValue1;
                            csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                            csbWSValue1.opType = PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_ASSIGNMENT;
                            csbWSValue1.valType = PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_PROJECT;
                            csbWSValue1.valInt = cfgCADDFoldID;
                            csbWSValue1.valDouble = 0;

                            // The struct is copied into freshly allocated unmanaged memory with
                            // StructureToPtr, and that pointer is passed to the native call with a
                            // value count of 1.
                            int valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                            IntPtr ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                            Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                            UInt32 valLen1 = 1;
                            int newcfgProjID = 0;
                            uint newFlag = 0;
                            bool isWSCSBVarCreated = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag, "_CONFIGURATION_ROOT", "Set location of all cadd standards", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID);
                            if (isWSCSBVarCreated)
                            {
                                issuccess = true;
                            }
                            else
                            {
                                string deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                string messerror = PWWrappers.aaApi_GetLastErrorMessage();

                                issuccess = false;
                            }

                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                // valLen1 is reset to zero because workspace_createVarStringValue
                                // takes the pointer and the length by ref and sets both for the
                                // string value it builds.
                                valLen1 = 0;
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"$(_CONFIGURATION_ROOT)MicroStation_Versions.cfg", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_ASSIGNMENT, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID5 = 0;
                                    uint newFlag5 = 0;
                                    // _Version_CFG holds $(_CONFIGURATION_ROOT) followed by the
                                    // versions cfg file name, so it points into the CADD folder
                                    // assigned just above.
                                    bool isWSCSBVarCreat5 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag5, "_Version_CFG", "Set location of cfg file that kicks off config and include it", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID5);
                                    if (isWSCSBVarCreat5)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }
                            }

                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                valLen1 = 0;
                                // The next five variables are directives flagged
                                // CONFVARDESC_DIRECTIVE; each one's name is the directive keyword
                                // and its string value the argument. Added in this sequence they
                                // give: if exists ($(_Version_CFG)), include $(_Version_CFG),
                                // else, error CFG File Not Found, endif.
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"exists ($(_Version_CFG))", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_DIRECTIVE, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID1 = 0;
                                    uint newFlag1 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_DIRECTIVE);
                                    bool isWSCSBVarCreat1 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag1, @"if", "", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID1);
                                    if (isWSCSBVarCreat1)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }

                            }


                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                valLen1 = 0;
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"$(_Version_CFG)", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_DIRECTIVE, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID2 = 0;
                                    uint newFlag2 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_DIRECTIVE);
                                    bool isWSCSBVarCreat2 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag2, @"include", "", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID2);
                                    if (isWSCSBVarCreat2)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }
                            }

                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                valLen1 = 0;
                                // else takes no argument, so an empty string is passed as its
                                // value; endif below is built the same way.
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_DIRECTIVE, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID3 = 0;
                                    uint newFlag3 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_DIRECTIVE);
                                    bool isWSCSBVarCreat3 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag3, @"else", "", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID3);
                                    if (isWSCSBVarCreat3)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }
                            }

                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                valLen1 = 0;
                                // The error directive carries the message text as its string
                                // value.
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"CFG File Not Found", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_DIRECTIVE, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID4 = 0;
                                    uint newFlag4 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_DIRECTIVE);
                                    bool isWSCSBVarCreat4 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag4, @"error", "", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID4);
                                    if (isWSCSBVarCreat4)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }
                            }


                            if (issuccess)
                            {
                                issuccess = false;
                                csbWSValue1 = new PWConstants.WorkspaceValueInfo();
                                valueSize1 = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                                ptrToCsbWSValue1 = Marshal.AllocHGlobal(valueSize1);
                                Marshal.StructureToPtr(csbWSValue1, ptrToCsbWSValue1, false);
                                valLen1 = 0;
                                isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue1, ref valLen1, @"", PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_DIRECTIVE, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                                if (isWSCSBVarCreated)
                                {
                                    int newcfgProjID6 = 0;
                                    uint newFlag6 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_DIRECTIVE);
                                    bool isWSCSBVarCreat6 = PWWrappers.workspace_createConfBlockVar(cfgBlockID, newFlag6, @"endif", "", ptrToCsbWSValue1, valLen1, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newcfgProjID6);
                                    if (isWSCSBVarCreat6)
                                    {
                                        issuccess = true;
                                    }
                                    else
                                    {
                                        issuccess = false;
                                    }
                                }
                                else
                                {
                                    issuccess = false;
                                }
                            }
                        }
                        else
                        {
                            issuccess = false;
                        }

                        // The id is returned only after all seven variables were created; any
                        // earlier false result falls through to -1.
                        if (issuccess)
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created MicroStation_Versions Predefined CSB";
                            return cfgBlockID;
                        }
                        else
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create MicroStation_Versions Predefined CSB, Install canceled";
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception exc)
            {
                // A .NET exception at any step, including in the marshalling calls, returns -1
                // with its message logged.
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create MicroStation_Versions Predefined CSB, Install canceled";
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                return -1;
            }

        }

        /// <summary>
        /// Attaches block blockID to the current datasource: reads the datasource GUID with a SQL
        /// query, finds the datasource-level association object for that GUID or creates one, and
        /// links the block to it. Returns false with the PW or .NET error text in the log when any
        /// step fails.
        /// </summary>
        public static bool linkVersionBlocktoDS(int blockID)
        {
            try
            {
                int ndata = 1;
                // Selects the text value of the dms_gcfg row whose parameter number is
                // PWDMS_SEC_DS_ID; a positive result means at least one row came back, and row 0,
                // column 0 is read as the GUID text.
                int temoDataStatus = PWWrappers.aaApi_SqlSelect(@"SELECT o_textval FROM dms_gcfg WHERE o_paramno =" + (int)PWConstants.PWDMSValues.PWDMS_SEC_DS_ID, IntPtr.Zero, ref ndata);
                if (temoDataStatus > 0)
                {
                    string dsguid = PWWrappers.aaApi_SqlSelectGetData(0, 0);
                    // new Guid throws on text that is not a GUID, which ends in the .NET error
                    // branch below.
                    var dsGuid = new Guid(dsguid);

                    int flag = (int)PWConstants.DbAssocFlags.DBASSOCF_SINGLE;
                    uint buffFlags = 0;
                    int blockAssocID = -1;
                    // DBASSOCF_SINGLE is used both for the lookup and for the creation, so an
                    // existing association object is reused and its id taken from item 0.
                    IntPtr dsBlocks = PWWrappers.workspace_selectDmsAssocObjectByID((int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_DATASOURCE, ref dsGuid, flag);
                    int itemCount1 = PWWrappers.workspace_getItemCountInDataBuffer(dsBlocks);
                    if (itemCount1 > 0)
                    {
                        blockAssocID = PWWrappers.workspace_getDataBufferNumericProperty(dsBlocks, (int)PWConstants.DMSASSOCOBJ_D_NUM_PROPS.DMS_A_ASSOCID, 0);
                    }
                    else
                    {
                        // Creation returns the new object's id through blockAssocID.
                        bool isdsAssocCreated = PWWrappers.workspace_createDmsAssocObject((int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_DATASOURCE, ref dsGuid, flag, buffFlags, ref blockAssocID);
                        if (isdsAssocCreated)
                        { }
                        else
                        {
                            string deterror0 = PWWrappers.aaApi_GetLastErrorDetail();
                            string messerror0 = PWWrappers.aaApi_GetLastErrorMessage();
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create Association Object, PW error below, Install canceled";
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror0 + ", " + messerror0;
                            return false;
                        }
                    }

                    // An id of zero or below at this point is treated as failure, whether it came
                    // from the lookup or the creation.
                    if (blockAssocID > 0)
                    {
                        bool issuccess = PWWrappers.workspace_linkDmsAssocObjToConfBlock(blockAssocID, blockID, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_DATASOURCE);
                        if (issuccess)
                        {
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Linked MicroStation_Versions Predefined CSB to DataSource";
                            return true;
                        }
                        else
                        {
                            string deterror1 = PWWrappers.aaApi_GetLastErrorDetail();
                            string messerror1 = PWWrappers.aaApi_GetLastErrorMessage();
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to link CSB to DataSource, PW error below, Install canceled";
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror1 + ", " + messerror1;
                            return false;
                        }
                    }
                    else
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to get Association Object's ID, Install canceled";
                        return false;
                    }
                }
                else
                {
                    string deterror = PWWrappers.aaApi_GetLastErrorDetail();
                    string messerror = PWWrappers.aaApi_GetLastErrorMessage();
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to get DataSource GUID, PW error below, Install canceled";
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                    return false;
                }
            }
            catch (Exception exc)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to link CSB to DataSource, .net error below, Install canceled";
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Makes sure a workspace-level configuration block with a fixed name exists and holds the
        /// variable _USTN_WORKSPACENAME set to defaultWorkSpaceName. An existing block keeps its id
        /// but has all its variables deleted first, so a rerun replaces the value instead of adding
        /// a second one. Returns false when clearing, creating the block or adding the variable
        /// fails.
        /// </summary>
        public static bool addWorkSpaceBlock()
        {
            try
            {
                #region Remove Existing block

                bool istempsuccess = false;
                int delblockID = 0;
                IntPtr delcsbBuffer = PWWrappers.workspace_selectConfBlocksByLevel(PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_WORKSPACE);
                int itemCount1 = PWWrappers.workspace_getItemCountInDataBuffer(delcsbBuffer);
                if (itemCount1 > 0)
                {
                    for (int i = 0; i < itemCount1; i++)
                    {
                        string csbname1 = PWWrappers.workspace_getDataBufferStringProperty(delcsbBuffer, (int)PWConstants.BLOCK_D_STRING_PROPS.B_NAME, i);
                        int csbBlockId = PWWrappers.workspace_getDataBufferNumericProperty(delcsbBuffer, (int)PWConstants.BLOCK_D_NUM_PROPS.B_CONFBLKID, i);
                        // Matching ignores case; the first block with the fixed name is used and
                        // the loop stops there.
                        if (csbname1.ToUpper() == ("NorleLorCEv1.0").ToUpper())
                        {
                            delblockID = csbBlockId;
                            // Only the block's variables are deleted, not the block, so its id
                            // stays valid for reuse below.
                            bool isWSCSBdelete = PWWrappers.workspace_deleteConfBlockVars(csbBlockId);
                            if (isWSCSBdelete)
                            {
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Cleared existing SOLRIMEX Workspace CSB";
                                istempsuccess = true;
                            }
                            else
                            {
                                var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to clear existing SOLRIMEX Workspace CSB, Install canceled";
                                istempsuccess = false;
                            }
                            break;
                        }
                        else
                        {
                            istempsuccess = true;
                        }
                    }
                }
                else
                {
                    istempsuccess = true;
                }

                #endregion

                if (istempsuccess)
                {
                    bool issuccess = false;
                    bool createCSB = false;
                    int blockID = 0;
                    UInt32 blockFlags = 0;
                    // delblockID is non-zero only when an existing block was cleared, and then it
                    // is reused instead of creating a new block.
                    if (delblockID > 0)
                    {
                        blockID = delblockID;
                        createCSB = true;
                    }
                    else
                    {
                        createCSB = PWWrappers.workspace_createConfBlock(@"NorleLorCEv1.0", "Load NorleLor Workspace, Sets _USTN_WORKSPACENAME", blockFlags, PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_WORKSPACE, ref blockID);
                    }

                    if (createCSB)
                    {
                        PWConstants.WorkspaceValueInfo csbWSValue;
                        csbWSValue = new PWConstants.WorkspaceValueInfo();
                        int valueSize = Marshal.SizeOf(typeof(PWConstants.WorkspaceValueInfo));
                        IntPtr ptrToCsbWSValue = Marshal.AllocHGlobal(valueSize);
                        Marshal.StructureToPtr(csbWSValue, ptrToCsbWSValue, false);
                        UInt32 valLen = 0;
                        // defaultWorkSpaceName must already be set; install derives it from the
                        // workspace path before it calls this method.
                        bool isWSCSBVarCreated = PWWrappers.workspace_createVarStringValue(ref ptrToCsbWSValue, ref valLen, MyOverallGlobals.defaultWorkSpaceName, PWConstants.eWorkspaceOperation_t.WORKSPACEOPTYPE_ASSIGNMENT, PWConstants.eWorkspaceValue_t.WORKSPACEVALTYPE_STRING);
                        if (isWSCSBVarCreated)
                        {
                            int newParamId6 = 0;
                            // The variable flags combine CONFVARDESC_BASE and CONFVARDESC_DESCRIP,
                            // and the description is passed as the fourth argument.
                            uint newFlag6 = (uint)(PWConstants.ConfVarDescription.CONFVARDESC_BASE | PWConstants.ConfVarDescription.CONFVARDESC_DESCRIP);
                            bool isWSCSBVarCreat6 = PWWrappers.workspace_createConfBlockVar(blockID, newFlag6, @"_USTN_WORKSPACENAME", "NorleLor WorkSpace", ptrToCsbWSValue, valLen, (int)PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, ref newParamId6);
                            if (isWSCSBVarCreat6)
                            {
                                issuccess = true;
                            }
                            else
                            {
                                issuccess = false;
                            }
                        }
                        else
                        {
                            issuccess = false;
                            var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                            var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                        }
                    }
                    else
                    {
                        issuccess = false;
                    }

                    if (issuccess)
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created/Updated SOLRIMEX Workspace CSB";
                        return true;
                    }
                    else
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create/update SOLRIMEX Workspace CSB, Install canceled";
                        return false;
                    }

                }
                else
                {
                    return false;
                }
            }
            catch (Exception exc)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create/update SOLRIMEX Workspace CSB, Install canceled";
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Prepares the custom configuration folder in PW and uploads the workspace cfg. It ensures
        /// the custom folder exists, handles a WorkSpaceSetup.cfg found there (deleted on a new
        /// setup, otherwise read for a workspaces location and, if asked, given an organization
        /// line), creates the organization folder, may upload a new WorkSpaceSetup.cfg, then picks
        /// the workspaces folder, rewrites the workspace location line in the local workspace cfg
        /// and uploads it there as the workspace name plus .cfg. Organization-related failures only
        /// log and continue; failing to find the folders or upload the workspace cfg returns false.
        /// </summary>
        public static bool setupWorkSpaceSetUpFile()
        {
            string tempWorkSpaceLoc = "";
            // Both checks run before any change and compare the configured organization and
            // workspace paths with the default layout under the custom folder; the workspace check
            // reads defaultWorkSpaceName, which install has set by now.
            bool defaultOrg = isOrgLocdefault();
            bool defaultWS = isWorkSpaceLocdefault();
            string pwDSProject = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";
            string temploc2 = MyOverallGlobals.defaultCustomDir.Replace(pwDSProject, "");
            // On a new setup the workspaces location is the WorkSpaces subfolder of the custom
            // folder, e.g. custom Std\Custom\ gives Std\Custom\WorkSpaces\.
            if (MyOverallGlobals.defaultsnewMW)
            {
                string tempdefaultWSLoc = temploc2 + @"WorkSpaces\";
                tempWorkSpaceLoc = tempdefaultWSLoc;
            }

            int foldID = PWWrappers.aaApi_GetProjectIdByNamePath(temploc2);
            if (foldID <= 0)
            { foldID = createMissingPWFolder(temploc2, true); }

            if (foldID < 1)
            {
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed find/create Custom Configuration Directory";
                return false;
            }
            else
            {
                // Looks for WorkSpaceSetup.cfg by file name without case; only the first match is
                // handled and then the loop breaks.
                int totalCount = PWWrappers.aaApi_SelectDocumentsByProjectId(foldID);
                if (totalCount > 0)
                {
                    for (int i = 0; i <= totalCount - 1; i++)
                    {
                        int DocID = PWWrappers.aaApi_GetDocumentNumericProperty((int)PWConstants.DataSetNumericPropertyID.DOCUMENT_NUMBER, i);
                        string DocFileName = PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, i);
                        if (DocFileName.ToUpper() == "WorkSpaceSetup.cfg".ToUpper())
                        {
                            if (MyOverallGlobals.defaultsnewMW)
                            {
                                // A new setup deletes the old setup file together with its file on
                                // disk; a new one may be uploaded further down.
                                bool DeleteOldWSCFG = PWWrappers.aaApi_DeleteDocument((uint)PWConstants.DeleteDocumentMask.DELDOC_MASK_PHYSICAL, foldID, DocID);
                                if (DeleteOldWSCFG)
                                {
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Deleted existing WorkSpaceSetUp.cfg file, " + MyOverallGlobals.defaultCustomDir;
                                }
                                else
                                {
                                    var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                    var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to delete existing WorkSpaceSetUp.cfg file, PW Error below, Install canceled";
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                                    return false;
                                }
                            }
                            else
                            {
                                string localFile1 = null;
                                StringBuilder outFileName = new StringBuilder(1024);
                                // Otherwise the existing file is copied out, not checked out, and
                                // the local path the call writes into outFileName is read for two
                                // variables.
                                bool isCopiedOut1 = PWWrappers.aaApi_CopyOutDocument(foldID, DocID, localFile1, outFileName, 1024);
                                if (isCopiedOut1)
                                {
                                    string filepath1 = outFileName.ToString();
                                    string[] mySWlines1 = System.IO.File.ReadAllLines(filepath1);
                                    string tempWSLoc1 = "";
                                    string tempWSLoc2 = "";
                                    for (int j = 0; j <= mySWlines1.Length - 1; j++)
                                    {
                                        #region Get MY_WORKSPACES_LOCATION

                                        if (mySWlines1[j].Contains("MY_WORKSPACES_LOCATION"))
                                        {
                                            // Same comment skip and prefix test as the cfg edits
                                            // in install. The loop does not break, so when a
                                            // variable is assigned on several active lines the
                                            // last one wins.
                                            if (mySWlines1[j].Trim().Substring(0, 1) == "#")
                                            { }
                                            else
                                            {
                                                string sub = mySWlines1[j].ToUpper().Trim().Replace(" ", "").Substring(0, "MY_WORKSPACES_LOCATION=".Length);
                                                if (sub == "MY_WORKSPACES_LOCATION=")
                                                {
                                                    // IndexOf finds the first '=', so everything after
                                                    // it is kept, e.g. "MY_WORKSPACES_LOCATION = Other\"
                                                    // yields "Other\".
                                                    int indexofsplit = mySWlines1[j].IndexOf('=');
                                                    string lastpart = mySWlines1[j].Substring(indexofsplit);
                                                    tempWSLoc1 = lastpart.TrimStart('=').Trim();
                                                }

                                            }
                                        }

                                        #endregion

                                        #region Get _USTN_WORKSPACESROOT

                                        if (mySWlines1[j].Contains("_USTN_WORKSPACESROOT"))
                                        {
                                            if (mySWlines1[j].Trim().Substring(0, 1) == "#")
                                            { }
                                            else
                                            {
                                                string sub = mySWlines1[j].ToUpper().Trim().Replace(" ", "").Substring(0, "_USTN_WORKSPACESROOT=".Length);
                                                if (sub == "_USTN_WORKSPACESROOT=")
                                                {
                                                    int indexofsplit = mySWlines1[j].IndexOf('=');
                                                    string lastpart = mySWlines1[j].Substring(indexofsplit);
                                                    tempWSLoc2 = lastpart.TrimStart('=').Trim();
                                                }

                                            }
                                        }

                                        #endregion

                                    }

                                    #region Workspace Location Decesion

                                    //defaults
                                    if (tempWSLoc2.Contains('$') || tempWSLoc2 == "") //CustomLocation\WorkSpaces\
                                    {
                                        // Priority: a literal _USTN_WORKSPACESROOT wins; if it is
                                        // empty or uses a $() reference, a literal
                                        // MY_WORKSPACES_LOCATION is used; otherwise the WorkSpaces
                                        // subfolder. For example a root of "$(X)Spaces\" with
                                        // MY_WORKSPACES_LOCATION "pw:\\DS1\Documents\Other\" picks
                                        // the latter.
                                        if (tempWSLoc1.Contains('$') || tempWSLoc1 == "")//CustomLocation\WorkSpaces\
                                        {
                                            tempWorkSpaceLoc = temploc2 + @"WorkSpaces\";
                                        }
                                        else//Some predefined location
                                        {
                                            tempWorkSpaceLoc = tempWSLoc1;

                                        }
                                    }
                                    else//location from existing WorkspaceSetup already set, just adding to it.
                                    {
                                        tempWorkSpaceLoc = tempWSLoc2;
                                        
                                    }


                                    #endregion
                                }
                                else
                                {
                                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to read existing WorkSpaceSetUp.cfg file, Default WorkSpaces location used, " + MyOverallGlobals.defaultCustomDir;
                                    // When the copy-out fails the WorkSpaces subfolder of the
                                    // custom folder is used and the method continues.
                                    string tempdefaultWSLoc = temploc2 + @"WorkSpaces\";
                                    tempWorkSpaceLoc = tempdefaultWSLoc;
                                }

                                if (MyOverallGlobals.defaultDefineOrg)
                                {
                                    // Adding the organization needs a real check-out; the call
                                    // writes the checked-out local path into outFileName,
                                    // replacing the copy-out path.
                                    bool iscoout = PWWrappers.aaApi_CheckOutDocument(foldID, DocID, localFile1, outFileName, 1024);
                                    if (iscoout)
                                    {
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Checked out file " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                                        string[] addOrgLoc = System.IO.File.ReadAllLines(outFileName.ToString());
                                        // The file grows by one line, e.g. a 10-line file becomes
                                        // 11 lines whose last assigns _USTN_ORGANIZATION to
                                        // defaultOrgDir; the old local file is deleted and the
                                        // lines are written back as UTF-8 before check-in.
                                        int newsize = addOrgLoc.Length + 1;

                                        System.Array.Resize(ref addOrgLoc, newsize);
                                        addOrgLoc[newsize - 1] = "  _USTN_ORGANIZATION" + " =  " + MyOverallGlobals.defaultOrgDir;
                                        try
                                        {
                                            System.IO.File.Delete(outFileName.ToString());

                                        }
                                        catch (Exception)
                                        { }
                                        try
                                        {
                                            System.IO.File.WriteAllLines(outFileName.ToString(), addOrgLoc, System.Text.Encoding.UTF8);
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Set_USTN_ORGANIZATION variable in " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                                        }
                                        catch (System.Exception exc)
                                        {
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to set _USTN_ORGANIZATION variable, install will continue but Organization location will not be set!!!, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                                        }
                                        // Check-in is attempted whether or not the rewrite
                                        // succeeded; a failed check-in is logged but does not fail
                                        // the method.
                                        bool isciin = PWWrappers.aaApi_CheckInDocument(foldID, DocID);
                                        if (isciin)
                                        { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Checked in file " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg"; }
                                        else
                                        {
                                            var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                            var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to check in file, install will continue but Organization location will not be set!!!, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror; 
                                        }

                                    }
                                    else
                                    {
                                        var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                        var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to check out file, install will continue but Organization location will not be set!!!, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                                    }

                                    
                                }


                            }
                            break;
                        }
                    }
                }

            }

            // The organization folder is created at defaultOrgDir when one is defined, or as
            // Organization under the custom folder on a new setup; the returned id does not affect
            // the result.
            if (MyOverallGlobals.defaultDefineOrg)
            {
                string orgfoldLoc = MyOverallGlobals.defaultOrgDir.Replace(pwDSProject, "");
                int foldID3 = createMissingPWFolder(orgfoldLoc, true);
            }
            else if (MyOverallGlobals.defaultsnewMW)
            {
                string orgfoldLoc = MyOverallGlobals.defaultCustomDir.Replace(pwDSProject, "");
                // No trailing backslash is added, so the last path segment is Organization itself.
                orgfoldLoc = orgfoldLoc + @"Organization";
                int foldID3 = createMissingPWFolder(orgfoldLoc, true);
            }


            if (MyOverallGlobals.defaultsnewMW)//new workspacesetup.cfg has to be added
            {                
                // A new WorkSpaceSetup.cfg is uploaded only on a new setup with an organization
                // defined somewhere other than the custom folder's Organization subfolder.
                if ((MyOverallGlobals.defaultDefineOrg) &&(!defaultOrg))//return false if file add failed
                {
                    //add workspaceSetup.cfg to workspaceloc with variable of MY_ORGANIZATION_LOCATION set

                    try
                    {
                        // The temporary file lives in the sync folder and is deleted before it is
                        // written and again after the upload.
                        try
                        { System.IO.File.Delete(MyOverallGlobals.defaultSyncDir + @"tempWorkSpaceSetup.cfg"); }
                        catch { }

                        // The file sets MY_ORGANIZATION_LOCATION and assigns _USTN_ORGANIZATION
                        // from it only when it is defined and the location exists.
                        string[] orgtext = new string[]
                        {
                            "# Assume MY_ORGANIZATION_LOCATION variable points to your desired network location" ,
                            "MY_ORGANIZATION_LOCATION = " + MyOverallGlobals.defaultOrgDir,
                            "#" ,
                            "%if defined (MY_ORGANIZATION_LOCATION) && exists ($(MY_ORGANIZATION_LOCATION))" ,
                            "  _USTN_ORGANIZATION = $(MY_ORGANIZATION_LOCATION)" ,
                            "%endif",
                            "#----------------------------------------------------------------------"
                        };
                        System.IO.File.WriteAllLines(MyOverallGlobals.defaultSyncDir + @"tempWorkSpaceSetup.cfg", orgtext, System.Text.Encoding.UTF8);

                        int newFuid1 = 0;
                        int newFparent1 = 0;
                        StringBuilder strExt3 = new StringBuilder();
                        strExt3.Append("cfg");
                        int extID3 = PWWrappers.aaApi_GetFExtensionApplication(strExt3);
                        int newrevision1 = 0;
                        int newDocReserveFlag1 = 0;
                        string localFile1 = MyOverallGlobals.defaultSyncDir + @"tempWorkSpaceSetup.cfg";
                        string newFileName1 = "WorkSpaceSetup.cfg";
                        string newFmodifiedDateTime1 = null;
                        StringBuilder outFileName1 = new StringBuilder(2048, 2048);
                        int outStatus3 = 0;
                        // Uploaded into the custom folder, foldID, under the fixed name
                        // WorkSpaceSetup.cfg; a failure is logged and the method continues.
                        bool createfile1 = PWWrappers.aaApi_CreateDocument(ref newFuid1, foldID, newFparent1, 0, 0, extID3, newrevision1, newDocReserveFlag1, localFile1, newFileName1, newFileName1, newFmodifiedDateTime1, newFmodifiedDateTime1, false, (uint)PWConstants.CheckInOutActionFlag.DCPA_NOCHECKIN_ONCOPYOUT, outFileName1, outFileName1.MaxCapacity, ref outStatus3);
                        if (createfile1)
                        { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created WorkspaceSetup.cfg and defined _USTN_ORGANIZATION variable, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg"; }
                        else
                        {
                            var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                            var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to add WorkSpaceSetup.cfg file to PW, install will continue but Organization location will not be set!!!, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                        }
                        try
                        { System.IO.File.Delete(MyOverallGlobals.defaultSyncDir + @"tempWorkSpaceSetup.cfg"); }
                        catch { }

                    }
                    catch (Exception exc)
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create WorkSpaceSetup.cfg, install will continue but Organization location will not be set!!!, " + MyOverallGlobals.defaultCustomDir + @"WorkSpaceSetup.cfg";
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                    }
                }

            }

            

            // Empty when this is not a new setup and no WorkSpaceSetup.cfg was found; the
            // WorkSpaces subfolder of the custom folder is then used.
            if (tempWorkSpaceLoc == "")
            {
                string tempdefaultWSLoc = temploc2 + @"WorkSpaces\";
                tempWorkSpaceLoc = tempdefaultWSLoc;
            }
            else
            {
                // A location read from an existing setup file may be a full pw: path; one under
                // this datasource's Documents root is cut to a relative path, e.g.
                // "pw:\\DS1\Documents\Other\" becomes "Other\". A pw: path elsewhere falls back to
                // the default, and a path without pw: is used as it stands.
                if (tempWorkSpaceLoc.ToUpper().Contains("PW:"))
                {
                    if (tempWorkSpaceLoc.ToUpper().Contains((pwDSProject).ToUpper()))//checks first part to verify valid pw path
                    {
                        tempWorkSpaceLoc = tempWorkSpaceLoc.Substring(pwDSProject.Length);
                    }
                    else
                    {
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to validate existing _USTN_WORKSPACESROOT variable, Default WorkSpaces location used, ";
                        string tempdefaultWSLoc = temploc2 + @"WorkSpaces\";
                        tempWorkSpaceLoc = tempdefaultWSLoc;
                    }
                }
            }


            // The chosen workspaces folder is found or created, walking every segment; its id is
            // where the workspace cfg is uploaded.
            int foldID2 = createMissingPWFolder(tempWorkSpaceLoc, true);
            if (foldID2 > 0)
            {
                //Go through SOLRIMEX.cfg and change variable as needed
                string[] SOLRIMEXFilelines = System.IO.File.ReadAllLines(MyOverallGlobals.defaultInstallDir + @"SOLRIMEX.cfg");
                for (int i = 0; i <= SOLRIMEXFilelines.Length - 1; i++)
                {
                    // Rewrites the first active assignment of the workspace location variable in
                    // the local workspace cfg, with the same comment skip and prefix test as
                    // elsewhere.
                    if (SOLRIMEXFilelines[i].Contains("OHDOTWORKSPACELOC"))
                    {
                        if (SOLRIMEXFilelines[i].Trim().Substring(0, 1) == "#")
                        { }
                        else
                        {
                            string sub = SOLRIMEXFilelines[i].ToUpper().Trim().Replace(" ", "").Substring(0, "OHDOTWORKSPACELOC=".Length);
                            if (sub == "OHDOTWORKSPACELOC=")
                            {
                                // When the workspace sits at the default place, the custom
                                // folder's WorkSpaces subfolder plus its name, the value is
                                // written relative to $(_USTN_CONFIGURATION), e.g. name Mine gives
                                // $(_USTN_CONFIGURATION)WorkSpaces\Mine\; otherwise the full
                                // configured path, pw: prefix included, is written.
                                if (defaultWS)
                                {
                                    SOLRIMEXFilelines[i] = "    OHDOTWORKSPACELOC" + " = " + @"$(_USTN_CONFIGURATION)WorkSpaces\" + MyOverallGlobals.defaultWorkSpaceName + "\\";
                                }
                                else
                                {
                                    SOLRIMEXFilelines[i] = "    OHDOTWORKSPACELOC" + " = " + MyOverallGlobals.defaultWorkSpaceDir;
                                }
                                break;
                            }

                        }
                    }
                }

                try
                { System.IO.File.Delete(MyOverallGlobals.defaultSyncDir + @"tempWorkSpaceSetup.cfg"); }
                catch { }

                try
                {
                    // The edited lines overwrite the extracted local copy, which is then the
                    // source of the upload below.
                    System.IO.File.WriteAllLines(MyOverallGlobals.defaultInstallDir + @"SOLRIMEX.cfg", SOLRIMEXFilelines, System.Text.Encoding.UTF8);

                    try
                    {
                        // An existing document named after the workspace plus .CFG in the target
                        // folder is deleted first, compared without case, so workspace Mine
                        // matches MINE.CFG; a refused delete returns false, but an exception
                        // during the search is ignored.
                        int totalCount = PWWrappers.aaApi_SelectDocumentsByProjectId(foldID2);
                        if (totalCount > 0)
                        {
                            for (int i = 0; i <= totalCount - 1; i++)
                            {
                                int DocID = PWWrappers.aaApi_GetDocumentNumericProperty((int)PWConstants.DataSetNumericPropertyID.DOCUMENT_NUMBER, i);
                                string DocFileName = PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, i);
                                if (DocFileName.ToUpper() == MyOverallGlobals.defaultWorkSpaceName.ToUpper() + ".CFG")
                                {
                                    bool isOldWSCFera = PWWrappers.aaApi_DeleteDocument((uint)PWConstants.DeleteDocumentMask.DELDOC_MASK_PHYSICAL, foldID2, DocID);
                                    if (isOldWSCFera)
                                    {
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Deleted existing " + MyOverallGlobals.defaultWorkSpaceName + ".cfg file, " + tempWorkSpaceLoc;
                                    }
                                    else
                                    {
                                        var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                                        var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to delete existing " + MyOverallGlobals.defaultWorkSpaceName + ".cfg file, " + tempWorkSpaceLoc + ", Install canceled";
                                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                                        return false;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }

                    int newFuid = 0;
                    int newFparent = 0;
                    StringBuilder strExt2 = new StringBuilder();
                    strExt2.Append("cfg");
                    int extID2 = PWWrappers.aaApi_GetFExtensionApplication(strExt2);
                    int newrevision = 0;
                    int newDocReserveFlag = 0;
                    string localFile = MyOverallGlobals.defaultInstallDir + @"SOLRIMEX.cfg";
                    // The uploaded document is named after the workspace, e.g. Mine.cfg, although
                    // the local source file keeps its extracted name.
                    string newFileName = MyOverallGlobals.defaultWorkSpaceName + ".cfg";
                    string newFmodifiedDateTime = null;
                    StringBuilder outFileName = new StringBuilder(2048, 2048);
                    int outStatus2 = 0;
                    bool createfile = PWWrappers.aaApi_CreateDocument(ref newFuid, foldID2, newFparent, 0, 0, extID2, newrevision, newDocReserveFlag, localFile, newFileName, newFileName, newFmodifiedDateTime, newFmodifiedDateTime, false, (uint)PWConstants.CheckInOutActionFlag.DCPA_NOCHECKIN_ONCOPYOUT, outFileName, outFileName.MaxCapacity, ref outStatus2);
                    // The only path through the method that returns true.
                    if (createfile)
                    { MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Added " + newFileName + " file to " + tempWorkSpaceLoc; return true; }
                    else
                    {
                        var deterror = PWWrappers.aaApi_GetLastErrorDetail();
                        var messerror = PWWrappers.aaApi_GetLastErrorMessage();
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to add " + newFileName + " file, PW Error below, Install canceled, " + tempWorkSpaceLoc;
                        MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + deterror + ", " + messerror;
                        return false;
                    }
                }
                catch (Exception exc)
                {
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to Update values in SOLRIMEX.cfg, Install canceled";
                    MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + exc.Message.ToString();
                    return false;
                }


            }
            else
            {
                // Reached when the workspaces folder could neither be found nor created.
                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Failed to create/find , Install canceled, " + tempWorkSpaceLoc;
                return false;
            }
        }


        /// <summary>
        /// True when the organization path without the datasource prefix equals the custom path
        /// plus Organization\, compared without case. For example custom
        /// "pw:\\DS1\Documents\Std\Custom\" and organization
        /// "pw:\\DS1\Documents\std\custom\organization\" give true. The prefix Replace itself is
        /// case-sensitive, which the canonical prefix that install writes into both fields
        /// satisfies.
        /// </summary>
        public static bool isOrgLocdefault()
        {
            //check to see if Org file is a custompath
            string pwDSProject = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";
            string defaultOrgLoc1 = MyOverallGlobals.defaultCustomDir.Replace(pwDSProject, "");
            string tempOrgLoc = MyOverallGlobals.defaultOrgDir.Replace(pwDSProject, "");
            if (tempOrgLoc.ToUpper() == (defaultOrgLoc1.ToUpper() + @"Organization\".ToUpper()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when the workspace path without the prefix equals the custom path plus WorkSpaces\
        /// plus the workspace name and a backslash, compared without case; e.g. custom Std\Custom\
        /// and name Mine expect Std\Custom\WorkSpaces\Mine\. It reads defaultWorkSpaceName, so its
        /// answer depends on install having set that name first.
        /// </summary>
        public static bool isWorkSpaceLocdefault()
        {
            string pwDSProject = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";
            string defaultCustomLoc1 = MyOverallGlobals.defaultCustomDir.Replace(pwDSProject, "");
            string tempWsLoc = MyOverallGlobals.defaultWorkSpaceDir.Replace(pwDSProject, "");
            if (tempWsLoc.ToUpper() == (defaultCustomLoc1.ToUpper() + @"WorkSpaces\".ToUpper() + MyOverallGlobals.defaultWorkSpaceName.ToUpper() + @"\"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the custom configuration location in the form written into the versions cfg:
        /// relative to $(_CONFIGURATION_ROOT) when it lies under the CADD folder, otherwise the
        /// full configured pw: path. With CADD Std\ and custom Std\Custom\ the result is
        /// $(_CONFIGURATION_ROOT)Custom\.
        /// </summary>
        public static string relativeCustomLoc()
        {
            string pwDSProject = @"pw:\\" + MyOverallGlobals.defaultpwDSName + @"\Documents\";
            string customloc = MyOverallGlobals.defaultCustomDir.Replace(pwDSProject, "");
            string caddloc = MyOverallGlobals.defaultCADDDir.Replace(pwDSProject, "");
            if (customloc.ToUpper().Contains(caddloc.ToUpper()))//determines if custom config dif is subfolder au CADD std
            {
                customloc = customloc.Substring(caddloc.Length);
                return "$(_CONFIGURATION_ROOT)" + customloc;
            }
            else
            {
                // The full path keeps its pw: prefix, unlike the relative form above.
                return MyOverallGlobals.defaultCustomDir;
            }
        }

        /// <summary>
        /// Returns the PW project id of PWPath, a datasource-relative path such as Std\Custom\,
        /// creating what is missing, or -1 on any failure. With createmissingParentProjects it
        /// walks the path from the top, looking up each prefix and creating a missing segment under
        /// the last id found, so every ancestor exists before its child is created. Each created
        /// folder is logged.
        /// </summary>
        public static int createMissingPWFolder(string PWPath, bool createmissingParentProjects)//pass in raw PW path, return pw foldID
        {
            try
            {
                int temppwFolderID = -1;
                if (createmissingParentProjects)
                {

                    // Splitting on backslashes keeps a trailing empty part: Std\Custom\ gives Std,
                    // Custom and an empty string. The empty part rebuilds the same prefix, trims
                    // back to Std\Custom, finds the id already known and changes nothing.
                    string[] mypwparts = PWPath.Split('\\');
                    int onlysubfolder = -1;
                    for (int i = 0; i <= mypwparts.Count() - 1; i++)
                    {
                        onlysubfolder = onlysubfolder + 1;
                        string temppath = "";
                        // Each pass rebuilds the prefix from parts 0 to i, e.g. pass 1 gives
                        // Std\Custom after the trailing backslash is trimmed.
                        for (int f = 0; f <= i; f++)
                        {
                            temppath = temppath + mypwparts[f] + "\\";
                        }
                        temppath = temppath.TrimEnd('\\');
                        int TempFoldID = PWWrappers.aaApi_GetProjectIdByNamePath(temppath);
                        // temppwFolderID starts at -1, so a missing first segment is created with
                        // parent -1; after that the parent is the id from the previous segment.
                        if (TempFoldID > 0)//project exists move one
                        {
                            temppwFolderID = TempFoldID;
                        }
                        else//project needs to be created, create it then move on
                        {
                            // The new folder takes the parent's workspace profile, the current
                            // user as owner and the first storage listed for the parent, which the
                            // select call on the line after next must fill before the storage id
                            // is read.
                            int wsprofID = PWWrappers.aaApi_GetWorkspaceProfileId(temppwFolderID, 0);
                            int uid11 = PWWrappers.aaApi_GetCurrentUserId();
                            int totalCount12 = PWWrappers.aaApi_SelectStoragesForProject(temppwFolderID);//make sure first storage is the one  thats permissioned
                            int storeage = PWWrappers.aaApi_GetStorageId((int)PWConstants.eStorageinfoType.STRGI_FIRST);
                            bool newpwFold = PWWrappers.aaApi_CreateProject(ref TempFoldID, temppwFolderID, storeage, uid11, 0, 0, wsprofID, 0, mypwparts[i], "");
                            if (newpwFold)
                            {
                                temppwFolderID = TempFoldID;
                                MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created PW Folder, " + temppath;
                            }
                            else
                            {
                                // A failed create stops the walk and returns -1; folders created
                                // for earlier segments stay in place.
                                return -1;
                            }
                        }
                    }

                }
                else
                {
                    // Without parent creation only the final segment, from GetFileName, is created
                    // if missing, with parent -1.
                    int TempFoldID = PWWrappers.aaApi_GetProjectIdByNamePath(PWPath);
                    if (TempFoldID > 0)//project exists move one
                    {
                        temppwFolderID = TempFoldID;
                    }
                    else//project needs to be created, create it then move on
                    {
                        string onlysubfolder = System.IO.Path.GetFileName(PWPath);
                        int wsprofID = PWWrappers.aaApi_GetWorkspaceProfileId(temppwFolderID, 0);
                        int uid11 = PWWrappers.aaApi_GetCurrentUserId();
                        int totalCount12 = PWWrappers.aaApi_SelectStoragesForProject(temppwFolderID);//make sure first storage is the one  thats permissioned
                        int storeage = PWWrappers.aaApi_GetStorageId((int)PWConstants.eStorageinfoType.STRGI_FIRST);
                        bool newpwFold = PWWrappers.aaApi_CreateProject(ref TempFoldID, temppwFolderID, storeage, uid11, 0, 0, wsprofID, 0, onlysubfolder, "");
                        if (newpwFold)
                        {
                            temppwFolderID = TempFoldID;
                            MyOverallGlobals.strResults = MyOverallGlobals.strResults + "\n" + "Created PW Folder, " + PWPath;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }



                // The id of the last segment walked, or of the existing folder in the single-step
                // branch.
                return temppwFolderID;
            }
            catch (Exception)
            {
                // Any exception from the wrappers or the path handling also yields -1, which every
                // caller treats as failure.
                return -1;
            }

        }

        #endregion
    }
}
