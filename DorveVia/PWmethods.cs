/*
 * Keeps a Standards folder tree in a PW datasource in step with a standards tree on an FTP server,
 * through static methods that share state in Globals.MyOverallGlobals and in text files under
 * defaultSyncDir. The login helpers initialize the PW API once and reuse a stored session, and
 * most PW work calls getPWLogin first. runintialDownload unpacks a standards zip into PW and
 * writes baseline metadata. refreshPreview reloads the previous and current snapshots of both
 * sides and diffs them into change lists. runSync reverts local edits, applies the FTP changes,
 * then saves the new baselines and the log.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace DorveVia
{
    /// <summary>
    /// Holds only static members. Persistent state lives in Globals.MyOverallGlobals and in files
    /// under defaultSyncDir: SetUpInfo.txt holds the settings, FTPSyncMetaData.txt and
    /// FileSyncMetaData.txt hold tilde-separated baselines of the FTP and PW sides, and SyncLog.txt
    /// and lastUpdate.txt are also kept there.
    /// </summary>
    class Methods
    {
        /// <summary>
        /// Logs in without a dialog, using the datasource name, user name and password held in
        /// globals. Returns true when a login already exists or a new one succeeds; a new login
        /// also stores its session id in PWSession so getPWLogin can later switch back to it.
        /// Returns false when initialization fails or the login call reports failure.
        /// </summary>
        public static bool logintoPWSilent()
        {
            // Initialization is tried only while isPWInitialized is false. An exception from
            // aaApi_Initialize is swallowed and leaves the flag false, so the next call tries
            // again.
            if (!Globals.MyOverallGlobals.isPWInitialized)
            {
                try
                {
                    Globals.MyOverallGlobals.isPWInitialized = BeltaNo.PWWrappers.aaApi_Initialize(0);
                }
                catch (Exception) { }
            }

            // login to the selected datasource
            if (Globals.MyOverallGlobals.isPWInitialized)
            {
                if (!Globals.MyOverallGlobals.isPWLogedIn)
                {
                    // The login result goes straight into isPWLogedIn, so a failed attempt leaves
                    // the flag false and a later call logs in again instead of reusing a session
                    // that does not exist.
                    Globals.MyOverallGlobals.isPWLogedIn = BeltaNo.PWWrappers.aaApi_Login(0, Globals.MyOverallGlobals.PWDSName, Globals.MyOverallGlobals.passedpwUserName, Globals.MyOverallGlobals.passedpwUserPassword, null);
                    if (Globals.MyOverallGlobals.isPWLogedIn)
                    {
                        uint sid = 0;
                        if (Globals.MyOverallGlobals.isPWLogedIn)
                        {
                            // The session id is captured only when aaApi_GetCurrentSession
                            // succeeds. Otherwise PWSession keeps its previous value, and the
                            // method still returns true.
                            if (BeltaNo.PWWrappers.aaApi_GetCurrentSession(ref sid))
                            {
                                Globals.MyOverallGlobals.PWSession = sid;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        string tempErrDetail = BeltaNo.PWWrappers.aaApi_GetLastErrorDetail();
                        string tempErrMag = BeltaNo.PWWrappers.aaApi_GetLastErrorMessage();
                        return false;
                    }
                }
                else
                {
                    // An existing login is accepted as it is; unlike getPWLogin, this method does
                    // not switch to the stored session.
                    return true;
                }
            }
            else { return false; }
        }

        /// <summary>
        /// Gate called before nearly every PW operation in this class. It initializes the API if
        /// needed. If a login already exists it reactivates the stored session; if not, it shows
        /// the login dialog bound to PWDSName. Returns true when a session is available. Returns
        /// false on initialization failure, or when the dialog does not return IDOK, which also
        /// clears isPWLogedIn.
        /// </summary>
        public static bool getPWLogin()
        {
            // Uses the same once-per-process initialization as logintoPWSilent; a throw leaves
            // isPWInitialized false.
            if (!Globals.MyOverallGlobals.isPWInitialized)
            {
                try
                {
                    Globals.MyOverallGlobals.isPWInitialized = BeltaNo.PWWrappers.aaApi_Initialize(0);
                }
                catch { }
            }

            // login to the selected datasource
            if (Globals.MyOverallGlobals.isPWInitialized)
            {
                if (Globals.MyOverallGlobals.isPWLogedIn)
                {
                    // Reactivating PWSession makes the following API calls run in the session
                    // captured at login. True is returned whatever this call reports.
                    bool temp = BeltaNo.PWWrappers.aaApi_SetCurrentSession(Globals.MyOverallGlobals.PWSession);
                    return true;
                }
                else
                {
                    
                    // Display the login box
                    StringBuilder DatasourceName = new StringBuilder(50);
                    // The 50-character buffer is seeded with PWDSName and passed together with its
                    // size and the AALOGIN_NO_DS_SELECT flag, so the dialog receives the
                    // configured datasource name instead of an empty one.
                    DatasourceName.Append(Globals.MyOverallGlobals.PWDSName);
                    // Only IDOK counts as success below. A cancel or any other result clears
                    // isPWLogedIn, so the next call shows the dialog again.
                    IntPtr res = BeltaNo.PWWrappers.aaApi_LoginDlgExt(IntPtr.Zero, null, BeltaNo.PWConstants.AALOGIN_NO_DS_SELECT, DatasourceName, 50, null, null, null);

                    // Check the returned value
                    if (res == BeltaNo.PWConstants.IDOK)
                    {
                        // login succeed
                        Globals.MyOverallGlobals.isPWLogedIn = true;
                        // After a dialog login the new session id is stored, so later calls
                        // restore this session instead of prompting again.
                        uint sid = 0;
                        if (Globals.MyOverallGlobals.isPWLogedIn)
                        {
                            if (BeltaNo.PWWrappers.aaApi_GetCurrentSession(ref sid))
                            {
                                Globals.MyOverallGlobals.PWSession = sid;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // login failed or cancel
                        Globals.MyOverallGlobals.isPWLogedIn = false;
                        // Callers treat false as a hard stop, so cancelling the dialog aborts the
                        // whole operation that asked for the login.
                        return false;
                    }
                }
            }
            else { return false; }
        }

        /// <summary>
        /// Interactive login with the dialog parented to hWnd. Unlike getPWLogin it passes no
        /// datasource name and flags 0, so the user chooses the datasource. Initialization, session
        /// reuse and session capture follow the same rules as getPWLogin.
        /// </summary>
        public static bool logintoPW(IntPtr hWnd)
        {
            if (!Globals.MyOverallGlobals.isPWInitialized)
            {
                try
                {
                    Globals.MyOverallGlobals.isPWInitialized = BeltaNo.PWWrappers.aaApi_Initialize(0);
                }
                catch { }
            }

            // login to the selected datasource
            if (Globals.MyOverallGlobals.isPWInitialized)
            {
                // An existing login skips the dialog; the stored session is reactivated instead.
                if (Globals.MyOverallGlobals.isPWLogedIn)
                {
                    bool temp = BeltaNo.PWWrappers.aaApi_SetCurrentSession(Globals.MyOverallGlobals.PWSession);
                    return true;
                }
                else
                {
                    // Display the login box
                    IntPtr res = BeltaNo.PWWrappers.aaApi_LoginDlgExt(hWnd, null, 0, null, 50, null, null, null);

                    // Check the returned value
                    if (res == BeltaNo.PWConstants.IDOK)
                    {
                        // login succeed
                        Globals.MyOverallGlobals.isPWLogedIn = true;
                        // Captures the session of the dialog login so that getPWLogin and
                        // logintoPW can reuse it.
                        uint sid = 0;
                        if (Globals.MyOverallGlobals.isPWLogedIn)
                        {
                            if (BeltaNo.PWWrappers.aaApi_GetCurrentSession(ref sid))
                            {
                                Globals.MyOverallGlobals.PWSession = sid;
                            }
                        }
                        return true;
                    }
                    else
                    {
                        // login failed or cancel
                        Globals.MyOverallGlobals.isPWLogedIn = false;
                        return false;
                    }
                }
            }
            else { return false; }
        }

        /// <summary>
        /// Shows the PW folder picker and returns the address that PWHelpers.getPWFolderAddress
        /// builds for the chosen folder. The StringBuilder is seeded with dlgtitle and has room for
        /// 1024 characters. Returns null when login fails, when the picker returns 0 or IDABORT, or
        /// when the helper returns null.
        /// </summary>
        public static string selectPWFolder(IntPtr hWnd, string dlgtitle)
        {
            // getPWLogin may show a login dialog here if no session exists yet.
            if (Methods.getPWLogin())
            {
                // Instantiate a new string (folder name path) of the size 1K bytes.
                StringBuilder strSelectedProjectNamePath = new StringBuilder(1024);

                // Apply user-selected dialog title
                strSelectedProjectNamePath.Append(dlgtitle);

                /* Invoking the aaApi_SelectProjectDlg() from the PWWrappers dll
                 * -------------------------------------------------------------------------------------------- */

                int nProjID = BeltaNo.PWWrappers.aaApi_SelectProjectDlg(hWnd, strSelectedProjectNamePath, 0);

                // Zero or IDABORT (cast to int for the comparison) means no folder was chosen;
                // both lead to null.
                if (nProjID != 0 && nProjID != (int)BeltaNo.PWConstants.IDABORT)
                {
                    // A null from the helper is passed on as null; any other string is returned
                    // unchanged.
                    string tempprojpw = BeltaNo.PWHelpers.getPWFolderAddress(nProjID);
                    if (tempprojpw == null)
                    {
                        return null;
                    }
                    else
                    {
                        return tempprojpw;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads SetUpInfo.txt from syncDir into globals and reports whether all four settings were
        /// present. syncDir is joined to the file name with no separator, so it must end with one.
        /// Each setting is written to globals as its line is read, so a false result can still
        /// leave some globals changed.
        /// </summary>
        public static bool verifySyncFiles(string syncDir)
        {
            string tempWorkspace = "";
            string tempWorkset = "";
            string tempORDVersion = "";
            string tempPWDSName = "";
            // A missing file means setup never completed, and false tells the caller to run setup
            // instead of a sync.
            if (System.IO.File.Exists(syncDir+"SetUpInfo.txt"))
            {
                // ReadAllLines is outside any try, so a file that exists but cannot be read throws
                // out of this method.
                string[] tempFiletxt = System.IO.File.ReadAllLines(syncDir + "SetUpInfo.txt");
                for (int i = 0; i <= (tempFiletxt.Length - 1); i++)
                {
                    // Keys are found by a case-insensitive Contains, but the value is cut at the
                    // key's length, so the key must start the line. Example:
                    // 'WorkSpaceDir=pw:\\DS\Documents\Proj' gives 'pw:\\DS\Documents\Proj', which
                    // then gets a trailing backslash.
                    if (tempFiletxt[i].ToUpper().Contains("WORKSPACEDIR="))
                    {
                        // A line holding only the key and '=' is ignored, so an empty value counts
                        // as missing in the final check.
                        if (tempFiletxt[i].Length > "WORKSPACEDIR=".Length)
                        {
                            tempWorkspace = tempFiletxt[i].Substring("WORKSPACEDIR=".Length);
                            // Directory values are forced to end with a backslash because later
                            // code appends names such as 'Standards\' to them directly.
                            if (tempWorkspace.Substring(tempWorkspace.Length - 1, 1) == @"\")
                            { }
                            else
                            { tempWorkspace = tempWorkspace + @"\"; }

                            // If a key appears on several lines, the last occurrence wins.
                            Globals.MyOverallGlobals.WorkSpaceDir = tempWorkspace;
                        }
                    }
                    if (tempFiletxt[i].ToUpper().Contains("WORKSETTEMPLATEDIR="))
                    {
                        if (tempFiletxt[i].Length > "WORKSETTEMPLATEDIR=".Length)
                        {
                            tempWorkset = tempFiletxt[i].Substring("WORKSETTEMPLATEDIR=".Length);
                            // The workset directory gets the same trailing-backslash rule as the
                            // workspace directory.
                            if (tempWorkset.Substring(tempWorkset.Length - 1, 1) == @"\")
                            { }
                            else
                            { tempWorkset = tempWorkset + @"\"; }

                            Globals.MyOverallGlobals.WorkSetDir = tempWorkset;
                        }
                    }
                    if (tempFiletxt[i].ToUpper().Contains("ORDVERSION="))
                    {
                        if (tempFiletxt[i].Length > "ORDVERSION=".Length)
                        {
                            tempORDVersion = tempFiletxt[i].Substring("ORDVERSION=".Length);
                            // The value is kept only if it matches a DisplayVersion in
                            // AvailableVersions, ignoring case, so getAvailableVersions must run
                            // first. Otherwise ORDVersion becomes Most_Current. The raw text still
                            // counts as present for the return value.
                            if (Globals.MyOverallGlobals.AvailableVersions.Exists(y => y.DisplayVersion.ToUpper() == tempORDVersion.ToUpper()))
                            {
                                Globals.MyOverallGlobals.ORDVersion = tempORDVersion;
                            }
                            else { Globals.MyOverallGlobals.ORDVersion = "Most_Current"; }
                        }
                    }
                    if (tempFiletxt[i].ToUpper().Contains("PWDSNAME="))
                    {
                        if (tempFiletxt[i].Length > "PWDSNAME=".Length)
                        {
                            // The datasource name is used as it is; later code wraps it as pw:\\ +
                            // name + \Documents\ to build the workspace prefix.
                            tempPWDSName = tempFiletxt[i].Substring("PWDSNAME=".Length);

                            Globals.MyOverallGlobals.PWDSName = tempPWDSName;
                        }
                    }
                }
                // True only when each of the four keys had a non-empty value somewhere in the
                // file.
                if (tempWorkset != "" && tempWorkspace != "" && tempORDVersion != "" && tempPWDSName != "")
                {
                    return true;
                }
                else { return false; }
            }
            else { return false; }
        }

        /// <summary>
        /// Rebuilds AvailableVersions from a text list at url. Each line containing a tilde is read
        /// as DisplayVersion~VersionNum, and other lines are skipped. A Most_Current entry with
        /// VersionNum 0.00 is appended after the list. Any download or parse exception returns
        /// false.
        /// </summary>
        public static bool getAvailableVersions(string url)
        {
            try
            {
                string webData;
                // The using block disposes the WebClient as soon as the text has been read.
                using (System.Net.WebClient wc = new System.Net.WebClient()) webData = wc.DownloadString(url);

                // The list is cleared only after a successful download, so a network failure keeps
                // the old list. A parse failure partway through leaves a partly rebuilt list and
                // returns false.
                Globals.MyOverallGlobals.AvailableVersions.Clear();
                // Splitting on CRLF, CR and LF accepts any line-ending style. Blank entries have
                // no tilde and are skipped.
                string[] rowandcol = webData.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                foreach (string foundrow in rowandcol)
                {
                    if (foundrow.Contains('~'))
                    {
                        string[] tempsplit = foundrow.Split('~');
                        Version tempver = new Version();
                        tempver.DisplayVersion = tempsplit[0];
                        tempver.VersionNum = Convert.ToDouble(tempsplit[1]);
                        Globals.MyOverallGlobals.AvailableVersions.Add(tempver);
                    }
                }
                // Most_Current is the sentinel for no version limit. The version gates in runSync
                // and the trimming of selectable versions test for its 0.00 value.
                Globals.MyOverallGlobals.AvailableVersions.Add(new Version() { DisplayVersion = "Most_Current", VersionNum = 0.00 });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reports whether an initial download has been done: both baseline files in defaultSyncDir
        /// must exist and be non-empty. FileInfo.Length throws for a missing file, and the catch
        /// turns that into false. resetstandards empties these files, which makes this method
        /// return false again.
        /// </summary>
        public static bool checkforInitialDownload()
        {
            try
            {
                if ((new System.IO.FileInfo(Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt").Length > 0) && (new System.IO.FileInfo(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt").Length > 0))
                {
                    return true;
                }
                else { return false; }
            }
            catch { return false; }
        }

        /// <summary>
        /// Makes sure a PW folder exists at the backslash-separated name path PWPath and returns
        /// its project id. Returns -1 on login failure, a failed create, a missing parent or any
        /// exception. With createmissingParentProjects true, every missing level from the root down
        /// is created. With false, only the last level may be created and its parent must already
        /// exist.
        /// </summary>
        public static int createMissingPWFolder(string PWPath, bool createmissingParentProjects)
        {
            try
            {
                if (getPWLogin())
                {
                    int tempcurProjID = -1;
                    if (createmissingParentProjects)
                    {
                        // Example: 'A\B\C' gives the probes 'A', 'A\B' and 'A\B\C'. A trailing
                        // backslash, as in 'A\B\', gives a final empty segment whose probe trims
                        // back to 'A\B', so it resolves to the folder already found.
                        string[] pwpathsplit = PWPath.Split('\\');
                        int i = -1;
                        for (int k = 0; k <= pwpathsplit.Count() - 1; k++)
                        {
                            i++;
                            string tempcurprojname = "";
                            for (int j = 0; j <= k; j++)
                            {
                                tempcurprojname = tempcurprojname + pwpathsplit[j] + "\\";
                            }
                            // Drops the separator added after the last segment, so the probe is a
                            // plain name path.
                            tempcurprojname = tempcurprojname.TrimEnd('\\');

                            int getprojpw = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempcurprojname);
                            // A positive id means the level exists and becomes the parent for the
                            // next level; zero or negative means the level has to be created.
                            if (getprojpw > 0)
                            {
                                tempcurProjID = getprojpw;
                            }
                            else
                            {
                                // The parent of a new level is the last id resolved or created;
                                // for a missing first level that is still -1. The new folder
                                // copies the parent's workspace profile. It uses the current user
                                // and the storage at index 0 after the parent's storages are
                                // selected.
                                int tempparenttemplateID = BeltaNo.PWWrappers.aaApi_GetWorkspaceProfileId(tempcurProjID, 0);
                                int tempcurrentuserID = BeltaNo.PWWrappers.aaApi_GetCurrentUserId();
                                int tempstoCount = BeltaNo.PWWrappers.aaApi_SelectStoragesForProject(tempcurProjID);
                                int tempcurrentstorageID = BeltaNo.PWWrappers.aaApi_GetStorageId(0); //assumes default storage
                                int ID = 0;
                                // The new folder gets only the segment name pwpathsplit[k]. Its id
                                // comes back in ID and becomes the parent for the next level.
                                bool result = BeltaNo.PWWrappers.aaApi_CreateProject(ref ID, tempcurProjID, tempcurrentstorageID, tempcurrentuserID, 0, 8, tempparenttemplateID, 0, pwpathsplit[k], ""); //assumes code not being run during pw copy
                                
                                // A failed create stops the walk with -1. Levels already created
                                // earlier in the walk stay in PW.
                                if (result == true)
                                {
                                    tempcurProjID = ID;
                                }
                                else { return -1; }
                            }
                        }
                    }
                    else
                    {
                        // When parents are not to be created, an existing folder is returned
                        // directly.
                        int getprojpw = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(PWPath);
                        if (getprojpw > 0)
                        {
                            tempcurProjID = getprojpw;
                        }
                        else
                        {
                            // Path.GetDirectoryName removes the last segment, so for 'A\B\C' the
                            // parent probed is 'A\B'. If that parent is missing, nothing is
                            // created and -1 is returned.
                            int parentfolder = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(System.IO.Path.GetDirectoryName(PWPath));
                            if (parentfolder > 0)
                            {
                                // The last segment becomes the new folder's name, for example 'C'
                                // from 'A\B\C'. The other settings are taken from the parent, as
                                // in the walk above.
                                string tempnewprojname = System.IO.Path.GetFileName(PWPath);
                                int tempparenttemplateID = BeltaNo.PWWrappers.aaApi_GetWorkspaceProfileId(parentfolder, 0);
                                int tempcurrentuserID = BeltaNo.PWWrappers.aaApi_GetCurrentUserId();
                                int tempstoCount = BeltaNo.PWWrappers.aaApi_SelectStoragesForProject(parentfolder);
                                int tempcurrentstorageID = BeltaNo.PWWrappers.aaApi_GetStorageId(0); //assumes default storage
                                int ID = 0;
                                bool result = BeltaNo.PWWrappers.aaApi_CreateProject(ref ID, parentfolder, tempcurrentstorageID, tempcurrentuserID, 0, 8, tempparenttemplateID, 0, tempnewprojname, ""); //assumes code not being run during pw copy
                                if (result == true)
                                {
                                    tempcurProjID = ID;
                                }
                                else { return -1; }
                            }
                            else { return -1; }
                        }
                    }
                    // Returns the id of the deepest level, whether it already existed or was just
                    // created.
                    return tempcurProjID;
                }
                else { return -1; }
            }
            catch (System.Exception)
            {
                return -1;
            }

        }

        /// <summary>
        /// Creates a PW document from the local file LocalPath. PWPath supplies the target folder
        /// from its directory part (for example 'A\B' from 'A\B\x.txt') and the new document name
        /// from its last segment, which is passed twice. The application is looked up from
        /// LocalPath's extension, and storage 0 is passed. Returns the create call's result, or
        /// false on login failure or any exception.
        /// </summary>
        public static bool importdoctoPW(string PWPath, string LocalPath)
        {
            try
            {
                if (getPWLogin())
                {
                    // Input settings
                    int iDocId = 0;
                    int iStorageId = 0; // Default storage for the project will be used, if not provided.
                    StringBuilder strFileType = new StringBuilder();
                    // Path.GetExtension keeps the dot, for example '.txt' for 'C:\x\a.txt'; that
                    // text is what the application lookup receives.
                    string temp = System.IO.Path.GetExtension(LocalPath);
                    strFileType.Append(temp);
                    int iFileApp = BeltaNo.PWWrappers.aaApi_GetFExtensionApplication(strFileType);
                    int iIgnoreMissingReference = 0;
                    int iCreateAppLockedDoc = 0;
                    string strFilePathName = LocalPath;
                    // The PW-side name comes from PWPath, not from the local file. So a temp file
                    // with a different name on disk, as in downloadFTPFile, still lands under the
                    // intended name.
                    string strTemp = System.IO.Path.GetFileName(PWPath);
                    string strNewDocName = strTemp;
                    string strDocPath = System.IO.Path.GetDirectoryName(PWPath);
                    // The target folder is resolved by name path and must already exist; its id is
                    // passed on without a check.
                    int iProjId = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(strDocPath);
                    string strNewDocFileName = null;
                    // Fixed 2048-character buffer for the failure text; its MaxCapacity is passed
                    // as the buffer length.
                    StringBuilder strFailedUpload = new StringBuilder(2048, 2048);
                    int iFailedref = 0;
                    // Only the boolean result reaches callers. The new document id in iDocId and
                    // the failure details are not returned.
                    bool result = BeltaNo.PWWrappers.aaApi_CreateDocument(ref iDocId, iProjId, iStorageId, 0, 0, iFileApp, iIgnoreMissingReference, iCreateAppLockedDoc, strFilePathName, strNewDocName, strNewDocName, strNewDocFileName, strNewDocFileName, false, 0x0002, strFailedUpload, strFailedUpload.MaxCapacity, ref iFailedref);

                    if (result == true)
                    {
                        return true;
                    }
                    else { return false; }
                }
                else { return false; }
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// First step of the initial download. Fetches Standards + version + .zip over anonymous
        /// FTP into defaultSyncDir\Standards\, unpacks it and deletes the zip. It then moves the
        /// bundled FTPSyncMetaData.txt to defaultSyncDir as the FTP baseline and imports the
        /// unpacked tree into an empty Standards folder under the workspace in PW. Each failure is
        /// logged and returns false. The temp folder is removed on success and on the exception
        /// path.
        /// </summary>
        public static bool downloadZIP(string strVersion)
        {
            Globals.MyOverallGlobals.logFile.Add("Downloading zip file of standards");
            string tempLocalTempDir = "";
            // Most_Current maps to an empty suffix, so the remote file is plain Standards.zip; a
            // version named V gives StandardsV.zip.
            if (strVersion == "Most_Current")
            {
                strVersion = "";
            }

            // Login is checked before any FTP work, so a PW failure aborts before anything is
            // downloaded.
            if (getPWLogin())
            {
                try
                {
                    // Anonymous FTP against FTPDomain; GetCurFTPData and downloadFTPFile build the
                    // same options.
                    WinSCP.SessionOptions sessionOptions = new WinSCP.SessionOptions
                    {
                        Protocol = WinSCP.Protocol.Ftp,
                        HostName = Globals.MyOverallGlobals.FTPDomain,
                        UserName = "anonymous"
                    };
                    using (WinSCP.Session session = new WinSCP.Session())
                    {
                        session.Open(sessionOptions);

                        // FTPWorkSpaceLoc is joined with no separator, so it must end with '/'.
                        string RemotePath = (Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards" + strVersion + ".zip");

                        tempLocalTempDir = Globals.MyOverallGlobals.defaultSyncDir + @"Standards\";
                        // Separators are turned into backslashes, the form used for every path
                        // built from this folder below.
                        tempLocalTempDir = tempLocalTempDir.Replace('/', '\\');

                        try
                        {
                            // CreateDirectory does nothing when the folder already exists; other
                            // errors are swallowed here.
                            System.IO.Directory.CreateDirectory(tempLocalTempDir);
                        }
                        catch { }

                        WinSCP.TransferOptions tempOptions = new WinSCP.TransferOptions();
                        tempOptions.TransferMode = WinSCP.TransferMode.Binary;
                        // Binary mode keeps the zip bytes unchanged. Check throws if the transfer
                        // failed, which lands in the outer catch and removes the temp folder.
                        WinSCP.TransferOperationResult transferResult = session.GetFiles(RemotePath, tempLocalTempDir, false, tempOptions);
                        transferResult.Check();
                        // ZipFile.ExtractToDirectory without an overwrite flag throws when an
                        // entry's target file already exists, so the temp folder must not already
                        // hold files with the same names.
                        Globals.MyOverallGlobals.logFile.Add("Succussfully downloaded zip file, unzipping to local temp directory");
                        //unzip to temp directory
                        System.IO.Compression.ZipFile.ExtractToDirectory(tempLocalTempDir + @"Standards" + strVersion + ".zip", tempLocalTempDir);
                        Globals.MyOverallGlobals.logFile.Add("Succussfully unziped file, deleting zip");
                        //delete zip when done
                        System.IO.File.Delete(tempLocalTempDir + @"Standards" + strVersion + ".zip");
                        Globals.MyOverallGlobals.logFile.Add("Succussfully deleted zip file, gathering initial FTP Metadata");

                        // save the intialization metadata in the main sync folder
                        try
                        {
                            // The FTPSyncMetaData.txt that comes in the zip becomes the FTP
                            // baseline, and deleting it from the temp tree keeps it out of the PW
                            // import. A failure here returns false without removing the temp
                            // folder.
                            System.IO.File.Copy(tempLocalTempDir + "FTPSyncMetaData.txt", (Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt"), true);
                            System.IO.File.Delete(tempLocalTempDir + "FTPSyncMetaData.txt");
                        }
                        catch (Exception)
                        {
                            Globals.MyOverallGlobals.logFile.Add("***Failed to save Initial FTP MetaData file, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                            return false;
                        }

                        Globals.MyOverallGlobals.logFile.Add("Saved initial FTP Metadata file, adding standards into projectwise");

                        //add the standards into project wise
                        string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                        // WorkSpaceDir must contain pw:\\ + PWDSName + \Documents\, ignoring case,
                        // and the prefix is rewritten in canonical case. Example: with PWDSName
                        // 'DS', 'PW:\\ds\documents\Proj\' becomes 'pw:\\DS\Documents\Proj\'.
                        if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                        {
                            Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                        }
                        else
                        {
                            Globals.MyOverallGlobals.logFile.Add("***Failed Initial Download, WorkSpace location invalid, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                            return false;
                        }
                        // Dropping the datasource prefix leaves the name path that PW lookups
                        // take, 'Proj\' in the example above. This is the form passed to
                        // createMissingPWFolder.
                        string tempLocalDir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));
                        // Creates every missing level down to Standards; the trailing backslash
                        // resolves as described in createMissingPWFolder.
                        int tempmkStanddir = createMissingPWFolder(tempLocalDir + @"Standards\", true);
                        if (tempmkStanddir > 0)
                        {
                            // Both calls return counts. Any child folder or document in the target
                            // aborts the import, so a fresh download is placed only into an empty
                            // Standards folder.
                            int tempStandardsProject = BeltaNo.PWWrappers.aaApi_SelectChildProjects(tempmkStanddir);
                            int tempStandardsDocument = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempmkStanddir);
                            if ((tempStandardsProject > 0) || (tempStandardsDocument > 0))
                            {
                                Globals.MyOverallGlobals.logFile.Add("***Failed Initial Download, Standards directory not empty, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                                return false;
                            }

                            // Recursive listing of the files and folders in the unpacked tree; the
                            // zip and the moved metadata file are already gone by now.
                            string[] tempallfilesanddir = System.IO.Directory.GetFileSystemEntries(tempLocalTempDir, "*", System.IO.SearchOption.AllDirectories);
                            foreach (string foundfile in tempallfilesanddir)
                            {
                                // Each local path is mapped by swapping the temp prefix for the PW
                                // one. For example, '...\Standards\Cells\a.txt' becomes
                                // 'Proj\Standards\Cells\a.txt'.
                                string tempsinglePWPath = foundfile.Replace(tempLocalTempDir, tempLocalDir + @"Standards\");

                                System.IO.FileAttributes attr = System.IO.File.GetAttributes(foundfile);
                                // Folders are created with all their parents, and files are
                                // imported. Their results are not checked, so one failed item
                                // neither stops the loop nor changes the true result.
                                if (attr.HasFlag(System.IO.FileAttributes.Directory)) // is folder
                                {
                                    int tempmkmissDir = createMissingPWFolder(tempsinglePWPath, true);
                                }
                                else //is file
                                {
                                    bool tempaddstandard = importdoctoPW(tempsinglePWPath, foundfile);
                                }
                            }
                        }
                        else
                        {
                            Globals.MyOverallGlobals.logFile.Add("***Failed Initial Download, Standards directory not found/couldnt be created, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                            return false;
                        }

                        //delete local temp directory (when done and files deleted can delete zip)
                        try
                        {
                            // Best-effort cleanup of the temp tree; errors are ignored and do not
                            // affect the result.
                            System.IO.Directory.Delete(tempLocalTempDir, true);
                            System.IO.File.Delete(tempLocalTempDir + @"Standards" + strVersion + ".zip");
                        }
                        catch (Exception) { }
                    }
                    return true;
                }

                catch (Exception e)
                {
                    // Any exception in the session (connect, transfer, extract or PW calls) is
                    // logged with its message; then the temp tree is removed and false is
                    // returned.
                    Globals.MyOverallGlobals.logFile.Add("***Failed Initial Download, Unknown error, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    Globals.MyOverallGlobals.logFile.Add(e.Message.ToString());
                    try
                    {
                        System.IO.Directory.Delete(tempLocalTempDir, true);
                        System.IO.File.Delete(tempLocalTempDir + @"Standards" + strVersion + ".zip");
                    }
                    catch (Exception) { }
                    return false;
                }
            }
            else
            {
                // A login failure is logged with a timestamp, and no FTP connection is opened.
                Globals.MyOverallGlobals.logFile.Add("***Failed to login to ProjectWise, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                return false;
            }

        }

        /// <summary>
        /// Mirrors each child of the workspace's Standards\WorkSetTemplates\ folder into the PW
        /// folder set by the GLOBALSET_WORKSETFOLDER numeric setting. Missing target folders are
        /// created. A newly created target whose name matches a fixed template name is also
        /// upgraded to a rich project and linked to a configuration block. Each source and target
        /// pair is then synchronized by syncTemplates. Returns false when login, the workspace
        /// prefix check or the setting lookup fails, or on any exception.
        /// </summary>
        public static bool setupTemplateWorkSet()
        {
            if (getPWLogin())
            {
                try
                {
                    string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                    // Same workspace prefix check and normalization as in downloadZIP.
                    if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                    {
                        Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                    }
                    else
                    {
                        Globals.MyOverallGlobals.logFile.Add("***Failed setting up Template WorkSet, WorkSpace location invalid, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                        return false;
                    }
                    string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));
                    // The target root comes from a datasource setting, not from WorkSetDir; a
                    // value of zero or less returns false.
                    int tempworkTempfolder = BeltaNo.PWWrappers.aaApi_GetNumericSetting((int)BeltaNo.PWConstants.GlobalSettingRequestType.GLOBALSET_WORKSETFOLDER);
                    if (tempworkTempfolder > 0)
                    {
                        // setup the Base Directory path name.
                        char bSepralator = '\\'; // '\\' is the default path separator.
                        StringBuilder basedir = new StringBuilder(1024);
                        // The base name path plus a backslash is the prefix for each target. For
                        // example, base 'WS' and child 'T1' give 'WS\T1'.
                        bool b = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(tempworkTempfolder, false, bSepralator, basedir, 1024);
                        string strBaseDir = basedir.ToString() + @"\";
                        //get the standards folder 
                        int tempStandardsTemp = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempLocalWorkdir + @"Standards\WorkSetTemplates\");

                        // Only ids above 1 count as found. If the source folder is missing,
                        // nothing is done and the method still returns true.
                        if (tempStandardsTemp > 1)
                        {
                            //get any subdirectories and files
                            IntPtr tempsubsubTemplateBuff = BeltaNo.PWWrappers.aaApi_SelectProjectDataBufferChilds2(tempStandardsTemp, false);
                            // The direct children of WorkSetTemplates are read into a data buffer
                            // and addressed by index ii; the buffer is freed after the loop.
                            int tempsubsubTemplatecount = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetCount(tempsubsubTemplateBuff);

                            // With no children nothing is synchronized, and the method still
                            // returns true.
                            if (tempsubsubTemplatecount > 0)
                            {
                                for (int ii = 0; ii <= tempsubsubTemplatecount - 1; ii++)
                                {
                                    //***************Get the next project or document ************************
                                    int tempsubsubTemplateID = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetNumericProperty(tempsubsubTemplateBuff, BeltaNo.PWConstants.PROJ_PROP_ID, ii); // the ID of the folder in pw
                                    // The child's name is reused as the target folder name under
                                    // the workset base path.
                                    string tempsubsubTemplateName = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetStringProperty(tempsubsubTemplateBuff, BeltaNo.PWConstants.PROJ_PROP_NAME, ii); // the name of the folder in pw
                                    //---------------Verify folder exists in workspace--------------------
                                    int tempverifysubfolder = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(strBaseDir + tempsubsubTemplateName);
                                    // A missing target is created with its parents. The new id, or
                                    // -1 on failure, replaces the lookup result, so the sync at
                                    // the end of the loop runs only when the target exists.
                                    if (tempverifysubfolder <= 0) //not yet in workspace
                                    {
                                        tempverifysubfolder = createMissingPWFolder(strBaseDir + tempsubsubTemplateName, true); //add missing in project wise
                                        // Case-insensitive match on a fixed template name. Only a
                                        // target created in this run that matches it gets the
                                        // rich-project upgrade and the configuration link.
                                        if (tempsubsubTemplateName.ToUpper() == "000000_SOLRIMEX_TEMPLATE" || tempsubsubTemplateName.ToUpper().Contains("SOLRIMEX_TEMPLATE"))
                                        {
                                            // Selecting the new folder makes its environment,
                                            // workspace profile and storage readable at index 0.
                                            // They are copied into the upgrade request, so only
                                            // the type changes.
                                            BeltaNo.PWWrappers.aaApi_SelectProject(tempverifysubfolder); //select in PW
                                            int tempenv = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_ENVIRONMENTID, 0);
                                            int tempwork = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_WSPACEPROFID, 0);
                                            int tempstorage = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_STORAGEID, 0);
                                            IntPtr lpPropertyBuffer = IntPtr.Zero;
                                            // The flags mark which fields are filled. lTypeId asks
                                            // for a rich project, while the other values are the
                                            // folder's own.
                                            BeltaNo.PWWrappers.AADMSPROJITEM data = new BeltaNo.PWWrappers.AADMSPROJITEM { ulFlags = BeltaNo.PWConstants.AADMSPROJF_PROJECTID | BeltaNo.PWConstants.AADMSPROJF_ENVID
                                                | BeltaNo.PWConstants.AADMSPROJF_STORAGEID | BeltaNo.PWConstants.AADMSPROJF_TYPEID | BeltaNo.PWConstants.AADMSPROJF_WSPACEPROFID,
                                                lProjectId = tempverifysubfolder, lEnvironmentId = tempenv, lStorageId = tempstorage, lTypeId = BeltaNo.PWConstants.AADMS_PROJECT_TYPE_RICH, lWorkspaceProfileId = tempwork }; //update this for workset folder
                                            // The struct is copied into unmanaged memory for the
                                            // native call and freed right afterwards, whatever the
                                            // upgrade returns.
                                            int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(BeltaNo.PWWrappers.AADMSPROJITEM));
                                            IntPtr intPtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
                                            System.Runtime.InteropServices.Marshal.StructureToPtr(data, intPtr, false);
                                            bool x = BeltaNo.PWWrappers.aaApi_UpgradeFolderToRichProject(intPtr, lpPropertyBuffer, false);
                                            System.Runtime.InteropServices.Marshal.FreeHGlobal(intPtr);
                                            if (tempsubsubTemplateName.ToUpper() == "000000_SOLRIMEX_TEMPLATE" || tempsubsubTemplateName.ToUpper().Contains("SOLRIMEX_TEMPLATE"))
                                            {
                                                //create work space
                                                IntPtr temps = BeltaNo.PWWrappers.workspace_selectConfBlocksByLevel(BeltaNo.PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_WORKSPACE);
                                                // Configuration blocks at workspace level are
                                                // searched by name, ignoring case, for one fixed
                                                // block. The first match is linked, and the break
                                                // then ends the search.
                                                int tempHolder2 = BeltaNo.PWWrappers.workspace_getItemCountInDataBuffer(temps);
                                                if (tempHolder2 > 0)
                                                {
                                                    for (int i = 0; i < tempHolder2; i++)
                                                    {
                                                        string temploc = BeltaNo.PWWrappers.workspace_getDataBufferStringProperty(temps, BeltaNo.PWConstants.WPCONFBLOCKPROP_NAME, i); //search for the configuration block
                                                        string tempprojgetname = System.IO.Path.GetFileName(Globals.MyOverallGlobals.WorkSpaceDir.TrimEnd('\\'));
                                                        if (temploc.ToUpper() == ("NorleLorCEv1.0").ToUpper())
                                                        {
                                                            // This block id is what the project's association
                                                            // object is linked to below.
                                                            int tempprojID = BeltaNo.PWWrappers.workspace_getDataBufferNumericProperty(temps, BeltaNo.PWConstants.WPCONFBLOCKPROP_ID, i);    //found template add to new project
                                                            //get the current associations
                                                            int tempProjStatus = BeltaNo.PWWrappers.aaApi_SelectProject(tempverifysubfolder);
                                                            // A select status of 1 is needed before the
                                                            // project's association object is looked up or
                                                            // created. Otherwise the block is not linked, but
                                                            // the search still stops.
                                                            if (tempProjStatus == 1)
                                                            {
                                                                Guid assoc = new Guid();
                                                                int paramProjectID = tempverifysubfolder; // the projectid determines the assoc object must live in the project partition specified.
                                                                // An existing association object for the project is
                                                                // reused; otherwise a new one is created in the
                                                                // project's partition.
                                                                IntPtr temp3 = BeltaNo.PWWrappers.workspace_selectDmsAssocObjectByID((int)BeltaNo.PWConstants.eWorkspaceAssocObjectType_t.WORKSPACEOBJECTTYPE_PROJECT, ref assoc, paramProjectID);
                                                                int tempHolder3 = BeltaNo.PWWrappers.workspace_getItemCountInDataBuffer(temp3);
                                                                int tempassocID = 0; //hold current association
                                                                uint flags = 0;
                                                                if (tempHolder3 > 0)
                                                                {
                                                                    tempassocID = BeltaNo.PWWrappers.workspace_getDataBufferNumericProperty(temp3, BeltaNo.PWConstants.WPDMSASSOCPROP_ID, 0);
                                                                }
                                                                else
                                                                {
                                                                    //create the association object first 
                                                                    bool resultresult = BeltaNo.PWWrappers.workspace_createDmsAssocObject((int)BeltaNo.PWConstants.eWorkspaceAssocObjectType_t.WORKSPACEOBJECTTYPE_PROJECT, ref assoc, paramProjectID, flags, ref tempassocID);
                                                                    if (resultresult)
                                                                    {
                                                                        //worked
                                                                    }
                                                                    else
                                                                    {
                                                                        string tempErrDetail = BeltaNo.PWWrappers.aaApi_GetLastErrorDetail();
                                                                        string tempErrMag = BeltaNo.PWWrappers.aaApi_GetLastErrorMessage();
                                                                    }
                                                                }
                                                                // The link is made only when an association id is
                                                                // known, and it is added last in sort order. A
                                                                // failed create leaves the id at 0 and skips the
                                                                // link without changing the result.
                                                                if (tempassocID > 0)
                                                                {
                                                                    bool result2 = BeltaNo.PWWrappers.workspace_linkDmsAssocObjToConfBlock(tempassocID, tempprojID, BeltaNo.PWConstants.WORKSPACE_SORTORDER_LAST);
                                                                }
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Existing and newly created targets are synchronized with
                                    // their source child; a failed creation (-1) skips this child.
                                    if (tempverifysubfolder > 0)
                                    {
                                        syncTemplates(tempsubsubTemplateID, tempverifysubfolder);
                                    }

                                }
                            }
                            try
                            {
                                // Frees the child buffer once every child has been handled; an
                                // error while freeing is ignored.
                                BeltaNo.PWWrappers.aaApi_DmsDataBufferFree(tempsubsubTemplateBuff);
                            }
                            catch { }
                        }
                        // True once the loop completes; the results of the per-child creates and
                        // syncs do not change it.
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            else { return false; }
        }

        /// <summary>
        /// Makes the target folder templateFolderID a copy of the tree under stdFolderID. Pass 1
        /// walks the source breadth-first: it creates target folders, replaces each target document
        /// with a fresh copy of its source, and records every expected target path in
        /// TempTemplateName. Pass 2 walks the target breadth-first and deletes documents and
        /// folders whose paths were not recorded. Returns false on login failure or any exception.
        /// </summary>
        public static bool syncTemplates(int stdFolderID, int templateFolderID)
        {
            if (getPWLogin())
            {
                try
                {
                    //navigate through standards folder and copy into the template folder

                    List<string> TempTemplateName = new List<string>();
                    // Work queue of folder ids. Each round processes and removes the head while
                    // child ids are appended, which gives breadth-first order.
                    List<int> curSearchFolderIDs = new List<int>();
                    curSearchFolderIDs.Add(stdFolderID);
                    //get the base directory path name of standards folder.
                    char bSepralator = '\\'; // '\\' is the default path separator.
                    StringBuilder basedir = new StringBuilder(1024);
                    // Name paths of both roots; swapping the source prefix for the target prefix
                    // maps any source path to its target. Example: with source root 'Std\WST\T1'
                    // and target root 'WS\T1', 'Std\WST\T1\Sub\a.txt' maps to 'WS\T1\Sub\a.txt'.
                    bool b = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(stdFolderID, false, bSepralator, basedir, 1024);
                    string strBaseDir = basedir.ToString();
                    StringBuilder basedir2 = new StringBuilder(1024);
                    bool b2 = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(templateFolderID, false, bSepralator, basedir2, 1024);
                    string strBaseDir2 = basedir2.ToString();


                    //select all child documents (run first)
                    //********Loop over subproject, checking if new project needs to be added
                    //Loop over subdocuments, checking it set in workspace

                    do
                    {
                        //Get all documents in the project
                        IntPtr tempsubsubTemplateBuffdoc = BeltaNo.PWWrappers.aaApi_SelectDocumentDataBufferByProp(curSearchFolderIDs[0], 0, 0, 0, 0, 0, null, null, null, null, 0, 0, 0, 0, null, 0, 0);
                        // Source documents are read from a data buffer, not from the current
                        // document selection, which the target-side select below changes for every
                        // document.
                        int tempsubsubTemplatecountdoc = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetCount(tempsubsubTemplateBuffdoc);
                        if (tempsubsubTemplatecountdoc > 0)
                        {
                            StringBuilder searchedProjFullName = new StringBuilder(1024);
                            bool resultd = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(curSearchFolderIDs[0], false, bSepralator, searchedProjFullName, 1024);
                            string searchplustoeknow = searchedProjFullName.ToString();
                            // For each source document: map it, make sure its target folder
                            // exists, delete any target document with the same name, then copy the
                            // source document in.
                            for (int j = 0; j <= tempsubsubTemplatecountdoc - 1; j++)
                            {
                                //***************Get the next project or document ************************
                                bSepralator = '\\';
                                //get file id and Path name
                                int tempsearchedDocID = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetNumericProperty(tempsubsubTemplateBuffdoc, BeltaNo.PWConstants.DOC_PROP_ID, j);
                                StringBuilder basedirdocpath = new StringBuilder(1024);
                                // Full name path of the source document (folder path plus name),
                                // which the prefix swap below maps.
                                bool h = BeltaNo.PWWrappers.aaApi_GetDocumentNamePath2(curSearchFolderIDs[0], tempsearchedDocID, false, bSepralator, basedirdocpath, 1024);
                                string tempsearchedDocPath = basedirdocpath.ToString();
                                //get file name
                                string tempsearchedDocName = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetStringProperty(tempsubsubTemplateBuffdoc, BeltaNo.PWConstants.DOC_PROP_NAME, j);

                                //get file path in template
                                string temptemplatedocPath = tempsearchedDocPath.Replace(strBaseDir, strBaseDir2).TrimEnd(tempsearchedDocName.ToCharArray());
                                // The prefix swap, then a TrimEnd of characters found in the
                                // document name, then removal of trailing backslashes give the
                                // target folder path. The path recorded as expected is that folder
                                // plus the name.
                                temptemplatedocPath = temptemplatedocPath.TrimEnd('\\');
                                TempTemplateName.Add(temptemplatedocPath + "\\" + tempsearchedDocName);
                                //Verify the template folder path exists in workspace
                                int tempsubsubverifyFolderdoc = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(temptemplatedocPath);
                                // An existing target folder is used as it is; the empty branch
                                // means no separate existence check is made for the file.
                                if (tempsubsubverifyFolderdoc > 0) //if exists then verify file exists
                                {
                                    //search for file in template folder
                                }
                                else //if not then create all folders and then add file
                                {
                                    // A missing target folder is created with all its parents; on
                                    // failure, -1 is used as the folder id for the steps below.
                                    tempsubsubverifyFolderdoc = createMissingPWFolder(temptemplatedocPath, true);
                                }

                                //select in PW
                                int tempverifySubFiles = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempsubsubverifyFolderdoc);
                                int tempsearchedworkdocID = 0; // the found file if exists
                                // Scans the target folder for a document with the same name,
                                // ignoring case, and deletes a match so the copy recreates it.
                                // After a successful delete the id is reset to 0; after a failed
                                // delete the old id is kept and passed to the copy.
                                for (int e = 0; e <= tempverifySubFiles - 1; e++)
                                {
                                    //get the string in position e
                                    string tempholderinner = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, e);
                                    if (tempholderinner.ToUpper() == tempsearchedDocName.ToUpper())
                                    {
                                        tempsearchedworkdocID = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, e);

                                        //delete file
                                        bool delworkstatus = BeltaNo.PWWrappers.aaApi_DeleteDocument(0, tempsubsubverifyFolderdoc, tempsearchedworkdocID);
                                        if (delworkstatus == true)
                                        {
                                            tempsearchedworkdocID = 0;
                                        }
                                        break;
                                    }
                                }
                                //copy file from standard into folder without lock

                                bool copystatus = BeltaNo.PWWrappers.aaApi_CopyDocument(curSearchFolderIDs[0], tempsearchedDocID, tempsubsubverifyFolderdoc, ref tempsearchedworkdocID, null, null, null, null, 0x0003);
                            }
                        }
                        // Frees the document buffer before child folders are selected for this
                        // round.
                        BeltaNo.PWWrappers.aaApi_DmsDataBufferFree(tempsubsubTemplateBuffdoc);
                        //select child projects
                        int tempsubsubTemplatecountproj = BeltaNo.PWWrappers.aaApi_SelectChildProjects(curSearchFolderIDs[0]);
                        // Child folders are read by index from the current project selection. For
                        // each one, the mapped target path is recorded and created, and its id is
                        // queued for a later round.
                        if (tempsubsubTemplatecountproj > 0)
                        {
                            for (int k = 0; k <= tempsubsubTemplatecountproj - 1; k++)
                            {
                                //project is found in buffer, create new add to list to keep loop moving
                                int tempsubsubTemplateID = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_ID, k);
                                char cSepralator = '\\'; // '\\' is the default path separator.

                                StringBuilder searchedProjFullName = new StringBuilder(1024);
                                bool resultd = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(tempsubsubTemplateID, false, cSepralator, searchedProjFullName, 1024);
                                string searchplustoek = searchedProjFullName.ToString(); //dir name with pw:
                                string fulltemplatename = searchplustoek.Replace(strBaseDir, strBaseDir2);
                                TempTemplateName.Add(fulltemplatename);
                                // Creating the folder here, before its documents are visited,
                                // means empty source folders also get a target folder.
                                createMissingPWFolder(fulltemplatename, true);

                                curSearchFolderIDs.Add(tempsubsubTemplateID);
                            }
                        }
                        // Drops the processed head; the loop ends when no queued folders remain.
                        curSearchFolderIDs.RemoveAt(0);

                    } while (curSearchFolderIDs.Count > 0);

                    //delete anything not in the template

                    List<int> TempTemplateID = new List<int>();
                    // Pass 2 starts at the target root and goes down only into folders recorded in
                    // pass 1.
                    TempTemplateID.Add(templateFolderID);
                    do
                    {
                        //get all the files in the template directory
                        int tempVerifyorDelFiles = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(TempTemplateID[0]);
                        // Any target document whose full name path was not recorded in pass 1 is
                        // deleted, for example 'WS\T1\old.txt' with no source counterpart.
                        // List.Contains compares case-sensitively.
                        if (tempVerifyorDelFiles > 0)
                        {
                            char cSepralator = '\\'; // '\\' is the default path separator.
                            for (int i = 0; i <= tempVerifyorDelFiles - 1; i++)
                            {
                                int tempsearchedDocID = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, i);
                                string tempsearchedDocName = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, i);
                                StringBuilder basedirdocpath = new StringBuilder(1024);
                                bool h = BeltaNo.PWWrappers.aaApi_GetDocumentNamePath2(TempTemplateID[0], tempsearchedDocID, false, cSepralator, basedirdocpath, 1024);
                                string tempworkdocPath = basedirdocpath.ToString();

                                if (!TempTemplateName.Contains(tempworkdocPath)) //doc is not in template folder so delete
                                {
                                    bool delworkstatus = BeltaNo.PWWrappers.aaApi_DeleteDocument(0, TempTemplateID[0], tempsearchedDocID);
                                }
                            }
                        }

                        // Target child folders are read into a data buffer that is freed at the
                        // end of the round.
                        IntPtr tempsubsubTemplateBuffproj = BeltaNo.PWWrappers.aaApi_SelectProjectDataBufferChilds2(TempTemplateID[0], false);
                        int tempsubsubTemplatecount = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetCount(tempsubsubTemplateBuffproj);
                        if (tempsubsubTemplatecount > 0)
                        {
                            for (int j = 0; j <= tempsubsubTemplatecount - 1; j++)
                            {
                                int tempsearchedProjID = BeltaNo.PWWrappers.aaApi_DmsDataBufferGetNumericProperty(tempsubsubTemplateBuffproj, BeltaNo.PWConstants.PROJ_PROP_ID, j);
                                char cSepralator = '\\'; // '\\' is the default path separator.
                                StringBuilder tempsaveName = new StringBuilder(1024);
                                bool resultd = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(tempsearchedProjID, false, cSepralator, tempsaveName, 1024);
                                // A recorded folder is queued for a deeper round. An unrecorded
                                // one is deleted and not queued, so its contents are never
                                // visited.
                                if (TempTemplateName.Contains(tempsaveName.ToString()))
                                {
                                    //loop back with found project
                                    TempTemplateID.Add(tempsearchedProjID);
                                }
                                else
                                {
                                    //delete folder path
                                    int tempcomplete = 0;
                                    IntPtr temp;
                                    temp = new IntPtr();
                                    bool result = BeltaNo.PWWrappers.aaApi_DeleteProject(tempsearchedProjID, 0, temp, temp, ref tempcomplete);
                                    //dont add to list
                                }

                            }
                        }
                        BeltaNo.PWWrappers.aaApi_DmsDataBufferFree(tempsubsubTemplateBuffproj);

                        TempTemplateID.RemoveAt(0);
                    } while (TempTemplateID.Count > 0);

                    // True after both passes, whatever the individual create, copy or delete
                    // results were.
                    return true;
                }
                catch (Exception)
                {

                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the first FileSyncMetaData.txt after the initial download. It walks the workspace
        /// Standards folder in PW breadth-first and collects one StandardsItem per document and per
        /// subfolder, with its name path, update time and, for files, size. It then fills
        /// PrevVersion from the FTP baseline file and writes one line per item. Returns false on a
        /// login, prefix, lookup or I/O failure.
        /// </summary>
        public static bool setupInitialLocalMetadata()
        {
            try
            {
                if (getPWLogin())
                {
                    List<StandardsItem> tempsessionwork = new List<StandardsItem>();
                    //getStandard projects and files
                    string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                    // Same prefix check as in downloadZIP, but an invalid workspace returns false
                    // without a log entry.
                    if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                    {
                        Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                    }
                    else
                    {
                        return false;
                    }
                    string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));

                    // Only -1 counts as missing here. The root itself is not recorded, only what
                    // lies beneath it.
                    int tempstandardTemp = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempLocalWorkdir + "Standards\\");
                    if (tempstandardTemp == -1)
                    {
                        return false;
                    }
                    // Breadth-first queue of folder ids, as in syncTemplates.
                    List<int> TempSearchID = new List<int>();
                    TempSearchID.Add(tempstandardTemp);

                    do
                    {
                        //Get all documents in the project
                        int tempsubsubTemplatecountdoc = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(TempSearchID[0]);
                        if (tempsubsubTemplatecountdoc > 0)
                        {
                            for (int j = 0; j <= tempsubsubTemplatecountdoc - 1; j++)
                            {
                                //***************Get the next project or document ************************
                                int tempsearchedDocID = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, j);
                                // The update time arrives as text, and Convert.ToDateTime parses
                                // it in the current culture; an unparsable value throws and makes
                                // the method return false.
                                string tempsearchedDocTime = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, j); // the last update time of the document
                                string tempSearchedDocName = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, j);
                                int tempSearchDocSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, j);
                                char bSepralator = '\\'; // '\\' is the default path separator.

                                StringBuilder tempold = new StringBuilder(1024);
                                // Items whose name path cannot be read are left out of the
                                // metadata.
                                bool result = BeltaNo.PWWrappers.aaApi_GetDocumentNamePath2(TempSearchID[0], tempsearchedDocID, false, bSepralator, tempold, 1024);
                                if (result == true)
                                {
                                    string tempHolder = tempold.ToString();

                                    // create a list element
                                    StandardsItem obj = new StandardsItem();
                                    obj.ItemType = ItemTypes.File;
                                    obj.FullPath = tempHolder;
                                    // RelativePath drops the workspace name path. For example,
                                    // 'Proj\Standards\a.txt' becomes 'Standards\a.txt' when the
                                    // workspace is 'Proj\'.
                                    obj.RelativePath = tempHolder.Replace(tempLocalWorkdir, "");
                                    // Size is stored as text, so it compares directly with the
                                    // text sizes written to and read from the metadata files.
                                    obj.PrevSize = tempSearchDocSize.ToString();
                                    obj.PrevDate = Convert.ToDateTime(tempsearchedDocTime);
                                    obj.PrevVersion = new Version();
                                    obj.RevertIssues = "";
                                    tempsessionwork.Add(obj);
                                }

                            }
                        }

                        //get folders
                        int tempsubsubTemplatecountproj = BeltaNo.PWWrappers.aaApi_SelectChildProjects(TempSearchID[0]);
                        if (tempsubsubTemplatecountproj > 0)
                        {
                            for (int k = 0; k <= tempsubsubTemplatecountproj - 1; k++)
                            {
                                //project is found in buffer, create new add to list to keep loop moving
                                int tempsubsubTemplateID = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_ID, k);
                                // The child id is queued before its path is read, so a child whose
                                // path lookup fails is still scanned.
                                TempSearchID.Add(tempsubsubTemplateID);
                                string holdersubupd = BeltaNo.PWWrappers.aaApi_GetProjectStringProperty(BeltaNo.PWConstants.PROJ_PROP_UPDATE_TIME, k);

                                char cSepralator = '\\'; // '\\' is the default path separator.
                                StringBuilder tempold = new StringBuilder(1024);
                                bool result = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(tempsubsubTemplateID, false, cSepralator, tempold, 1024);
                                if (result == true)
                                {
                                    string tempHolder = tempold.ToString();

                                    // create a list element
                                    StandardsItem obj = new StandardsItem();
                                    // Folders get an empty size and take their project update time
                                    // as the date.
                                    obj.ItemType = ItemTypes.Folder;
                                    obj.FullPath = tempHolder;
                                    obj.RelativePath = tempHolder.Replace(tempLocalWorkdir, "");
                                    obj.PrevSize = "";
                                    obj.PrevDate = Convert.ToDateTime(holdersubupd);
                                    obj.PrevVersion = new Version();
                                    obj.RevertIssues = "";
                                    tempsessionwork.Add(obj);
                                }
                            }
                        }

                        TempSearchID.RemoveAt(0);

                    } while (TempSearchID.Count > 0);

                    //fill latest and last version data
                    try
                    {
                        // Baseline lines have the form FullPath~Date~Type~Size~Version. A line
                        // with fewer than five fields throws, which ends in the inner catch and
                        // returns false.
                        string[] rowandcol = System.IO.File.ReadAllLines(Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt");

                        foreach (string foundrow in rowandcol)
                        {
                            string[] curLineSplit = foundrow.Split('~');
                            // Entries with no version name are skipped and keep their empty
                            // PrevVersion.
                            if (curLineSplit[4] == "") { continue; }
                            // Maps an FTP path to a PW name path. Example: with FTPWorkSpaceLoc
                            // '/ws/' and WorkSpaceDir 'pw:\\DS\Documents\Proj\',
                            // '/ws/Standards/Cells/a.txt' becomes
                            // 'pw:\\DS\Documents\Proj\Standards\Cells/a.txt'. Slashes then turn
                            // into backslashes, and cutting the prefix leaves
                            // 'Proj\Standards\Cells\a.txt'.
                            string LocalPath = curLineSplit[0].Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", Globals.MyOverallGlobals.WorkSpaceDir + @"Standards\");
                            LocalPath = LocalPath.Replace("/", @"\");
                            LocalPath = LocalPath.Substring(tempWorkDir.Length);
                            // Exact, case-sensitive match; a baseline entry with no PW counterpart
                            // is ignored.
                            StandardsItem tempfoundit = tempsessionwork.Find(z => z.FullPath == LocalPath);
                            if (tempfoundit == null) { continue; }
                            try
                            {
                                // Find returns null for a version that is not in
                                // AvailableVersions; the check below replaces that null with an
                                // empty Version.
                                Version tempversionfound = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == curLineSplit[4]);
                                tempfoundit.PrevVersion = tempversionfound;
                            }
                            catch (Exception)
                            {
                            }
                            if (tempfoundit.PrevVersion == null) { tempfoundit.PrevVersion = new Version(); }
                        }

                        // Overwrites FileSyncMetaData.txt with one
                        // FullPath~PrevDate~ItemType~PrevSize~DisplayVersion line per item, the
                        // layout that GetLastLocalData reads back. PrevDate is written in
                        // DateTime's default text form, so reading it back depends on the same
                        // culture.
                        using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt"))
                            foreach (StandardsItem Foundit in tempsessionwork)
                                tw.WriteLine(Foundit.FullPath + "~" + Foundit.PrevDate + "~" + Foundit.ItemType + "~" + Foundit.PrevSize + "~" + Foundit.PrevVersion.DisplayVersion);
                        return true;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Moves FTPSyncMetaData.txt from WorkSpaceDir\Standards\ into defaultSyncDir, overwriting
        /// any existing copy. Returns false if either the copy or the delete throws, even when the
        /// copy already succeeded.
        /// </summary>
        public static bool setupInitialFTPMetadata()
        {
            try
            {
                System.IO.File.Copy(Globals.MyOverallGlobals.WorkSpaceDir + @"Standards\FTPSyncMetaData.txt", (Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt"), true);
                System.IO.File.Delete(Globals.MyOverallGlobals.WorkSpaceDir + @"Standards\FTPSyncMetaData.txt");
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds curFTPData from a live listing of FTPWorkSpaceLoc + Standards/ on the FTP
        /// server. It then attaches a version to each file from the server's own
        /// FTPSyncMetaData.txt. Connection or listing errors in the first part are not caught and
        /// reach the caller. Errors while reading the metadata return false.
        /// </summary>
        public static bool GetCurFTPData()
        {
            WinSCP.SessionOptions sessionOptions = new WinSCP.SessionOptions
            {
                Protocol = WinSCP.Protocol.Ftp,
                HostName = Globals.MyOverallGlobals.FTPDomain,
                UserName = "anonymous"
            };
            using (WinSCP.Session session = new WinSCP.Session())
            {
                //clear current FTP data
                Globals.MyOverallGlobals.curFTPData.Clear();
                //set up FTP connection
                session.Open(sessionOptions);

                //Get metatdata of all files
                List<string> templistofdirs = new List<string>();
                // Breadth-first walk: the head directory is listed and removed, and each subfolder
                // is queued with a trailing '/', so names can be appended to any queued path
                // directly.
                templistofdirs.Add(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/");
                do
                {
                    WinSCP.RemoteDirectoryInfo directoryInfo = session.ListDirectory(templistofdirs[0]);
                    foreach (WinSCP.RemoteFileInfo fileInfo in directoryInfo.Files)
                    {
                        // Skipping the parent entry keeps the walk from climbing back up.
                        if (fileInfo.Name == "..") { continue; }
                        // FileType '-' marks a regular file; every other type is treated as a
                        // folder and queued.
                        if (fileInfo.FileType == '-')
                        {
                            StandardsItem tempholdermut = new StandardsItem();
                            tempholdermut.ItemType = ItemTypes.File;
                            // FullPath is the remote path, and RelativePath drops FTPWorkSpaceLoc.
                            // For example, '/ws/Standards/Cells/a.txt' gives
                            // 'Standards/Cells/a.txt'.
                            tempholdermut.FullPath = templistofdirs[0] + fileInfo.Name;
                            tempholdermut.RelativePath = (templistofdirs[0].Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc, "")) + fileInfo.Name;
                            // Size is kept as text so it can be compared with the PrevSize strings
                            // read from the baseline file.
                            tempholdermut.CurSize = fileInfo.Length.ToString();
                            tempholdermut.CurDate = fileInfo.LastWriteTime;
                            tempholdermut.CurVersion = new Version();
                            tempholdermut.RevertIssues = "";
                            Globals.MyOverallGlobals.curFTPData.Add(tempholdermut);
                        }
                        else
                        {
                            // The queued path keeps a trailing '/', while the folder item's
                            // FullPath below has none.
                            templistofdirs.Add(templistofdirs[0] + fileInfo.Name + "/");
                            StandardsItem tempholdermut = new StandardsItem();
                            tempholdermut.ItemType = ItemTypes.Folder;
                            tempholdermut.FullPath = templistofdirs[0] + fileInfo.Name;
                            tempholdermut.RelativePath = (templistofdirs[0].Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc, "")) + fileInfo.Name;
                            tempholdermut.CurSize = "";
                            tempholdermut.CurDate = fileInfo.LastWriteTime;
                            tempholdermut.CurVersion = new Version();
                            tempholdermut.RevertIssues = "";
                            Globals.MyOverallGlobals.curFTPData.Add(tempholdermut);
                        }
                    }
                    // Removing the head after listing it moves the queue forward; the loop ends
                    // when no directory is left.
                    templistofdirs.RemoveAt(0);
                } while (templistofdirs.Count > 0);


            }
            try
            {
                System.Net.WebClient wc = new System.Net.WebClient();
                // The server's metadata file sits in FTPWorkSpaceLoc next to Standards/. Only the
                // path (field 0) and the version name (field 4) of each row are used.
                string webData = wc.DownloadString("ftp://" + Globals.MyOverallGlobals.FTPDomain + Globals.MyOverallGlobals.FTPWorkSpaceLoc + "FTPSyncMetaData.txt");
                wc.Dispose();

                string[] rowandcol = webData.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                foreach (string foundrow in rowandcol)
                {
                    if (foundrow == "") { continue; }
                    string[] tempsplit = foundrow.Split('~');
                    // A non-empty row with fewer than five fields throws here, outside the inner
                    // try, and the method returns false. Rows with an empty version are skipped.
                    if (tempsplit[4] == "") { continue; }
                    try
                    {
                        // If no listed item has this path, Find returns null, the assignment
                        // throws and the catch skips the row.
                        StandardsItem tempfoundit = Globals.MyOverallGlobals.curFTPData.Find(z => z.FullPath == tempsplit[0]);
                        Version tempverfound = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == tempsplit[4]);
                        tempfoundit.CurVersion = tempverfound ?? new Version(); // a version not in AvailableVersions counts as none
                    }
                    catch { continue; }
                }
                // Files with no row in the server metadata keep the empty CurVersion set during
                // the listing.
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds prevFTPData from defaultSyncDir\FTPSyncMetaData.txt, the state of the FTP side
        /// after the last sync. Each line needs five tilde fields and a date that
        /// Convert.ToDateTime can parse. A bad line (an empty one included) or a missing file
        /// returns false and leaves the list partly filled.
        /// </summary>
        public static bool GetLastFTPData()
        {
            try
            {
                //clear previous FTP metadata
                Globals.MyOverallGlobals.prevFTPData.Clear();
                //read previous FTP metadata list
                string[] rowandcol = System.IO.File.ReadAllLines(Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt");
                List<string> Lines = new List<string>(rowandcol);
                foreach (string curLine in Lines)
                {
                    string[] curLineSplit = curLine.Split('~');

                    StandardsItem tempnewlocal = new StandardsItem();
                    // Type 'Folder' in any case gives a folder; any other text gives a file,
                    // matching the ItemType names written to the file.
                    if (curLineSplit[2].ToUpper() == "FOLDER") { tempnewlocal.ItemType = ItemTypes.Folder; }
                    else { tempnewlocal.ItemType = ItemTypes.File; }
                    tempnewlocal.PrevSize = curLineSplit[3];
                    // FullPath is the remote FTP path as stored, which getFTPChanges matches
                    // against the live listing, ignoring case.
                    tempnewlocal.FullPath = curLineSplit[0];
                    tempnewlocal.RelativePath = curLineSplit[0].Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc, "");
                    tempnewlocal.PrevDate = Convert.ToDateTime(curLineSplit[1]);
                    tempnewlocal.PrevVersion = new Version();
                    try
                    {
                        // An unknown version name makes Find return null, and the next line turns
                        // that into an empty Version so later code can read DisplayVersion without
                        // a null check.
                        tempnewlocal.PrevVersion = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == curLineSplit[4]);
                    }
                    catch
                    {
                    }
                    if (tempnewlocal.PrevVersion == null) { tempnewlocal.PrevVersion = new Version(); } //ensure not null
                    tempnewlocal.RevertIssues = "";
                    Globals.MyOverallGlobals.prevFTPData.Add(tempnewlocal);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Rebuilds curLocalData from the live PW Standards folder, filling the Cur fields. The
        /// walk is the same breadth-first scan as in setupInitialLocalMetadata. Returns false on a
        /// login, prefix or lookup failure; other exceptions are not caught here.
        /// </summary>
        public static bool GetCurLocalData()
        {
            if (getPWLogin())
            {
                // The list is cleared before the prefix check, so a false return leaves it empty.
                Globals.MyOverallGlobals.curLocalData.Clear();
                string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                {
                    Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                }
                else
                {
                    return false;
                }
                string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));
                
                // Uses the same Standards lookup and breadth-first scan as
                // setupInitialLocalMetadata, but fills the Cur fields of curLocalData.
                int tempstandardTemp = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempLocalWorkdir + "Standards\\");
                if (tempstandardTemp == -1)
                {
                    return false;
                }
                List<int> TempSearchID = new List<int>();
                TempSearchID.Add(tempstandardTemp);

                do
                {
                    //Get all documents in the project
                    int tempsubsubTemplatecountdoc = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(TempSearchID[0]);
                    if (tempsubsubTemplatecountdoc > 0)
                    {
                        for (int j = 0; j <= tempsubsubTemplatecountdoc - 1; j++)
                        {
                            //***************Get the next project or document ************************
                            int tempsearchedDocID = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, j);
                            string tempsearchedDocTime = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, j); // the last update time of the document
                            string tempSearchedDocName = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, j);
                            int tempSearchDocSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, j);
                            char bSepralator = '\\'; // '\\' is the default path separator.

                            StringBuilder tempold = new StringBuilder(1024);
                            bool result = BeltaNo.PWWrappers.aaApi_GetDocumentNamePath2(TempSearchID[0], tempsearchedDocID, false, bSepralator, tempold, 1024);
                            if (result == true)
                            {
                                string tempHolder = tempold.ToString();

                                // create a list element
                                StandardsItem obj = new StandardsItem();
                                obj.ItemType = ItemTypes.File;
                                obj.FullPath = tempHolder;
                                obj.RelativePath = tempHolder.Replace(tempLocalWorkdir, "");
                                obj.CurSize = tempSearchDocSize.ToString();
                                // Unlike the metadata readers, an unparsable update time here
                                // throws out of the method, since this method has no catch.
                                obj.CurDate = Convert.ToDateTime(tempsearchedDocTime);
                                obj.CurVersion = new Version();
                                obj.RevertIssues = "";
                                Globals.MyOverallGlobals.curLocalData.Add(obj);
                            }

                        }
                    }

                    //get folders
                    int tempsubsubTemplatecountproj = BeltaNo.PWWrappers.aaApi_SelectChildProjects(TempSearchID[0]);
                    if (tempsubsubTemplatecountproj > 0)
                    {
                        for (int k = 0; k <= tempsubsubTemplatecountproj - 1; k++)
                        {
                            //project is found in buffer, create new add to list to keep loop moving
                            int tempsubsubTemplateID = BeltaNo.PWWrappers.aaApi_GetProjectNumericProperty(BeltaNo.PWConstants.PROJ_PROP_ID, k);
                            // Child ids are queued as in setupInitialLocalMetadata, so the whole
                            // subtree is scanned.
                            TempSearchID.Add(tempsubsubTemplateID);
                            string holdersubupd = BeltaNo.PWWrappers.aaApi_GetProjectStringProperty(BeltaNo.PWConstants.PROJ_PROP_UPDATE_TIME, k);

                            char cSepralator = '\\'; // '\\' is the default path separator.
                            StringBuilder tempold = new StringBuilder(1024);
                            bool result = BeltaNo.PWWrappers.aaApi_GetProjectNamePath2(tempsubsubTemplateID, false, cSepralator, tempold, 1024);
                            if (result == true)
                            {
                                string tempHolder = tempold.ToString();

                                // create a list element
                                StandardsItem obj = new StandardsItem();
                                obj.ItemType = ItemTypes.Folder;
                                obj.FullPath = tempHolder;
                                obj.RelativePath = tempHolder.Replace(tempLocalWorkdir, "");
                                obj.CurSize = "";
                                obj.CurDate = Convert.ToDateTime(holdersubupd);
                                obj.CurVersion = new Version();
                                obj.RevertIssues = "";
                                Globals.MyOverallGlobals.curLocalData.Add(obj);
                            }
                        }
                    }

                    TempSearchID.RemoveAt(0);

                } while (TempSearchID.Count > 0);
                // True even if some items were skipped because their name path could not be read.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds prevLocalData from FileSyncMetaData.txt, the state of the PW side after the
        /// last sync. Each line is parsed under the same five-field rules as GetLastFTPData, but
        /// RelativePath is taken relative to the workspace name path, not the FTP location.
        /// </summary>
        public static bool GetLastLocalData()
        {
            try
            {
                string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                // The prefix check here only serves to derive the relative-path prefix; an invalid
                // workspace returns false before the file is read.
                if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                {
                    Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                }
                else
                {
                    return false;
                }
                string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));
             
                //clear previous local metadata
                Globals.MyOverallGlobals.prevLocalData.Clear();
                //read previous local metadata list
                string[] rowandcol = System.IO.File.ReadAllLines(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt");
                // An empty or short line throws, and the method returns false with the list partly
                // filled.
                List<string> Lines = new List<string>(rowandcol);
                foreach (string curLine in Lines)
                {
                    string[] curLineSplit = curLine.Split('~');

                    StandardsItem tempnewlocal = new StandardsItem();
                    if (curLineSplit[2].ToUpper() == "FOLDER") { tempnewlocal.ItemType = ItemTypes.Folder; }
                    else { tempnewlocal.ItemType = ItemTypes.File; }
                    tempnewlocal.PrevSize = curLineSplit[3];
                    tempnewlocal.FullPath = curLineSplit[0];
                    // RelativePath drops the workspace name path. For example,
                    // 'Proj\Standards\a.txt' with workspace 'Proj\' gives 'Standards\a.txt'.
                    tempnewlocal.RelativePath = curLineSplit[0].Replace(tempLocalWorkdir, "");
                    tempnewlocal.PrevDate = Convert.ToDateTime(curLineSplit[1]);
                    tempnewlocal.PrevVersion = new Version();
                    try
                    {
                        tempnewlocal.PrevVersion = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == curLineSplit[4]);
                    }
                    catch { }
                    if (tempnewlocal.PrevVersion == null) { tempnewlocal.PrevVersion = new Version(); } //ensure not null
                    tempnewlocal.RevertIssues = "";
                    Globals.MyOverallGlobals.prevLocalData.Add(tempnewlocal);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads SyncLog.txt into logFile, so new entries append to the saved history. If the file
        /// cannot be read, the method returns false and logFile keeps whatever it held.
        /// </summary>
        public static bool GetLog()
        {
            try
            {
                string[] rowandcol = System.IO.File.ReadAllLines(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt");
                // A new list replaces logFile, so entries added before this call and not yet saved
                // are dropped.
                Globals.MyOverallGlobals.logFile = new List<string>(rowandcol);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Diffs curLocalData against prevLocalData by FullPath, ignoring case, into
        /// colLocalChanges. An item only in the current list is Added, and one only in the previous
        /// list is Removed. A file in both is Changed when its size differs or its timestamp
        /// differs at one-second resolution.
        /// </summary>
        public static bool getLocalChanges()
        {
            try
            {
                // colLocalChanges is changed only on the UI thread through Dispatcher.Invoke,
                // which waits until the change is done. If Application.Current is null, the
                // exception is caught and false is returned.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { Globals.MyOverallGlobals.colLocalChanges.Clear();}));
                foreach (StandardsItem curItem in Globals.MyOverallGlobals.curLocalData)
                {
                    // Paths are matched ignoring case. A folder present on both sides is never
                    // reported, whatever its dates.
                    if (Globals.MyOverallGlobals.prevLocalData.Any(y => y.FullPath.ToUpper() == curItem.FullPath.ToUpper())) //file or folder already existed
                    {
                        StandardsItem prevItem = Globals.MyOverallGlobals.prevLocalData.Find(y => y.FullPath.ToUpper() == curItem.FullPath.ToUpper());

                        if (curItem.ItemType == ItemTypes.Folder)
                        { }
                        else
                        {
                            // The size text must match exactly, and the timestamps must agree to
                            // the second, ignoring fractions. Example: 10:15:30.2 and 10:15:30.9
                            // match; 10:15:30 and 10:15:31 do not.
                            if (prevItem.PrevSize == curItem.CurSize && prevItem.PrevDate.Date == curItem.CurDate.Date && prevItem.PrevDate.TimeOfDay.Hours == curItem.CurDate.TimeOfDay.Hours
                                && prevItem.PrevDate.TimeOfDay.Minutes == curItem.CurDate.TimeOfDay.Minutes && prevItem.PrevDate.TimeOfDay.Seconds == curItem.CurDate.TimeOfDay.Seconds)
                            {
                                // same file
                            }
                            else // not the same file
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // The previous item object itself is added and then changed.
                                    // ChangeType, CurDate and CurSize are set on the same instance
                                    // that prevLocalData holds, so it carries the Prev values from
                                    // the last sync and the Cur values from now.
                                    Globals.MyOverallGlobals.colLocalChanges.Add(prevItem);
                                    Globals.MyOverallGlobals.colLocalChanges[Globals.MyOverallGlobals.colLocalChanges.Count() - 1].ChangeType = ChangeTypes.Changed;
                                    Globals.MyOverallGlobals.colLocalChanges[Globals.MyOverallGlobals.colLocalChanges.Count() - 1].CurDate = curItem.CurDate;
                                    Globals.MyOverallGlobals.colLocalChanges[Globals.MyOverallGlobals.colLocalChanges.Count() - 1].CurSize = curItem.CurSize;
                                }));
                            }
                        }
                    }
                    else // new file found
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // Added entries are the current item instances, which hold only the
                            // Cur values from GetCurLocalData.
                            Globals.MyOverallGlobals.colLocalChanges.Add(curItem);
                            Globals.MyOverallGlobals.colLocalChanges[Globals.MyOverallGlobals.colLocalChanges.Count() - 1].ChangeType = ChangeTypes.Added;
                        }));
                    }
                }
                //check for removed files
                foreach (StandardsItem prevItem in Globals.MyOverallGlobals.prevLocalData)
                {
                    // This second pass finds items that were present at the last sync but are gone
                    // now. They are reported as Removed using the previous instance, which keeps
                    // its Prev values and version.
                    if (Globals.MyOverallGlobals.curLocalData.Any(y => y.FullPath.ToUpper() == prevItem.FullPath.ToUpper())) //file still exists
                    { }
                    else // file not found
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Globals.MyOverallGlobals.colLocalChanges.Add(prevItem);
                            Globals.MyOverallGlobals.colLocalChanges[Globals.MyOverallGlobals.colLocalChanges.Count() - 1].ChangeType = ChangeTypes.Removed;
                        }));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs the same diff as getLocalChanges over curFTPData and prevFTPData into
        /// colFTPChanges, with one extra rule for files. Changed entries are the previous
        /// instances, updated with the current date, size and version.
        /// </summary>
        public static bool getFTPChanges()
        {
            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { Globals.MyOverallGlobals.colFTPChanges.Clear();}));
                foreach (StandardsItem curItem in Globals.MyOverallGlobals.curFTPData)
                {
                    if (Globals.MyOverallGlobals.prevFTPData.Any(y => y.FullPath.ToUpper() == curItem.FullPath.ToUpper())) //file or folder already existed
                    {
                        StandardsItem prevItem = Globals.MyOverallGlobals.prevFTPData.Find(y => y.FullPath.ToUpper() == curItem.FullPath.ToUpper());

                        if (curItem.ItemType == ItemTypes.Folder)
                        { }
                        else
                        {
                            // A file also counts as Changed when its version name differs between
                            // the baseline and the server metadata, even if size and time match.
                            if (prevItem.PrevSize == curItem.CurSize && prevItem.PrevDate.Date == curItem.CurDate.Date && prevItem.PrevDate.TimeOfDay.Hours == curItem.CurDate.TimeOfDay.Hours
                                && prevItem.PrevDate.TimeOfDay.Minutes == curItem.CurDate.TimeOfDay.Minutes && prevItem.PrevDate.TimeOfDay.Seconds == curItem.CurDate.TimeOfDay.Seconds
                                && prevItem.PrevVersion.DisplayVersion == curItem.CurVersion.DisplayVersion)
                            {
                                // same file
                            }
                            else // not the same file
                            {
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // As in getLocalChanges, the previous instance is added and
                                    // updated in place, now also with CurVersion, so the instance
                                    // in prevFTPData carries the new Cur values too.
                                    Globals.MyOverallGlobals.colFTPChanges.Add(prevItem);
                                    Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].ChangeType = ChangeTypes.Changed;
                                    Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].CurDate = curItem.CurDate;
                                    Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].CurSize = curItem.CurSize;
                                    Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].CurVersion = curItem.CurVersion;
                                }));
                            }
                        }
                    }
                    else // new file found
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Globals.MyOverallGlobals.colFTPChanges.Add(curItem);
                            Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].ChangeType = ChangeTypes.Added;
                        }));
                    }
                }
                //check for removed files
                foreach (StandardsItem prevItem in Globals.MyOverallGlobals.prevFTPData)
                {
                    // Same removal pass as in getLocalChanges, for the FTP side.
                    if (Globals.MyOverallGlobals.curFTPData.Any(y => y.FullPath.ToUpper() == prevItem.FullPath.ToUpper())) //file still exists
                    { }
                    else // file not found
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Globals.MyOverallGlobals.colFTPChanges.Add(prevItem);
                            Globals.MyOverallGlobals.colFTPChanges[Globals.MyOverallGlobals.colFTPChanges.Count() - 1].ChangeType = ChangeTypes.Removed;
                        }));
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets RevertIssues on local files that were Added or Changed. The text stays empty when
        /// the FTP counterpart exists with the same VersionNum as the item's PrevVersion. It gets a
        /// version message when the numbers differ, and a removal message when no FTP file maps to
        /// the item. Returns true whenever it completes.
        /// </summary>
        public static bool getRevertWarnings()
        {
            foreach (StandardsItem tempsearchitemlocal in Globals.MyOverallGlobals.colLocalChanges)
            {
                // Each entry is cleared first, so folders and Removed entries end with an empty
                // RevertIssues.
                tempsearchitemlocal.RevertIssues = "";
                if (tempsearchitemlocal.ItemType == ItemTypes.File)
                {
                    if (tempsearchitemlocal.ChangeType == ChangeTypes.Added || tempsearchitemlocal.ChangeType == ChangeTypes.Changed)
                    {
                        // Maps a PW name path to the FTP path. Example: with workspace 'Proj\' and
                        // FTPWorkSpaceLoc '/ws/', 'Proj\Standards\Cells\a.txt' becomes
                        // '/ws/Standards/Cells\a.txt', then '/ws/Standards/Cells/a.txt'.
                        string tempsearchinFTP = tempsearchitemlocal.FullPath.Replace(Globals.MyOverallGlobals.WorkSpaceDir.Substring((@"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\").Length) + @"Standards\", Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/");
                        tempsearchinFTP = tempsearchinFTP.Replace(@"\", "/");

                        // Exact, case-sensitive path match against the current FTP listing.
                        if (Globals.MyOverallGlobals.curFTPData.Exists(z => z.FullPath == tempsearchinFTP))
                        {
                            StandardsItem tempFound = Globals.MyOverallGlobals.curFTPData.Find(z => z.FullPath == tempsearchinFTP);
                            // Versions are compared by VersionNum, not by name.
                            if (tempFound.CurVersion.VersionNum != tempsearchitemlocal.PrevVersion.VersionNum)
                            {
                                tempsearchitemlocal.RevertIssues = "FTP item has different Version";
                            }
                        }
                        else
                        {
                            // A local file with no FTP counterpart cannot be reverted from the
                            // server.
                            tempsearchitemlocal.RevertIssues = "File Removed from FTP";
                        }
                    }
                }
            }

            bool tempTest = true;
            return tempTest;
        }

        /// <summary>
        /// Runs the whole first-time setup in order: load the saved log, log in, downloadZIP,
        /// setupInitialLocalMetadata, setupTemplateWorkSet. It then saves the log, refreshes the
        /// version choices and rewrites SetUpInfo.txt. Each step runs only if the one before it
        /// succeeded. A failure sets workerResult, saves the log and returns false. worker, when
        /// given, receives progress text and enables the UI updates.
        /// </summary>
        public static bool runintialDownload(System.ComponentModel.BackgroundWorker worker = null)
        {
            // get the saved log file --------init log---------------------------
            GetLog();
            //login to project wise and get current information
            if (getPWLogin())
            {
                // logFile was just reloaded from SyncLog.txt, so these entries append to the saved
                // history; it is written back to disk on every outcome below.
                Globals.MyOverallGlobals.logFile.Add("***Initial Download started -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
            //run intial setup - step 1 Download standards items
            if (worker != null) worker.ReportProgress(2, string.Format("Initial Download: Step 1 of 4, Downloading Standards..."));
            // ORDVersion decides which zip is fetched; Most_Current selects the unversioned
            // Standards.zip.
            bool tempStep = downloadZIP(Globals.MyOverallGlobals.ORDVersion);
                if (tempStep == false)
                {
                    //failed
                    Globals.MyOverallGlobals.logFile.Add("***Failed initial download, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                Globals.MyOverallGlobals.workerResult = "Failed to download Standards, Process aborted";
            }
                else
                {
                    //downloaded zip successfullly and gathered metadata ---------save and update log files-------
                    Globals.MyOverallGlobals.logFile.Add("Saved initial FTP Metadata file");
                    Globals.MyOverallGlobals.logFile.Add("Gathering initial Local Metadata");
                    // run intial setup - step 3 save initial local metadata
                    if (worker != null) worker.ReportProgress(2, string.Format("Initial Download: Step 3 of 4, Setting up File Metadata..."));
                    // Builds the local baseline from what was just imported into PW, and reads the
                    // FTPSyncMetaData.txt that downloadZIP moved into defaultSyncDir.
                    tempStep = setupInitialLocalMetadata();
                    if (tempStep == false)
                    {
                        //failed
                        Globals.MyOverallGlobals.logFile.Add("***Failed to save initial local Metadata file, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    Globals.MyOverallGlobals.workerResult = "Failed to save Initial Local MetaData, Process aborted";
                    }
                    else
                    {
                        //saved initial local metadata ---------save and update log files -------
                        Globals.MyOverallGlobals.logFile.Add("Saved initial local Metadata file");
                        Globals.MyOverallGlobals.logFile.Add("Setting up WorkArea Templates");

                        //run intial setup - step 4 Work Templates
                        if (worker != null) worker.ReportProgress(2, string.Format("Initial Download: Step 4 of 4, Setting up WorkArea Templates..."));
                        // Workset templates are built last because they copy from the Standards
                        // folder imported in the first step.
                        tempStep = setupTemplateWorkSet();
                        if (tempStep == false)
                        {
                            // metadata saved but seemed to fail on templates ---------save and update log files-------
                            Globals.MyOverallGlobals.logFile.Add("***Failed to Set up WorkSet Template, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                            Globals.MyOverallGlobals.workerResult = "Failed to Set up WorkSet Template, Process aborted";
                        }
                        else
                        {
                            //Template setup, save setup info for next startup -------save and update log files-------
                            Globals.MyOverallGlobals.logFile.Add("Succussfully set up WorkSet Templates");
                            Globals.MyOverallGlobals.logFile.Add("***Succussfully finished Initial Download -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));

                            try
                            {
                                // Rewrites SyncLog.txt with the whole in-memory log. A write error
                                // is ignored, so it cannot turn success into failure.
                                using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                                    foreach (String s in Globals.MyOverallGlobals.logFile) tw.WriteLine(s);
                            }
                            catch { }
                            //reset selectable Versions for user
                            if (worker != null)
                            {
                                // SelectableVersions is replaced on the UI thread with a fresh
                                // copy of AvailableVersions, which the loop below then trims.
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    Globals.MyOverallGlobals.SelectableVersions = new ObservableCollection<Version>(Globals.MyOverallGlobals.AvailableVersions);
                                }));
                                // Trimming rule: entries with VersionNum 0.00 are kept. If the
                                // selected ORDVersion has 0.00, every other entry is removed;
                                // otherwise entries below its VersionNum are removed. Example:
                                // versions 1.0, 2.0 and 3.0 with 2.0 selected leave 2.0, 3.0 and
                                // Most_Current.
                                for (int i = 0; i < Globals.MyOverallGlobals.SelectableVersions.Count; i++)
                                {
                                    if (Globals.MyOverallGlobals.SelectableVersions[i].VersionNum == 0.00) { continue; }
                                    Version selVersion = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion.ToUpper() == Globals.MyOverallGlobals.ORDVersion.ToUpper());
                                    if (selVersion.VersionNum == 0.00)
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // Invoke waits for the removal, so the count read on
                                            // this thread is already updated at the next loop
                                            // test.
                                            Globals.MyOverallGlobals.SelectableVersions.RemoveAt(i);
                                        }));
                                        // Stepping i back after a removal makes the loop test the
                                        // element that shifted into position i.
                                        i = i - 1;
                                    }
                                    else if (Globals.MyOverallGlobals.SelectableVersions[i].VersionNum < selVersion.VersionNum)
                                    {
                                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                        {
                                            Globals.MyOverallGlobals.SelectableVersions.RemoveAt(i);
                                        }));
                                        i = i - 1;
                                    }
                                }
                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // cboxVersions is pointed at the new collection, since
                                    // SelectableVersions was replaced rather than cleared.
                                    MainWindow.mw.cboxVersions.ItemsSource = Globals.MyOverallGlobals.SelectableVersions;
                                }));
                            }

                            //save local data last (becasue nothing bad happens if not found)
                            string[] linesnew = new string[4];
                            // SetUpInfo.txt is rewritten with the four keys that verifySyncFiles
                            // reads, including the normalized WorkSpaceDir, so the next start
                            // finds a complete setup.
                            linesnew[0] = "WorkSpaceDir=" + Globals.MyOverallGlobals.WorkSpaceDir;
                            linesnew[1] = "WorkSetTemplateDir=" + Globals.MyOverallGlobals.WorkSetDir;
                            linesnew[2] = "ORDVersion=" + Globals.MyOverallGlobals.ORDVersion;
                            linesnew[3] = "PWDSName=" + Globals.MyOverallGlobals.PWDSName;
                            try
                            {
                                System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt");
                            }
                            catch (Exception) { }
                            try
                            {
                                // savedORDVersion changes only when the write succeeds. A failed
                                // delete above does not matter, because WriteAllLines overwrites
                                // the file anyway.
                                System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt", linesnew, Encoding.UTF8);
                                Globals.MyOverallGlobals.savedORDVersion = Globals.MyOverallGlobals.ORDVersion;
                            }
                            catch (Exception) { }
                            // workerResult reports success and true is returned even if the log or
                            // SetUpInfo.txt write failed.
                            Globals.MyOverallGlobals.workerResult = "Finished Initial Download";
                            return true;
                        }
                    }
                }
                //failed to download zip and templates ---------save and update log files-------
                try
                {
                    // Reached after a failed download, metadata or template step. Whatever was
                    // created in PW or on disk before the failure is left in place.
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                        foreach (String s in Globals.MyOverallGlobals.logFile) tw.WriteLine(s);
                }
                catch { }
                return false;
            }
            else
            {
                //failed to login to project wise and get current information
                Globals.MyOverallGlobals.logFile.Add("***Failed initial download, Could not log into ProjectWise, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                Globals.MyOverallGlobals.workerResult = "Failed to download Standards, could not log into ProjectWise, Process aborted";
                try
                {
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                        foreach (String s in Globals.MyOverallGlobals.logFile) tw.WriteLine(s);
                }
                catch { }
                return false;
            }
        }

        /// <summary>
        /// Builds the sync preview in a fixed order. First it loads the previous FTP and local
        /// snapshots from the metadata files, then the current local snapshot from PW and the
        /// current FTP snapshot from the server. Then it runs the two diffs and the revert
        /// warnings. The order matters because the diffs read all four lists. The first failing
        /// step sets workerResult and returns false. reportPrefix is put in front of each progress
        /// message.
        /// </summary>
        public static bool refreshPreview(string reportPrefix, System.ComponentModel.BackgroundWorker worker = null)
        {
            //login to project wise and get current information
            if (getPWLogin())
            {
                //get Last FTP MetaData using static funct
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 1 of 7, Retrieving previous FTP Metadata..."));
                // Baselines are loaded first; a missing or malformed metadata file stops the
                // preview here.
                bool tempStep = GetLastFTPData();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve Last FTPMetadata file, preview aborted"; return false; }
                //get Last Local MetaData using static funct
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 2 of 7, Retrieving previous Local Metadata..."));
                tempStep = GetLastLocalData();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve Last Local Metadata file, preview aborted"; return false; }
                //get Current Local Data MetaData using static funct
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 3 of 7, Retrieving current Local Metadata..."));
                // The live PW scan relies on the session checked above.
                tempStep = GetCurLocalData();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve current Local files, preview aborted"; return false; }
                //get Current FTP MetaData using static funct
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 4 of 7, Retrieving current FTP Metadata..."));
                // GetCurFTPData can throw on connection or listing errors instead of returning
                // false; such an exception leaves this method unhandled.
                tempStep = GetCurFTPData();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve current data from the CADD standards server, preview aborted"; return false; }
                //get local Changes
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 5 of 7, Finding local changes since last sync..."));
                // Both diffs need all four lists filled by the steps above.
                tempStep = getLocalChanges();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve changes to local standards, preview aborted"; return false; }
                //get FTP chnages
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 6 of 7, Finding FTP changes since lsat sync..."));
                tempStep = getFTPChanges();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to retrieve changes to FTP standards, preview aborted"; return false; }
                //get Revertwarnings
                if (worker != null) worker.ReportProgress(2, string.Format(reportPrefix + "Step 7 of 7, Getting Revert Issues..."));
                // getRevertWarnings reads colLocalChanges and curFTPData, so it must come after
                // both the local diff and the FTP scan.
                tempStep = getRevertWarnings();
                if (tempStep == false) { Globals.MyOverallGlobals.workerResult = "Failed to get Revert Issues"; return false; }

                Globals.MyOverallGlobals.workerResult = "Successfully generated Sync Preview";
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Applies a sync after rebuilding the preview. Process 2 reverts local changes: added
        /// files and then added folders are deleted, deepest first, and removed folders, removed
        /// files and changed files are restored from FTP. Process 3 applies FTP changes in this
        /// order: removed files, removed folders, added folders, added files, changed files, then
        /// the workset templates. Finally it writes both metadata files, the log, SetUpInfo.txt and
        /// lastUpdate.txt, and returns whether every step succeeded.
        /// </summary>
        public static bool runSync(System.ComponentModel.BackgroundWorker worker = null)
        {
            if (getPWLogin())
            {
                string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
                // Same workspace prefix check and normalization as elsewhere; tempLocalWorkdir
                // below is the PW name path of the workspace used in every path mapping.
                if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
                {
                    Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
                }
                else
                {
                    Globals.MyOverallGlobals.logFile.Add("Failed to Apply Sync, WorkSpace location invalid, Process aborted");
                    return false;
                }
                string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));

                //run preview
                bool tempResult = refreshPreview("Synchronizing Standards: Process 1 of 3, ",worker);
                // A failed preview ends the sync before anything is changed; workerResult already
                // holds the reason.
                if (tempResult == false) { return false; }

                // The log is reloaded from SyncLog.txt so this run's entries append to the saved
                // history.
                GetLog();

                //progressbar stuff
                if (worker != null)
                {
                    //step one the revert changes 
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // progressBar1 switches from indeterminate to a range of the local change
                        // count plus one, set on the UI thread.
                        MainWindow.mw.progressBar1.IsIndeterminate = false;
                        MainWindow.mw.progressBar1.Minimum = 0;
                        int temporadd = Globals.MyOverallGlobals.colLocalChanges.Count() + 1;
                        MainWindow.mw.progressBar1.Maximum = temporadd;
                        MainWindow.mw.progressBar1.Value = 0;
                    }));
                }
                // progressCounter counts handled items and is sent as the progress value; it is
                // reset for Process 3.
                int progressCounter = 0;
                if (worker != null) worker.ReportProgress(0, string.Format("Synchronizing Standards: Process 2 of 3, Reverting " + (Globals.MyOverallGlobals.colLocalChanges.Count()) + " locally changed items "));
                
                Globals.MyOverallGlobals.logFile.Add("***Synchronizing Standards -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));

                // Despite the name, true means nothing has failed yet. Every failure below sets it
                // false, and its final value is returned.
                bool failedSomething = true; //true is good
                //revert local changes
                try
                {
                    //***************Revert local changes******************************
                    Globals.MyOverallGlobals.logFile.Add("*Reverting Local Files (replace with FTP Files) -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));

                    //delete added local files (folder handled below)
                    for (int i = 0; i < Globals.MyOverallGlobals.colLocalChanges.Count(); i++)
                    {
                        // Added files are deleted in this pass, before added folders in the next.
                        StandardsItem tempSI = Globals.MyOverallGlobals.colLocalChanges[i];
                        if (tempSI.ChangeType == ChangeTypes.Added)
                        {
                            if (tempSI.ItemType == ItemTypes.File)// file,  delete itemt
                            {
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 2 of 3, Reverting local changes " + progressCounter + " of " + Globals.MyOverallGlobals.colLocalChanges.Count() + ", Deleting Local Item(file): " + tempSI.FullPath));
                                // deleteLocalItem deletes the PW document matched by folder and
                                // name; it returns false when the document is not found or the
                                // delete fails.
                                bool tempdel = deleteLocalItem(tempSI.FullPath, tempSI.ItemType); // delete file

                                if (tempdel)
                                {
                                    Globals.MyOverallGlobals.logFile.Add("Local Item(file) Reverted-deleted: " + tempSI.FullPath);
                                }
                                else
                                {
                                    failedSomething = false;
                                    Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not deleted: " + tempSI.FullPath);
                                }
                            }
                        }
                    }
                    //delete deepest folders first (delete folder)
                    List<StandardsItem> tempFTPDataOrder = new List<StandardsItem>(Globals.MyOverallGlobals.colLocalChanges);
                    // Sorting a copy by descending path length visits deeper folders before their
                    // parents, for example 'P\S\A\B' before 'P\S\A'.
                    tempFTPDataOrder.Sort((a, b) => b.FullPath.Length.CompareTo(a.FullPath.Length));

                    for (int i = 0; i < tempFTPDataOrder.Count(); i++)
                    {
                        StandardsItem tempSI = tempFTPDataOrder[i];
                        if (tempSI.ChangeType == ChangeTypes.Added)
                        {
                            if (tempSI.ItemType == ItemTypes.Folder)  // folder, delete item
                            {
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 2 of 3, Reverting local changes " + progressCounter + " of " + Globals.MyOverallGlobals.colLocalChanges.Count() + ", Deleting Local Item(folder): " + tempSI.FullPath));
                                bool tempdel = deleteLocalItem(tempSI.FullPath, tempSI.ItemType); // delete folder
                                if (tempdel)
                                {
                                    Globals.MyOverallGlobals.logFile.Add("Local Item(folder) Reverted-deleted: " + tempSI.FullPath);
                                }
                                else
                                {
                                    failedSomething = false;
                                    Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(folder), Item(folder) not deleted: " + tempSI.FullPath);
                                }
                            }
                        }
                    }

                    //revert deleted local folders (adds folder)
                    List<StandardsItem> tempFTPDataOrder2 = new List<StandardsItem>(Globals.MyOverallGlobals.colLocalChanges);
                    // Ascending path length restores parents before children, so each
                    // createMissingPWFolder call without parent creation finds its parent already
                    // present.
                    tempFTPDataOrder2.Sort((a, b) => a.FullPath.Length.CompareTo(b.FullPath.Length));

                    for (int i = 0; i < tempFTPDataOrder2.Count(); i++)
                    {
                        StandardsItem tempSI = tempFTPDataOrder2[i];
                        if (tempSI.ChangeType == ChangeTypes.Removed)
                        {
                            if (tempSI.ItemType == ItemTypes.Folder) // folder add item
                            {
                                int tempNewID = -1;
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 2 of 3, Reverting local changes " + progressCounter + " of " + Globals.MyOverallGlobals.colLocalChanges.Count() + ", Adding Local Item(folder): " + tempSI.FullPath));
                                bool tempnewItem = false;
                                try
                                {
                                    // Only the last level is created; a missing parent yields -1
                                    // and the item is logged as failed.
                                    tempNewID = createMissingPWFolder(tempSI.FullPath, false);
                                    if (tempNewID > 0)
                                    {
                                        tempnewItem = true;
                                    }
                                    else { tempnewItem = false; }
                                }
                                catch
                                {
                                    tempnewItem = false;
                                }

                                if (tempnewItem)
                                {
                                    Globals.MyOverallGlobals.logFile.Add("Local Item(folder) Reverted-Added: " + tempSI.FullPath);
                                    // The restored folder's update time is written into its
                                    // prevLocalData entry, so the saved baseline matches the
                                    // folder as it is now.
                                    BeltaNo.PWWrappers.aaApi_SelectProject(tempNewID);
                                    string tempModDate = BeltaNo.PWWrappers.aaApi_GetProjectStringProperty(BeltaNo.PWConstants.PROJ_PROP_UPDATE_TIME, 0); //ensure its current modified date
                                    int tempindex = -1;
                                    tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempModDate);
                                    }
                                }
                                else
                                {
                                    failedSomething = false;
                                    Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(folder), Item(folder) not Added: " + tempSI.FullPath);
                                }
                            }
                        }
                    }

                    //revert deleted local files (check errors at the end)(adds file)
                    for (int i = 0; i < Globals.MyOverallGlobals.colLocalChanges.Count(); i++)
                    {
                        StandardsItem tempSI = Globals.MyOverallGlobals.colLocalChanges[i];
                        if (tempSI.ChangeType == ChangeTypes.Removed)
                        {
                            if (tempSI.ItemType == ItemTypes.File) // file add item
                            {
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 2 of 3, Reverting local changes " + progressCounter + " of " + Globals.MyOverallGlobals.colLocalChanges.Count() + ", Adding Local Item(file): " + tempSI.FullPath));

                                //make sure still exists
                                string tempLocalToFTPRev = tempSI.FullPath.Replace(tempLocalWorkdir + "Standards\\", Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/");
                                tempLocalToFTPRev = tempLocalToFTPRev.Replace("\\", "/");
                                // The removed file is restored only if it still exists on the
                                // server; the FTP path is mapped from the PW name path as in
                                // getRevertWarnings.
                                if (Globals.MyOverallGlobals.curFTPData.Exists(z => z.FullPath == tempLocalToFTPRev))
                                {
                                    // A revert goes ahead only when the server's VersionNum is not
                                    // above the version recorded at the last sync; a newer server
                                    // version is left to Process 3. Example: with PrevVersion 2.0,
                                    // a server version of 3.0 skips the revert, while 2.0 or 1.0
                                    // restores the file.
                                    Version fileverver = Globals.MyOverallGlobals.curFTPData.Find(z => z.FullPath == tempLocalToFTPRev).CurVersion;
                                    bool fileververbool = false;

                                    if (fileverver == null)
                                    {
                                        fileververbool = false;
                                    }
                                    else
                                    {
                                        if (fileverver.VersionNum <= tempSI.PrevVersion.VersionNum)
                                        {
                                            fileververbool = false;
                                        }
                                        else
                                        {
                                            fileververbool = true;
                                        }
                                    }

                                    if (!fileververbool)
                                    {
                                        //revert it
                                        bool tempnewItem = downloadFTPFile(tempLocalToFTPRev, tempSI.FullPath);
                                        // On success, downloadFTPFile has replaced any document
                                        // with the same name and imported the server copy under
                                        // this name path.
                                        if (tempnewItem)
                                        {
                                            Globals.MyOverallGlobals.logFile.Add("Local Item(file) Reverted-Added: " + tempSI.FullPath);

                                            //get file path
                                            string tempfolderPW = System.IO.Path.GetDirectoryName(tempSI.FullPath);
                                            string tempfileName = System.IO.Path.GetFileName(tempSI.FullPath);
                                            // After the restore, the document's update time and
                                            // size are read back from PW into its prevLocalData
                                            // entry, so the next diff does not report the restored
                                            // file as changed.
                                            int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempfolderPW);
                                            if (tempfolderIDPW > 0)
                                            {
                                                BeltaNo.PWWrappers.aaApi_SelectProject(tempfolderIDPW);
                                                bool futurefilefound = false;
                                                int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);
                                                if (tempfilesPW > 0)
                                                {
                                                    for (int y = 0; y <= tempfilesPW - 1; y++)
                                                    {
                                                        string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, y);
                                                        if (tempfileName.ToUpper() == tempfileholder.ToUpper())
                                                        {
                                                            futurefilefound = true;
                                                            string tempfileModDate = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, y);
                                                            int tempfileModSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, y);

                                                            int tempindex = -1;
                                                            tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                                            if (tempindex > -1)
                                                            {
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempfileModDate);
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevSize = tempfileModSize.ToString();
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    // If the folder holds documents but none with this
                                                    // name, the revert counts as failed. When the folder
                                                    // holds no documents at all, this check is skipped.
                                                    if (!futurefilefound)
                                                    {
                                                        failedSomething = false;
                                                        Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not Added: " + tempSI.FullPath);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                failedSomething = false;
                                                Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not Added: " + tempSI.FullPath);
                                            }
                                        }
                                        else
                                        {
                                            failedSomething = false;
                                            Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not Added: " + tempSI.FullPath);
                                        }
                                    }
                                    else
                                    {
                                        // Not counted as a failure: failedSomething stays true and
                                        // only a note is logged.
                                        Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) in FTP was changed..File should be added when applying FTP Changes: " + tempSI.FullPath);
                                    }
                                }
                                else
                                {
                                    //deleted in FTP and revert wont work
                                    Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) in FTP was removed..File should be removed when applying FTP Changes: " + tempSI.FullPath);
                                }
                            }
                        }
                    }

                    //revert changed local files (adds it)
                    for (int i = 0; i < Globals.MyOverallGlobals.colLocalChanges.Count(); i++)
                    {
                        StandardsItem tempSI = Globals.MyOverallGlobals.colLocalChanges[i];
                        if (tempSI.ChangeType == ChangeTypes.Changed)
                        {
                            if (tempSI.ItemType == ItemTypes.File)
                            {
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 2 of 3, Reverting local changes " + progressCounter + " of " + Globals.MyOverallGlobals.colLocalChanges.Count() + ", Changing back Local Item(file): " + tempSI.FullPath));

                                //download FTP item and replace
                                string tempLocaltoFTP = tempSI.FullPath.Replace(tempLocalWorkdir + "Standards\\", Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/");
                                // Changed files go through the same server-existence check,
                                // version gate, download and baseline refresh as removed files
                                // above.
                                tempLocaltoFTP = tempLocaltoFTP.Replace("\\", "/");
                                if (Globals.MyOverallGlobals.curFTPData.Exists(z => z.FullPath == tempLocaltoFTP))
                                {
                                    Version fileverver = Globals.MyOverallGlobals.curFTPData.Find(z => z.FullPath == tempLocaltoFTP).CurVersion;
                                    bool fileververbool = false;
                                    if (fileverver == null)
                                    {
                                        fileververbool = false;
                                    }
                                    else
                                    {
                                        if (fileverver.VersionNum <= tempSI.PrevVersion.VersionNum)
                                        {
                                            fileververbool = false;
                                        }
                                        else
                                        {
                                            fileververbool = true;
                                        }
                                    }

                                    if (!fileververbool)
                                    {
                                        bool tempnewItem = downloadFTPFile(tempLocaltoFTP, tempSI.FullPath);
                                        if (tempnewItem)
                                        {
                                            Globals.MyOverallGlobals.logFile.Add("Local Item(file) Reverted-changed: " + tempSI.FullPath);

                                            //update the metadata
                                            string tempfolderPW = System.IO.Path.GetDirectoryName(tempSI.FullPath);
                                            string tempfileName = System.IO.Path.GetFileName(tempSI.FullPath);
                                            int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempfolderPW);
                                            if (tempfolderIDPW > 0)
                                            {
                                                BeltaNo.PWWrappers.aaApi_SelectProject(tempfolderIDPW);
                                                bool futurefilefound = false;
                                                int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);
                                                if (tempfilesPW > 0)
                                                {
                                                    for (int y = 0; y <= tempfilesPW - 1; y++)
                                                    {
                                                        string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, y);
                                                        if (tempfileName.ToUpper() == tempfileholder.ToUpper())
                                                        {
                                                            futurefilefound = true;
                                                            string tempfileModDate = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, y);
                                                            int tempfileModSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, y);
                                                            int tempindex = -1;
                                                            tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                                            if (tempindex > -1)
                                                            {
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempfileModDate);
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevSize = tempfileModSize.ToString();
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    if (!futurefilefound)
                                                    {
                                                        failedSomething = false;
                                                        Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not changed: " + tempSI.FullPath);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                failedSomething = false;
                                                Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not changed: " + tempSI.FullPath);
                                            }
                                        }
                                        else
                                        {
                                            failedSomething = false;
                                            Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) not changed: " + tempSI.FullPath);
                                        }
                                    }
                                    else
                                    {
                                        Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) in FTP was changed..File should be changed when applying FTP Changes: " + tempSI.FullPath);
                                    }
                                }
                                else
                                {
                                    //deleted in FTP and revert wont work
                                    Globals.MyOverallGlobals.logFile.Add("Failed to Revert Local Item(file), Item(file) in FTP was removed..File should be removed when applying FTP Changes: " + tempSI.FullPath);
                                }
                            }
                            else if (tempSI.ItemType == ItemTypes.Folder)
                            {
                                //a folder, shouldnt be able to be changed, do nothing
                            }
                        }
                    }

                    Globals.MyOverallGlobals.logFile.Add("*Finsihed Reverting Local Files (replace with FTP Files) -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                }
                catch
                {
                    // An exception anywhere in the revert phase skips its remaining steps, but
                    // Process 3 still runs.
                    Globals.MyOverallGlobals.logFile.Add("*Failed to Revert some or all Local Files check log file-- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    failedSomething = false;
                }

                if (worker != null)
                {
                    //step two apply FTP changes
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.mw.progressBar1.IsIndeterminate = false;
                        MainWindow.mw.progressBar1.Minimum = 0;
                        // progressCounter reaches at most the FTP change count plus two: one step
                        // for the template refresh and one for finishing up.
                        int temporadd = Globals.MyOverallGlobals.colFTPChanges.Count() + 3;
                        MainWindow.mw.progressBar1.Maximum = temporadd;
                        MainWindow.mw.progressBar1.Value = 0;
                    }));
                }
                progressCounter = 0;
                if (worker != null) worker.ReportProgress(0, string.Format("Synchronizing Standards: Process 3 of 3, Applying " + Globals.MyOverallGlobals.colFTPChanges.Count() + " changed FTP items"));
                try
                {
                    //***************Applying FTP changes ******************************
                    Globals.MyOverallGlobals.logFile.Add("*Applying FTP Changes -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));

                    //delete removed files
                    for (int i = 0; i < Globals.MyOverallGlobals.colFTPChanges.Count(); i++)
                    {
                        StandardsItem tempSI = Globals.MyOverallGlobals.colFTPChanges[i];
                        if (tempSI.ChangeType == ChangeTypes.Removed)
                        {
                            if (tempSI.ItemType == ItemTypes.File)// file, delete item
                            {
                                // Maps the FTP path to the PW name path. Example:
                                // '/ws/Standards/Cells/a.txt' with workspace 'Proj\' becomes
                                // 'Proj\Standards\Cells/a.txt', then 'Proj\Standards\Cells\a.txt'.
                                string tempFTPLocal = tempSI.FullPath.Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", tempLocalWorkdir + "Standards\\");
                                tempFTPLocal = tempFTPLocal.Replace("/", "\\");
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes " + progressCounter + " of " + Globals.MyOverallGlobals.colFTPChanges.Count() + " Removing Item(file): " + tempFTPLocal));
                                // The file is deleted only if the current PW scan has it. Either
                                // way its entries leave both baselines, so it is not reported
                                // again. A failed delete keeps both entries and marks the run as
                                // failed.
                                if (Globals.MyOverallGlobals.curLocalData.Exists(z => z.FullPath == tempFTPLocal))
                                {
                                    bool tempdel = deleteLocalItem(tempFTPLocal, tempSI.ItemType); // delete file
                                    if (tempdel)
                                    {
                                        Globals.MyOverallGlobals.logFile.Add("Item(file) Removed from Local: " + tempFTPLocal);
                                        int tempindex = -1;
                                        tempindex = Globals.MyOverallGlobals.prevFTPData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                        if (tempindex > -1)
                                        {
                                            Globals.MyOverallGlobals.prevFTPData.RemoveAt(tempindex);
                                        }
                                        tempindex = -1;
                                        tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                        if (tempindex > -1)
                                        {
                                            Globals.MyOverallGlobals.prevLocalData.RemoveAt(tempindex);
                                        }
                                    }
                                    else
                                    {
                                        failedSomething = false;
                                        Globals.MyOverallGlobals.logFile.Add("Failed to delete Item(file) from Local: " + tempSI.FullPath);
                                    }
                                }
                                else
                                {
                                    // The file is already gone locally, so only the baseline
                                    // entries are dropped.
                                    int tempindex = -1;
                                    tempindex = Globals.MyOverallGlobals.prevFTPData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevFTPData.RemoveAt(tempindex);
                                    }
                                    tempindex = -1;
                                    tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevLocalData.RemoveAt(tempindex);
                                    }
                                    Globals.MyOverallGlobals.logFile.Add("Item(file) already removed from Local: " + tempSI.FullPath);
                                }
                            }
                        }
                    }

                    //delete removed folders (deepest first)
                    List<StandardsItem> tempFTPDataOrder = new List<StandardsItem>(Globals.MyOverallGlobals.colFTPChanges);
                    // Deepest folders come first, so children are deleted before their parents.
                    tempFTPDataOrder.Sort((a, b) => b.FullPath.Length.CompareTo(a.FullPath.Length));

                    for (int i = 0; i < tempFTPDataOrder.Count(); i++)
                    {
                        StandardsItem tempSI = tempFTPDataOrder[i];
                        if (tempSI.ChangeType == ChangeTypes.Removed)
                        {
                            if (tempSI.ItemType == ItemTypes.Folder) // folder, delete item
                            {
                                string tempFTPLocal = tempSI.FullPath.Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", tempLocalWorkdir + "Standards\\");
                                tempFTPLocal = tempFTPLocal.Replace("/", "\\");
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes " + progressCounter + " of " + Globals.MyOverallGlobals.colFTPChanges.Count() + " Removing Item(folder): " + tempFTPLocal));
                                // Same rules as for removed files: delete the folder if it is
                                // present, then drop its baseline entries.
                                if (Globals.MyOverallGlobals.curLocalData.Exists(z => z.FullPath == tempFTPLocal))
                                {
                                    bool tempdel = deleteLocalItem(tempFTPLocal, tempSI.ItemType); // delete folder
                                    if (tempdel)
                                    {
                                        Globals.MyOverallGlobals.logFile.Add("Item(folder) Removed from Local: " + tempFTPLocal);
                                        int tempindex = -1;
                                        tempindex = Globals.MyOverallGlobals.prevFTPData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                        if (tempindex > -1)
                                        {
                                            Globals.MyOverallGlobals.prevFTPData.RemoveAt(tempindex);
                                        }
                                        tempindex = -1;
                                        tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                        if (tempindex > -1)
                                        {
                                            Globals.MyOverallGlobals.prevLocalData.RemoveAt(tempindex);
                                        }
                                    }
                                    else
                                    {
                                        failedSomething = false;
                                        Globals.MyOverallGlobals.logFile.Add("Failed to delete Item(folder) from Local: " + tempFTPLocal);
                                    }
                                }
                                else
                                {
                                    int tempindex = -1;
                                    tempindex = Globals.MyOverallGlobals.prevFTPData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevFTPData.RemoveAt(tempindex);
                                    }

                                    tempindex = -1;
                                    tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevLocalData.RemoveAt(tempindex);
                                    }
                                    Globals.MyOverallGlobals.logFile.Add("Item(folder) already removed from Local: " + tempFTPLocal);
                                }
                            }
                        }
                    }

                    //update added folders
                    List<StandardsItem> tempFTPDataOrder2 = new List<StandardsItem>(Globals.MyOverallGlobals.colFTPChanges);
                    // Shallowest folders come first, so each folder's parent exists before
                    // createMissingPWFolder is called without parent creation.
                    tempFTPDataOrder2.Sort((a, b) => a.FullPath.Length.CompareTo(b.FullPath.Length));

                    for (int i = 0; i < tempFTPDataOrder2.Count(); i++)
                    {
                        StandardsItem tempSI = tempFTPDataOrder2[i];
                        if (tempSI.ChangeType == ChangeTypes.Added)
                        {
                            if (tempSI.ItemType == ItemTypes.Folder) // folder, add item
                            {
                                string tempFTPLocal = tempSI.FullPath.Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", tempLocalWorkdir + "Standards\\");
                                tempFTPLocal = tempFTPLocal.Replace("/", "\\");
                                int tempNewID = 0;
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes " + progressCounter + " of " + Globals.MyOverallGlobals.colFTPChanges.Count() + " Adding Item(folder): " + tempFTPLocal));

                                bool tempnewItem = false;
                                try
                                {
                                    // Only the last level is created; a missing parent makes this
                                    // fail, and the folder is logged as not added.
                                    tempNewID = createMissingPWFolder(tempFTPLocal, false);
                                    if (tempNewID > 0)
                                    {
                                        tempnewItem = true;
                                    }
                                    else { tempnewItem = false; }
                                }
                                catch
                                {
                                    tempnewItem = false;
                                }
                                if (tempnewItem)
                                {
                                    Globals.MyOverallGlobals.logFile.Add("Item(folder) Added to Local: " + tempFTPLocal);
                                    // The FTP change object itself moves into prevFTPData with its
                                    // Prev values copied from Cur, so the saved FTP baseline now
                                    // lists the folder.
                                    tempSI.PrevDate = tempSI.CurDate;
                                    tempSI.PrevVersion = tempSI.CurVersion;
                                    Globals.MyOverallGlobals.prevFTPData.Add(tempSI);
                                    BeltaNo.PWWrappers.aaApi_SelectProject(tempNewID);
                                    string tempModDate = BeltaNo.PWWrappers.aaApi_GetProjectStringProperty(BeltaNo.PWConstants.PROJ_PROP_UPDATE_TIME, 0);
                                    int tempindex = -1;
                                    // The local baseline entry is updated, or added, with PW's
                                    // update time and the server version.
                                    tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                    if (tempindex > -1)
                                    {
                                        Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempModDate);
                                        Globals.MyOverallGlobals.prevLocalData[tempindex].PrevVersion = tempSI.CurVersion;
                                    }
                                    else //add new local item
                                    {
                                        string tempreltofull = tempFTPLocal.Replace(tempLocalWorkdir, "");
                                        // A new local baseline entry gets the folder's PW update
                                        // time and the server version; its RelativePath drops the
                                        // workspace name path.
                                        StandardsItem tempnew = new StandardsItem { FullPath = tempFTPLocal, RelativePath = tempreltofull, ItemType = ItemTypes.Folder, PrevDate = Convert.ToDateTime(tempModDate), PrevSize = "", PrevVersion = tempSI.CurVersion };
                                        Globals.MyOverallGlobals.prevLocalData.Add(tempnew);
                                    }
                                }
                                else
                                {
                                    failedSomething = false;
                                    Globals.MyOverallGlobals.logFile.Add("Failed to add Item(folder) to Local: " + tempFTPLocal);
                                }
                            }
                        }
                    }

                    //update added files 
                    for (int i = 0; i < Globals.MyOverallGlobals.colFTPChanges.Count(); i++)
                    {
                        StandardsItem tempSI = Globals.MyOverallGlobals.colFTPChanges[i];
                        if (tempSI.ChangeType == ChangeTypes.Added)
                        {
                            if (tempSI.ItemType == ItemTypes.File)// file,  add item
                            {
                                string tempFTPLocal = tempSI.FullPath.Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", tempLocalWorkdir + "Standards\\");
                                tempFTPLocal = tempFTPLocal.Replace("/", "\\");
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes " + progressCounter + " of " + Globals.MyOverallGlobals.colFTPChanges.Count() + " Adding Item(file): " + tempFTPLocal));

                                // Version gate: if ORDVersion names a known version, files whose
                                // server VersionNum is above it are not downloaded. If ORDVersion
                                // is Most_Current or unknown, every file is downloaded.
                                // tempVerControl records whether ORDVersion was found, so that a
                                // warning can be logged. Example: with ORDVersion at 2.0, a file
                                // at 3.0 is held back and a file at 2.0 is fetched.
                                bool tempVerControl = false;
                                // The Most_Current entry is the default limit;
                                // getAvailableVersions appends it after a successful load.
                                Version tempselected = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion.ToUpper() == "MOST_CURRENT");
                                if (Globals.MyOverallGlobals.AvailableVersions.Exists(z => z.DisplayVersion == Globals.MyOverallGlobals.ORDVersion))
                                {
                                    tempselected = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == Globals.MyOverallGlobals.ORDVersion);
                                    tempVerControl = true;
                                }
                                bool fileververbool = false;
                                if (tempselected.DisplayVersion.ToUpper() == "MOST_CURRENT") { fileververbool = false; }
                                else
                                {
                                    if (tempSI.CurVersion == null)
                                    {
                                        fileververbool = false;
                                    }
                                    else
                                    {
                                        if (tempSI.CurVersion.VersionNum <= tempselected.VersionNum)
                                        {
                                            fileververbool = false;
                                        }
                                        else
                                        {
                                            fileververbool = true;
                                        }
                                    }
                                }
                                if (!fileververbool)
                                    {

                                        // Downloads to a temp file, replaces any document with the
                                        // same name, and imports the copy under the mapped name
                                        // path.
                                        bool tempnewItem = downloadFTPFile(tempSI.FullPath, tempFTPLocal);
                                        if (tempnewItem)
                                        {
                                            if (!tempVerControl) { Globals.MyOverallGlobals.logFile.Add("WARNING VERSION CONTROL NOT FOUND below File was not checked for version control!!"); }
                                            Globals.MyOverallGlobals.logFile.Add("Item(file) downloaded to Local: " + tempFTPLocal);
                                            tempSI.PrevDate = tempSI.CurDate;
                                            tempSI.PrevSize = tempSI.CurSize;
                                            tempSI.PrevVersion = tempSI.CurVersion;
                                            // Only a downloaded file enters prevFTPData. A file
                                            // held back by the gate stays out, and the next
                                            // preview reports it as Added again.
                                            Globals.MyOverallGlobals.prevFTPData.Add(tempSI);
                                            string tempfolderPW = System.IO.Path.GetDirectoryName(tempFTPLocal);
                                            string tempfileName = System.IO.Path.GetFileName(tempFTPLocal);
                                            // Reads the new document's update time and size from
                                            // PW into the local baseline, adding an entry when
                                            // none exists.
                                            int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempfolderPW);
                                            if (tempfolderIDPW > 0)
                                            {
                                                BeltaNo.PWWrappers.aaApi_SelectProject(tempfolderIDPW);
                                                bool futurefilefound = false;
                                                int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);
                                                if (tempfilesPW > 0)
                                                {
                                                    for (int y = 0; y <= tempfilesPW - 1; y++)
                                                    {
                                                        string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, y);
                                                        if (tempfileName.ToUpper() == tempfileholder.ToUpper())
                                                        {
                                                            futurefilefound = true;
                                                            string tempfileModDate = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, y);
                                                            int tempfileModSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, y);
                                                            int tempindex = -1;
                                                            tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                                            if (tempindex > -1)
                                                            {
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempfileModDate);
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevSize = tempfileModSize.ToString();
                                                                Globals.MyOverallGlobals.prevLocalData[tempindex].PrevVersion = tempSI.CurVersion;
                                                            }
                                                            else //add new local item
                                                            {
                                                                string tempreltofull = tempFTPLocal.Replace(tempLocalWorkdir, "");
                                                                StandardsItem tempnew = new StandardsItem { FullPath = tempFTPLocal, RelativePath = tempreltofull, ItemType = ItemTypes.File, PrevDate = Convert.ToDateTime(tempfileModDate), PrevSize = tempfileModSize.ToString(), PrevVersion = tempSI.CurVersion };
                                                                Globals.MyOverallGlobals.prevLocalData.Add(tempnew);
                                                            }
                                                            break;
                                                        }
                                                    }
                                                    if (!futurefilefound)
                                                    {
                                                        failedSomething = false;
                                                        Globals.MyOverallGlobals.logFile.Add("Failed to add Item(file) to Local: " + tempFTPLocal);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                failedSomething = false;
                                                Globals.MyOverallGlobals.logFile.Add("Failed to add Item(file) to Local: " + tempFTPLocal);
                                            }
                                        }
                                        else
                                        {
                                            failedSomething = false;
                                            Globals.MyOverallGlobals.logFile.Add("Failed to add Item(file) to Local: " + tempFTPLocal);
                                        }
                                    }
                                    else
                                    {
                                        // Only logged: a version hold-back leaves failedSomething
                                        // true.
                                        Globals.MyOverallGlobals.logFile.Add("Item(file) cant be added due to Version control: " + tempFTPLocal);
                                    }
                                
                            }
                        }
                    }

                    //update changed files 
                    for (int i = 0; i < Globals.MyOverallGlobals.colFTPChanges.Count(); i++)
                    {
                        StandardsItem tempSI = Globals.MyOverallGlobals.colFTPChanges[i];
                        // Changed files use the same version gate as added files, but the
                        // baselines are updated in place instead of being extended.
                        if (tempSI.ChangeType == ChangeTypes.Changed)
                        {
                            if (tempSI.ItemType == ItemTypes.File)// file,  update item
                            {
                                string tempFTPLocal = tempSI.FullPath.Replace(Globals.MyOverallGlobals.FTPWorkSpaceLoc + "Standards/", tempLocalWorkdir + "Standards\\");
                                tempFTPLocal = tempFTPLocal.Replace("/", "\\");
                                progressCounter = progressCounter + 1;
                                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes " + progressCounter + " of " + Globals.MyOverallGlobals.colFTPChanges.Count() + " Applying Update to Item(file): " + tempFTPLocal));
                                
                                bool tempVerControl = false;
                                Version tempselected = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion.ToUpper() == "MOST_CURRENT");
                                if (Globals.MyOverallGlobals.AvailableVersions.Exists(z => z.DisplayVersion == Globals.MyOverallGlobals.ORDVersion))
                                {
                                    tempselected = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion == Globals.MyOverallGlobals.ORDVersion);
                                    tempVerControl = true;
                                }
                                bool fileververbool = false;
                                if (tempselected.DisplayVersion.ToUpper() == "MOST_CURRENT") { fileververbool = false; }
                                else
                                {
                                    if (tempSI.CurVersion == null)
                                    {
                                        fileververbool = false;
                                    }
                                    else
                                    {
                                        if (tempSI.CurVersion.VersionNum <= tempselected.VersionNum)
                                        {
                                            fileververbool = false;
                                        }
                                        else
                                        {
                                            fileververbool = true;
                                        }
                                    }
                                }
                                if (!fileververbool)
                                {

                                    bool tempnewItem = downloadFTPFile(tempSI.FullPath, tempFTPLocal);
                                    if (tempnewItem)
                                    {
                                        // The warning is written just before the download entry it
                                        // applies to.
                                        if (!tempVerControl) { Globals.MyOverallGlobals.logFile.Add("WARNING VERSION CONTROL NOT FOUND below File was not checked for version control!!"); }
                                        Globals.MyOverallGlobals.logFile.Add("Changed Item(file) downloaded to Local: " + tempFTPLocal);
                                        int tempindex = -1;
                                        // For a Changed item, the instance in colFTPChanges came
                                        // from prevFTPData (see getFTPChanges), so this copies its
                                        // own Cur values into its Prev fields.
                                        tempindex = Globals.MyOverallGlobals.prevFTPData.FindIndex(z => z.FullPath == tempSI.FullPath);
                                        if (tempindex > -1)
                                        {
                                            Globals.MyOverallGlobals.prevFTPData[tempindex].PrevDate = tempSI.CurDate;
                                            Globals.MyOverallGlobals.prevFTPData[tempindex].PrevSize = tempSI.CurSize;
                                            Globals.MyOverallGlobals.prevFTPData[tempindex].PrevVersion = tempSI.CurVersion;
                                        }
                                        string tempfolderPW = System.IO.Path.GetDirectoryName(tempFTPLocal);
                                        string tempfileName = System.IO.Path.GetFileName(tempFTPLocal);
                                        int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempfolderPW);

                                        if (tempfolderIDPW > 0)
                                        {
                                            BeltaNo.PWWrappers.aaApi_SelectProject(tempfolderIDPW);
                                            bool futurefilefound = false;
                                            int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);
                                            if (tempfilesPW > 0)
                                            {
                                                for (int y = 0; y <= tempfilesPW - 1; y++)
                                                {
                                                    string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, y);
                                                    if (tempfileName.ToUpper() == tempfileholder.ToUpper())
                                                    {
                                                        futurefilefound = true;
                                                        string tempfileModDate = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_FILE_UPDATE_TIME, y);
                                                        int tempfileModSize = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_SIZE, y);
                                                        tempindex = -1;
                                                        tempindex = Globals.MyOverallGlobals.prevLocalData.FindIndex(z => z.FullPath == tempFTPLocal);
                                                        if (tempindex > -1)
                                                        {
                                                            Globals.MyOverallGlobals.prevLocalData[tempindex].PrevDate = Convert.ToDateTime(tempfileModDate);
                                                            Globals.MyOverallGlobals.prevLocalData[tempindex].PrevSize = tempfileModSize.ToString();
                                                            Globals.MyOverallGlobals.prevLocalData[tempindex].PrevVersion = tempSI.CurVersion;
                                                        }
                                                        else
                                                        {
                                                            string tempreltofull = tempFTPLocal.Replace(tempLocalWorkdir, "");
                                                            StandardsItem tempnew = new StandardsItem { FullPath = tempFTPLocal, RelativePath = tempreltofull, ItemType = ItemTypes.File, PrevDate = Convert.ToDateTime(tempfileModDate), PrevSize = tempfileModSize.ToString(), PrevVersion = tempSI.CurVersion };
                                                            Globals.MyOverallGlobals.prevLocalData.Add(tempnew);
                                                        }
                                                        break;
                                                    }
                                                }
                                                if (!futurefilefound)
                                                {
                                                    failedSomething = false;
                                                    Globals.MyOverallGlobals.logFile.Add("Failed to upload changed Item(file) to FTP: " + tempFTPLocal);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            failedSomething = false;
                                            Globals.MyOverallGlobals.logFile.Add("Failed to upload changed Item(file) to FTP: " + tempFTPLocal);
                                        }
                                    }
                                    else
                                    {
                                        failedSomething = false;
                                        Globals.MyOverallGlobals.logFile.Add("Failed to upload changed Item(file) to FTP: " + tempFTPLocal);
                                    }
                                }
                                else
                                {
                                    // A held-back change keeps its old Prev values in the
                                    // baseline, so the next preview reports it again.
                                    Globals.MyOverallGlobals.logFile.Add("Item(file) cant be updated due to Version control: " + tempFTPLocal);
                                }
                            }
                        }
                    }

                    progressCounter = progressCounter + 1;
                    if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Process 3 of 3, Applying FTP changes to WorkSet Templates"));
                    // refresh work templates----------------
                    Globals.MyOverallGlobals.logFile.Add("Applying FTP changes to WorkSet Templates -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    // Templates are refreshed after all file changes so they copy the updated
                    // Standards content; a failure here marks the run as partly failed.
                    bool tempStep = setupTemplateWorkSet();
                    if (tempStep == false)
                    {
                        Globals.MyOverallGlobals.workerResult = "Failed to sync WorkSet Template";
                        Globals.MyOverallGlobals.logFile.Add("Failed to apply some or all FTP changes to WorkSetTemplates -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                        failedSomething = false;
                    }
                    else
                    {
                        Globals.MyOverallGlobals.logFile.Add("Finished Applying FTP changes to WorkSet Templates -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    }
                    Globals.MyOverallGlobals.logFile.Add("*Finished applying FTP changes -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                }
                catch
                {
                    // An exception skips the rest of Process 3. The metadata files below are still
                    // written from the baselines as updated so far.
                    Globals.MyOverallGlobals.logFile.Add("*Failed to apply some or all FTP changes to Local -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                    failedSomething = false;
                }

                //save metadata
                progressCounter = progressCounter + 1;
                if (worker != null) worker.ReportProgress(progressCounter, string.Format("Synchronizing Standards: Finishing up..."));
                try
                {
                    //save new FTP Metadata to file
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "FTPSyncMetaData.txt"))
                    {
                        // The in-memory baselines, updated item by item above, become the saved
                        // state, in the five-field layout that GetLastFTPData reads.
                        foreach (StandardsItem Foundit in Globals.MyOverallGlobals.prevFTPData)
                        {
                            tw.WriteLine(Foundit.FullPath + "~" + Foundit.PrevDate + "~" + Foundit.ItemType + "~" + Foundit.PrevSize + "~" + Foundit.PrevVersion.DisplayVersion);
                        }
                        Globals.MyOverallGlobals.logFile.Add("Saved FTPSyncMetaData.txt to sync folder");
                    }
                }
                catch
                {
                    Globals.MyOverallGlobals.logFile.Add("Failed to save FTPSyncMetaData.txt to sync folder");
                    failedSomething = false;
                }
                try
                {
                    //save new local metadata to file
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "FileSyncMetaData.txt"))
                    {
                        // The local baseline uses the same layout and is read back by
                        // GetLastLocalData.
                        foreach (StandardsItem Foundit in Globals.MyOverallGlobals.prevLocalData)
                        {
                            tw.WriteLine(Foundit.FullPath + "~" + Foundit.PrevDate + "~" + Foundit.ItemType + "~" + Foundit.PrevSize + "~" + Foundit.PrevVersion.DisplayVersion);
                        }
                        Globals.MyOverallGlobals.logFile.Add("Saved FileSyncMetaData.txt to sync folder");
                    }
                }
                catch
                {
                    Globals.MyOverallGlobals.logFile.Add("Failed to save FileSyncMetaData.txt to sync folder");
                    failedSomething = false;
                }

                // The final log line reports whether any step failed; the details are in the
                // entries above it.
                if (failedSomething)
                {
                    Globals.MyOverallGlobals.logFile.Add("***Successfully Synchronized Standards -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                }
                else
                {
                    Globals.MyOverallGlobals.logFile.Add("***Finished Synchronized Standards but some things failed-- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                }

                //save action log files
                try
                {
                    // The log is saved whether or not anything failed.
                    using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                        foreach (String s in Globals.MyOverallGlobals.logFile) tw.WriteLine(s);
                }
                catch { }

                //reset selectable Versions for user
                if (worker != null)
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        Globals.MyOverallGlobals.SelectableVersions = new ObservableCollection<Version>(Globals.MyOverallGlobals.AvailableVersions);
                    }));
                    // Same trimming of selectable versions as after the initial download.
                    for (int i = 0; i < Globals.MyOverallGlobals.SelectableVersions.Count; i++)
                    {
                        if (Globals.MyOverallGlobals.SelectableVersions[i].VersionNum == 0.00) { continue; }
                        Version selVersion = Globals.MyOverallGlobals.AvailableVersions.Find(z => z.DisplayVersion.ToUpper() == Globals.MyOverallGlobals.ORDVersion.ToUpper());
                        if (selVersion.VersionNum == 0.00)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Globals.MyOverallGlobals.SelectableVersions.RemoveAt(i);
                            }));
                            i = i - 1;
                        }
                        else if (Globals.MyOverallGlobals.SelectableVersions[i].VersionNum < selVersion.VersionNum)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Globals.MyOverallGlobals.SelectableVersions.RemoveAt(i);
                            }));
                            i = i - 1;
                        }
                    }
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        MainWindow.mw.cboxVersions.ItemsSource = Globals.MyOverallGlobals.SelectableVersions;
                    }));
                }

                //save local data last (becasue nothing bad happens if not found)
                string[] linesnew = new string[4];
                // SetUpInfo.txt is rewritten so the next start loads the settings used for this
                // sync.
                linesnew[0] = "WorkSpaceDir=" + Globals.MyOverallGlobals.WorkSpaceDir;
                linesnew[1] = "WorkSetTemplateDir=" + Globals.MyOverallGlobals.WorkSetDir;
                linesnew[2] = "ORDVersion=" + Globals.MyOverallGlobals.ORDVersion;
                linesnew[3] = "PWDSName=" + Globals.MyOverallGlobals.PWDSName;
                try
                {
                    System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt");
                }
                catch (Exception) { }
                try
                {
                    System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + @"SetUpInfo.txt", linesnew, Encoding.UTF8);
                    Globals.MyOverallGlobals.savedORDVersion = Globals.MyOverallGlobals.ORDVersion;
                }
                catch (Exception) { }

                string[] linesnew2 = new string[1];
                // Stores the server's current update marker. getLastUpdateID returns an empty
                // string when the marker cannot be read, and that empty value is written.
                linesnew2[0] = getLastUpdateID();
                try
                {
                    System.IO.File.Delete(Globals.MyOverallGlobals.defaultSyncDir + @"lastUpdate.txt");
                }
                catch (Exception) { }
                try
                {
                    System.IO.File.WriteAllLines(Globals.MyOverallGlobals.defaultSyncDir + @"lastUpdate.txt", linesnew2, Encoding.UTF8);
                }
                catch (Exception) { }

                if (failedSomething)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes the workspace Standards folder in PW and empties the FTP metadata, local
        /// metadata and lastUpdate files, logging each step and returning a message for the user. A
        /// failed or refused folder delete does not stop the metadata reset; the message then asks
        /// the user to delete the folder by hand. The prefix and login checks run first and return
        /// an abort message.
        /// </summary>
        public static string resetstandards(System.ComponentModel.BackgroundWorker worker = null)
        {
            string returntxt;
            bool somethingFailed = false;
            GetLog();
            Globals.MyOverallGlobals.logFile.Add("***Resetting Standards...");

            //remove stadnards folder in pw
            bool deletedStandardsFolder = false;
            string tempWorkDir = @"pw:\\" + Globals.MyOverallGlobals.PWDSName + @"\Documents\";
            // The prefix check runs before the login check, so an invalid workspace aborts without
            // contacting PW.
            if (Globals.MyOverallGlobals.WorkSpaceDir.ToUpper().Contains(tempWorkDir.ToUpper()))
            {
                Globals.MyOverallGlobals.WorkSpaceDir = tempWorkDir + Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length);
            }
            else
            {
                Globals.MyOverallGlobals.logFile.Add("***Failed to reset standards, WorkSpace location invalid, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                returntxt = "Failed to reset standards, WorkSpace location invalid, Process aborted";
                return returntxt;
            }
            string tempLocalWorkdir = (Globals.MyOverallGlobals.WorkSpaceDir.Substring(tempWorkDir.Length));

            // getPWLogin may show the login dialog here.
            if (Methods.getPWLogin()) 
            { }
            else
            {
                Globals.MyOverallGlobals.logFile.Add("***Failed to reset standards, not logged into PW, Process aborted -- " + DateTime.Now.ToString("MM\\/dd\\/yyyy h\\:mm tt"));
                returntxt = "Failed to reset standards, not logged into PW, Process aborted";
                return returntxt;
            }
            try
            {
                int deletedCount = 0;
                IntPtr temp;
                temp = new IntPtr();
                // The Standards folder is looked up by name path and deleted by id.
                int temproot = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(tempLocalWorkdir + @"Standards");
                if (temproot > 0)
                {
                    // deletedStandardsFolder stays false when the folder is missing or the lookup
                    // throws, so those cases are also reported as not fully deleted.
                    deletedStandardsFolder = BeltaNo.PWWrappers.aaApi_DeleteProject(temproot, 0, temp, temp, ref deletedCount);
                }
            }
            catch (Exception) { }
            if (!deletedStandardsFolder)
            {
                Globals.MyOverallGlobals.logFile.Add("Some folders/files are in use and could not be deleted from the standards folder");
                somethingFailed = true;
            }
            else
            {
                Globals.MyOverallGlobals.logFile.Add("Deleted standards folder");
                somethingFailed = false;
            }

            //remove all metatdata files
            System.IO.File.WriteAllText(Globals.MyOverallGlobals.defaultSyncDir + @"FTPSyncMetaData.txt", string.Empty);
            // The metadata files are emptied, not deleted, and their zero length makes
            // checkforInitialDownload return false. These writes are outside any try, so an I/O
            // error reaches the caller.
            Globals.MyOverallGlobals.logFile.Add("Cleared FTP MetaData");
            System.IO.File.WriteAllText(Globals.MyOverallGlobals.defaultSyncDir + @"FileSyncMetaData.txt", string.Empty);
            Globals.MyOverallGlobals.logFile.Add("Cleared Local MetaData");
            System.IO.File.WriteAllText(Globals.MyOverallGlobals.defaultSyncDir + @"lastUpdate.txt", string.Empty);
            Globals.MyOverallGlobals.logFile.Add("Cleared lastUpdate");

            //finishing up
            if (somethingFailed)
            {
                // The user message includes the full workspace path of the Standards folder so it
                // can be removed by hand.
                Globals.MyOverallGlobals.logFile.Add("***Successfully Reset Standards, but failed to delete all of standards folder, please manually delete folder," + Globals.MyOverallGlobals.WorkSpaceDir + @"Standards");
                returntxt = "Successfully Reset Standards, but failed to delete all of standards folder, please manually delete folder," + Globals.MyOverallGlobals.WorkSpaceDir + @"Standards";
            }
            else
            {
                returntxt = "Successfully Reset Standards";
                Globals.MyOverallGlobals.logFile.Add("***Successfully Reset Standards");
            }
            try
            {
                using (System.IO.TextWriter tw = new System.IO.StreamWriter(Globals.MyOverallGlobals.defaultSyncDir + "SyncLog.txt"))
                    foreach (String s in Globals.MyOverallGlobals.logFile) tw.WriteLine(s);
            }
            catch { }
            return returntxt;
        }

        /// <summary>
        /// Reads an update marker file from a fixed FTP address, not from FTPDomain. Returns the
        /// first field of the first line that contains a tilde, or an empty string when there is no
        /// such line or the download fails.
        /// </summary>
        public static string getLastUpdateID()
        {
            try
            {
                System.Net.WebClient wc = new System.Net.WebClient();
                string webData = wc.DownloadString("ftp://ftp.caddsync.example/pub/CADD/CADDSync/Sync/LastUpdate.txt");
                wc.Dispose();

                string[] rowandcol = webData.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);
                foreach (string foundrow in rowandcol)
                {
                    // Only the first line with a tilde counts; the text before its first tilde is
                    // returned.
                    if (foundrow.Contains('~'))
                    {
                        string[] tempsplit = foundrow.Split('~');
                        return tempsplit[0];
                    }
                }
            }
            catch { return ""; }
            return "";
        }

        /// <summary>
        /// Deletes a PW document or folder given its name path. For a file, the parent folder is
        /// found from the directory part and the first document whose name matches, ignoring case,
        /// is deleted. For a folder, the folder itself is deleted by id. Returns true only when a
        /// delete call reports success, and false on login failure, no match, a missing folder or
        /// an exception.
        /// </summary>
        public static bool deleteLocalItem(string FullPath, ItemTypes itemType)
        {
            if (getPWLogin())
            {
                if (itemType == ItemTypes.File) //item is file
                {
                    bool temppwdelresult = false;
                    try
                    {
                        //get pw stuff
                        int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(System.IO.Path.GetDirectoryName(FullPath));
                        string tempfileName = System.IO.Path.GetFileName(FullPath);
                        // The parent folder's documents are scanned by index for the first name
                        // match, ignoring case; no match leaves the result false.
                        int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);

                        if (tempfilesPW > 0)
                        {
                            for (int i = 0; i <= tempfilesPW - 1; i++)
                            {
                                string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, i);
                                if (tempfileholder.ToUpper() == tempfileName.ToUpper())
                                {
                                    int documentId = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, i);
                                    // Only the first matching document is deleted, then the scan
                                    // stops.
                                    temppwdelresult = BeltaNo.PWWrappers.aaApi_DeleteDocument(0, tempfolderIDPW, documentId);
                                    break;
                                }
                            }
                        }

                        if (temppwdelresult)
                        { return true; }
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
                else //item is folder
                {
                    bool temppwdelresult = false;
                    try
                    {
                        // The folder is resolved by its own name path and deleted by id; a missing
                        // folder returns false.
                        int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(FullPath);

                        if (tempfolderIDPW > 0)
                        {
                            temppwdelresult = BeltaNo.PWWrappers.aaApi_DeleteProjectById(tempfolderIDPW);
                        }

                        if (temppwdelresult)
                        { return true; }
                        return false;
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces a PW document with a fresh copy from FTP. The file is fetched in binary mode to
        /// defaultSyncDir + 'temp' + file name. Any document with the same name in the target
        /// folder is deleted, then the temp file is imported with importdoctoPW under LocalFilePath
        /// and removed. Returns true only when the import succeeds; a missing target folder gives
        /// false.
        /// </summary>
        public static bool downloadFTPFile(string FTPFilePath, string LocalFilePath)
        {
            if (getPWLogin())
            {
                string tempFileName = System.IO.Path.GetFileName(LocalFilePath);
                // Example: LocalFilePath 'Proj\Standards\a.txt' and defaultSyncDir 'C:\Sync\' give
                // the temp file 'C:\Sync\tempa.txt', so defaultSyncDir must end with a separator.
                string FTPTempLoc = Globals.MyOverallGlobals.defaultSyncDir + "temp" + tempFileName;
                try
                {
                    //download to temp folder
                    WinSCP.SessionOptions sessionOptions = new WinSCP.SessionOptions
                    {
                        Protocol = WinSCP.Protocol.Ftp,
                        HostName = Globals.MyOverallGlobals.FTPDomain,
                        UserName = "anonymous"
                    };
                    using (WinSCP.Session session = new WinSCP.Session())
                    {
                        // set up session
                        session.Open(sessionOptions);
                        
                        //use binary mode
                        WinSCP.TransferOptions tempOptions = new WinSCP.TransferOptions();
                        tempOptions.TransferMode = WinSCP.TransferMode.Binary;
                        // Binary transfer to the temp path. Check throws on a failed transfer, and
                        // the outer catch then deletes the temp file and returns false.
                        WinSCP.TransferOperationResult transferResult = session.GetFiles(FTPFilePath, FTPTempLoc, false, tempOptions);
                        transferResult.Check();
                    }

                    // move to local workdir  
                    //get pw stuff
                    bool temppwresult = false;
                    // The target folder must already exist; this method does not create it.
                    int tempfolderIDPW = BeltaNo.PWWrappers.aaApi_GetProjectIdByNamePath(System.IO.Path.GetDirectoryName(LocalFilePath));
                    if(tempfolderIDPW > 0)
                    {
                        int tempfilesPW = BeltaNo.PWWrappers.aaApi_SelectDocumentsByProjectId(tempfolderIDPW);

                        if (tempfilesPW > 0)
                        {
                            for (int i = 0; i <= tempfilesPW - 1; i++)
                            {
                                string tempfileholder = BeltaNo.PWWrappers.aaApi_GetDocumentStringProperty(BeltaNo.PWConstants.DOC_PROP_NAME, i);
                                if (tempfileholder.ToUpper() == tempFileName.ToUpper())
                                {
                                    int documentId = BeltaNo.PWWrappers.aaApi_GetDocumentNumericProperty(BeltaNo.PWConstants.DOC_PROP_ID, i);
                                    // The delete result does not decide the outcome; the import
                                    // below does.
                                    temppwresult = BeltaNo.PWWrappers.aaApi_DeleteDocument(0, tempfolderIDPW, documentId);
                                    break;
                                }
                            }
                        }

                        // importdoctoPW takes the PW name path first and the local file second, so
                        // the document lands under LocalFilePath's name even though the file on
                        // disk is the temp copy.
                        bool temppwimportresult = importdoctoPW(LocalFilePath, FTPTempLoc);
                        try
                        {
                            // The temp file is removed whatever the import returned; a delete
                            // error is ignored.
                            System.IO.File.Delete(FTPTempLoc);
                        }
                        catch { }
                        if (temppwimportresult) { return true; }                        
                        return false;                        
                    }
                    // Reached when the target folder is not found: the download is discarded and
                    // false is returned.
                    try
                    {
                        System.IO.File.Delete(FTPTempLoc);
                    }
                    catch { }
                    return false;
                }
                catch (Exception)
                {
                    try
                    {
                        System.IO.File.Delete(FTPTempLoc);
                    }
                    catch { }
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
}
