/*
 * Holds process-wide mutable state as public static fields, so App startup, the directory-update
 * window and other code read and write the same values without passing them around. App.OnStartup
 * fills the sync-directory fields and flags before any window opens. Nothing here synchronizes
 * access, and every field keeps its value for the life of the process.
 */
namespace DorveVia
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Net.Http;

    public class Globals
    {
        /// <summary>
        /// Static, so each field is reached as Globals.MyOverallGlobals.X and shared by all
        /// callers; the outer class only groups it.
        /// </summary>
        public static class MyOverallGlobals
        {

            public static bool showSetup = false;
            public static bool isSilent;
            /// <summary>
            /// Startup resolves the sync directory in this order: passedSyncDir (from
            /// /SYNCFILESDIR=, given a trailing backslash) wins, else regSyncDir read from the
            /// registry, else showSetup is set and defaultSyncDir stays empty. An empty string
            /// means unset.
            /// </summary>
            public static string regSyncDir = "";
            public static string passedSyncDir = "";
            public static string defaultSyncDir = "";
            public static string savedORDVersion = "";
            public static string ORDVersion = "";
            public static string WorkSpaceDir = "";
            public static string WorkSetDir = "";
            public static string workerResult;
            public static string FTPDomain = "ftp.standards.example";
            public static string FTPWorkSpaceLoc = @"/pub/CADD/CADDSync/SOLRIMEX/";
            public static string PWDSName = "";

            //these are really used for just the XAML interface to keep it simple for the cminds.  
            public static List<StandardsItem> prevFTPData = new List<StandardsItem>();
            public static List<StandardsItem> curFTPData = new List<StandardsItem>();
            public static List<StandardsItem> prevLocalData = new List<StandardsItem>();
            public static List<StandardsItem> curLocalData = new List<StandardsItem>();
            /// <summary>
            /// Lines are appended during an operation and the whole list is then written to
            /// SyncLog.txt under defaultSyncDir, replacing that file's contents each time.
            /// </summary>
            public static List<string> logFile = new List<string>();
            public static ObservableCollection<StandardsItem> colLocalChanges = new ObservableCollection<StandardsItem>();
            public static ObservableCollection<StandardsItem> colFTPChanges = new ObservableCollection<StandardsItem>();

            /// <summary>
            /// Startup adds a single Most_Current entry with VersionNum 0.0 when the
            /// AvailableVersions.txt download reports failure.
            /// </summary>
            public static List<Version> AvailableVersions = new List<Version>();
            public static ObservableCollection<Version> SelectableVersions = new ObservableCollection<Version>();
            public static bool isPWInitialized;
            public static bool isPWLogedIn;
            public static BackgroundWorker nullworker = new BackgroundWorker();
            public static uint PWSession = 0;

            /// <summary>
            /// Filled from the /PWUSERNAME= and /PWUSERPASSWORD= arguments; they stay empty when
            /// those arguments are absent or have nothing after the '='.
            /// </summary>
            public static string passedpwUserName = "";
            public static string passedpwUserPassword = "";

            //google analytics 
            public static readonly HttpClient client = new HttpClient();
            /// <summary>
            /// These values are passed, with a screen name, to build the analytics body that is
            /// posted through the shared client above.
            /// </summary>
            public static string googleVersion = "1";
            public static string googleTrackingID = "UA-000000000-0";
            public static string googleAppStandard = "OhioConnect";
            public static string AppName = "StandardsSync_PW";
            public static string googleT = "screenview";
            public static string AppVersion = "";
        }
    }
}
