/*
 * Holds the installer's state as static fields shared by the wizard pages, MainWindow and the
 * install, update and uninstall jobs. The wizard copies page choices into the default* fields, and
 * the jobs read them and report back through strResults. Tests set the fields a job needs before
 * calling it. The enums give the run mode and the outcome of comparing two versions, and Version
 * is one entry of the available-versions list.
 */
using System.Collections.Generic;

namespace CONNECT_Installer_PW
{
    /// <summary>
    /// The installer's settings: command-line values (passed*), values found on this machine (reg*, found*),
    /// the values the install uses (default*) and what an install made (created*).
    /// </summary>
    public static class MyOverallGlobals
    {
        public static string MSCinstalledVersion = "";
        public static string MSCinstalledconfigloc = "";
        public static string ORDinstalledVersion = "";
        public static string ORDinstalledconfigloc = "";
        public static string ProgramGuid = "6F1C2A53-7B0E-4B8A-9D3E-2C5A4E8B7D10";
        /// <summary>
        /// Filled by getAvailableVersions with one entry per non-empty line of the list, in file
        /// order, then a Most_Current entry; for example, 2023.1~1.0 and 2024.1~2.5 give 2023.1,
        /// 2024.1, Most_Current.
        /// </summary>
        public static List<Version> VersionList = new List<Version>();
        public static bool alreadyInstalled;
        public static bool boolpassedAdditionalInstall;
        public static bool boolpassedAgreement;
        public static bool boolpassedCADDDir;
        public static bool boolpassedCustomDir;
        public static bool boolpassedDefineCustom;
        public static bool boolpassedDefineOrg;
        public static bool boolpassedGAOptIn;
        public static bool boolpassedInstallDir;
        public static bool boolpassedORDVersion;
        public static bool boolpassedOrgDir;
        public static bool boolpassedSetWorkSetTemplatesDir;
        public static bool boolpassedSyncDir;
        public static bool boolpassedWorkSetDir;
        public static bool boolpassedWorkSetTemplatesDir;
        public static bool boolpassedWorkSpaceDir;
        public static bool boolpassedpwDSName;
        public static bool boolpassedpwUserName;
        public static bool boolpassedpwUserPassword;
        public static bool createdFTP;
        public static bool createdLocal;
        public static bool createdMetaData;
        public static bool createdSetup;
        public static string curInstalledVersion = "";
        public static bool defaultAdditionalInstall;
        public static bool defaultAgreement;
        /// <summary>
        /// Must lie under the datasource's Documents address; install() cancels with an
        /// invalid-path message for a local path such as C:\Standards\CADD\.
        /// </summary>
        public static string defaultCADDDir = "";
        public static string defaultCustomDir = "";
        public static bool defaultDefineCustom;
        public static bool defaultDefineOrg;
        public static bool defaultGAOptIn;
        public static string defaultInstallDir = "";
        public static string defaultORDVersion = "";
        public static string defaultOrgDir = "";
        /// <summary>
        /// When true, uninstall() also deletes the sync folder; when false, the sync folder is left
        /// in place.
        /// </summary>
        public static bool defaultPurgeSync;
        public static bool defaultRemovecfg;
        public static bool defaultSetWorkSetTemplatesDir;
        public static string defaultSyncDir = "";
        public static string defaultWorkSetDir = "";
        public static string defaultWorkSetTemplatesDir = "";
        public static string defaultWorkSpaceDir = "";
        public static string defaultWorkSpaceName = "";
        public static string defaultpwDSName = "";
        public static string defaultpwUserName = "";
        public static string defaultpwUserPassword = "";
        /// <summary>
        /// True sets up a new managed workspace; false adds the WorkSpace to an existing
        /// configuration, under the root that the existing WorkSpaceSetup.cfg names.
        /// </summary>
        public static bool defaultsnewMW;
        public static bool foundregInstallDir;
        public static bool foundregSyncMetaDataDir;
        public static bool foundregWorkSetTemplatesDir;
        public static bool isAdmin;
        public static bool isMSCinstalled;
        public static bool isORDinstalled;
        public static bool isPWInitialized;
        public static bool isPWLogedIn;
        public static bool isSilent;
        public static string newestVersion = "";
        public static bool passedAdditionalInstall;
        public static bool passedAgreement;
        public static string passedCADDDir = "";
        public static string passedCustomDir = "";
        public static bool passedDefineCustom;
        public static bool passedDefineOrg;
        public static bool passedGAOptIn;
        public static string passedInstallDir = "";
        public static string passedORDVersion = "";
        public static string passedOrgDir = "";
        public static bool passedPurgeSync;
        public static bool passedRemovecfg;
        public static bool passedSetWorkSetTemplatesDir;
        public static string passedSyncDir = "";
        public static string passedWorkSetDir = "";
        public static string passedWorkSetTemplatesDir = "";
        public static string passedWorkSpaceDir = "";
        public static bool passednewMW;
        public static string passedpwDSName = "";
        public static string passedpwUserName = "";
        public static string passedpwUserPassword = "";
        public static string regInstallDir = "";
        public static string regSyncMetaDataDir = "";
        public static string regWorkSetTemplatesDir = "";
        /// <summary>
        /// Chooses the wizard's path in MainWindow.Window_Loaded: Install, Update, or anything else
        /// for Uninstall.
        /// </summary>
        public static runasTypes runas;
        /// <summary>
        /// Results text the jobs leave for the Final page; a failed update ends with Failed to
        /// update!.
        /// </summary>
        public static string strResults = "";
        public static updateStatusTypes updateStatus;
    }

    public enum runasTypes { Install, Update, Uninstall }

    public enum updateStatusTypes { Same, Newer, Older }

    /// <summary>
    /// One entry of VersionList, read from a line of the form DisplayVersion~VersionNum; 2024.1~2.5
    /// gives DisplayVersion 2024.1 and VersionNum 2.5.
    /// </summary>
    public class Version
    {
        public string DisplayVersion { get; set; }
        public double VersionNum { get; set; }
    }
}
