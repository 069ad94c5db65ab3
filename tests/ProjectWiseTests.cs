/*
 * Tests install and the sync tool against a datasource, reading back folders, documents,
 * configuration blocks and settings through the PWWrappers calls. FolderId and BlockId look up
 * what a job made. NewManagedWorkspace fills the installer settings for a new managed workspace
 * under a chosen top folder, logging in first. The installing tests make the CADD top folder
 * beforehand, and the one that expects a cancel does not. The sync tool tests set its own globals,
 * S, directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using BeltaNo;
using Microsoft.Win32;
using Xunit;
using G = CONNECT_Installer_PW.MyOverallGlobals;
using Installer = CONNECT_Installer_PW.Methods;
using S = DorveVia.Globals.MyOverallGlobals;

namespace NorleLor.Tests
{
    /// <summary>Jobs that run through ProjectWise, on its stand-in. Its state lasts for the test run, so each test uses folders of its own.</summary>
    public class ProjectWiseTests : Sandbox
    {
        /// <summary>
        /// Folder id for a backslash path under the datasource root; the tests read -1 as no such
        /// folder.
        /// </summary>
        private static int FolderId(string path)
        {
            return PWWrappers.aaApi_GetProjectIdByNamePath(path);
        }

        /// <summary>
        /// Scans the configuration blocks at one level for the given name and returns that block's
        /// id, or 0 when no block has the name.
        /// </summary>
        private static int BlockId(PWConstants.eWorkspaceLevelType_t level, string name)
        {
            IntPtr blocks = PWWrappers.workspace_selectConfBlocksByLevel(level);
            for (int i = 0; i < PWWrappers.workspace_getItemCountInDataBuffer(blocks); i++)
            {
                if (PWWrappers.workspace_getDataBufferStringProperty(blocks, PWConstants.WPCONFBLOCKPROP_NAME, i) == name)
                    return PWWrappers.workspace_getDataBufferNumericProperty(blocks, PWConstants.WPCONFBLOCKPROP_ID, i);
            }
            return 0;
        }

        /// <summary>The values the wizard hands install() for a new managed workspace under the folder root.</summary>
        private void NewManagedWorkspace(string root)
        {
            // Makes sure the uninstall and Run keys exist, since install writes its entries under
            // them; the first install test reads the Run value back.
            EnsureKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall");
            EnsureKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run");
            G.defaultpwDSName = DataSource;
            // The silent login uses defaultpwDSName, so that value is set just above.
            Assert.True(Installer.logintoPWSilent());
            G.newestVersion = "1.0.0.0";
            G.defaultInstallDir = @"Install\";
            G.defaultSyncDir = @"Sync\";
            G.defaultORDVersion = "Most_Current";
            G.defaultGAOptIn = true;
            G.defaultsnewMW = true;
            // The CADD folder is only named here, not created: each caller decides whether it
            // exists, which is what separates a good install from the cancelling one.
            G.defaultCADDDir = Documents + root + @"\";
            G.defaultDefineCustom = true;
            G.defaultCustomDir = Documents + root + @"\CONNECT_Config\";
            G.defaultOrgDir = Documents + root + @"\CONNECT_Config\Organization\";
            G.defaultWorkSpaceDir = Documents + root + @"\CONNECT_Config\WorkSpaces\SOLRIMEX\";
            G.defaultWorkSetDir = Documents + @"Projects\";
            G.defaultSetWorkSetTemplatesDir = true;
            // The templates folder sits beside the CADD folder, not under CONNECT_Config; for root
            // CADDNew it is CADDNewTemplates.
            G.defaultWorkSetTemplatesDir = Documents + root + @"Templates\";
        }

        [Fact]
        public void Install_sets_up_a_new_managed_workspace()
        {
            int caddId = 0;
            // Creates the top-level CADD folder that install() expects to find.
            Assert.True(PWWrappers.aaApi_CreateProject(ref caddId, 0, 1, 1, 0, 0, 0, 0, "CADDNew", ""));
            NewManagedWorkspace("CADDNew");

            string results = Installer.install();

            Assert.EndsWith("Program Successfully Installed!", results);
            Assert.DoesNotContain("canceled", results.ToLowerInvariant());
            Assert.True(File.Exists(G.defaultInstallDir + "DorveVia.exe"));
            Assert.True(File.Exists(G.defaultInstallDir + "INSTALLER.EXE"));
            // SetUpInfo.txt holds four key=value lines in this order, with the datasource name
            // taken from the settings.
            Assert.Equal(new[] { "WorkSpaceDir=" + G.defaultWorkSpaceDir, "WorkSetTemplateDir=" + G.defaultWorkSetTemplatesDir, "ORDVersion=Most_Current", "PWDSName=" + DataSource },
                File.ReadAllLines(G.defaultSyncDir + "SetUpInfo.txt"));
            using (RegistryKey product = LocalMachine32().OpenSubKey(ProductKey))
            {
                Assert.Equal(G.defaultSyncDir, product.GetValue("SyncFilesDir"));
            }
            using (RegistryKey run = LocalMachine32().OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run"))
            {
                // The Run entry must point into the notifications folder the install sets up.
                Assert.Contains(@"\OhioDOT\IxletecDOTCADDNotifications\", (string)run.GetValue("NorleLorNotifications"));
            }

            int workspaceBlock = BlockId(PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_WORKSPACE, "NorleLorCEv1.0");
            IntPtr vars = PWWrappers.workspace_selectConfBlockVars(workspaceBlock);
            // The workspace-level block holds just one variable, the WorkSpace name that install()
            // left in defaultWorkSpaceName.
            Assert.Equal(1, PWWrappers.workspace_getItemCountInDataBuffer(vars));
            Assert.Equal("_USTN_WORKSPACENAME", PWWrappers.workspace_getDataBufferStringProperty(vars, PWConstants.WPCBSETTINGPROP_NAME, 0));
            Assert.Equal(G.defaultWorkSpaceName, PWWrappers.workspace_getDataBufferStringProperty(vars, PWConstants.WPCBSETTINGPROP_VALUES, 0));

            int versionsBlock = BlockId(PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_PREDEFINED, "MicroStation_Configuration");
            IntPtr rootVar = PWWrappers.workspace_selectConfBlockVars(versionsBlock);
            Assert.Equal("_CONFIGURATION_ROOT", PWWrappers.workspace_getDataBufferStringProperty(rootVar, PWConstants.WPCBSETTINGPROP_NAME, 0));
            // The predefined block's root variable stores the CADD folder's numeric id as text,
            // and the block is linked once, to the datasource object.
            Assert.Equal(caddId.ToString(), PWWrappers.workspace_getDataBufferStringProperty(rootVar, PWConstants.WPCBSETTINGPROP_VALUES, 0));
            IntPtr links = PWWrappers.workspace_selectDmsAssocObjectLinkingConfBlock(versionsBlock);
            Assert.Equal(1, PWWrappers.workspace_getItemCountInDataBuffer(links));
            Assert.Equal((int)PWConstants.eWorkspaceAssocObjectType_t.WORKSPACEOBJECTTYPE_DATASOURCE, PWWrappers.workspace_getDataBufferNumericProperty(links, PWConstants.WPDMSASSOCPROP_OBJTYPE, 0));

            // Exactly one document, the WorkSpace's .cfg, lands in the WorkSpaces folder.
            Assert.Equal(1, PWWrappers.aaApi_SelectDocumentsByProjectId(FolderId(@"CADDNew\CONNECT_Config\WorkSpaces")));
            Assert.Equal(G.defaultWorkSpaceName + ".cfg", PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, 0));
            // The global WorkSet folder setting points at the templates folder's id.
            Assert.Equal(FolderId("CADDNewTemplates"), PWWrappers.aaApi_GetNumericSetting((int)PWConstants.GlobalSettingRequestType.GLOBALSET_WORKSETFOLDER));
        }

        [Fact]
        public void Initial_download_records_the_standards_and_sets_up_the_template_WorkSet()
        {
            int caddId = 0;
            Assert.True(PWWrappers.aaApi_CreateProject(ref caddId, 0, 1, 1, 0, 0, 0, 0, "CADDInit", ""));
            NewManagedWorkspace("CADDInit");
            Assert.EndsWith("Program Successfully Installed!", Installer.install());

            // as App.OnStartup does, with the versions that AvailableVersions.txt lists
            S.AvailableVersions.Clear();
            S.AvailableVersions.Add(new DorveVia.Version { DisplayVersion = "2024.1", VersionNum = 1.0 });
            S.AvailableVersions.Add(new DorveVia.Version { DisplayVersion = "2024.2", VersionNum = 2.0 });
            S.AvailableVersions.Add(new DorveVia.Version { DisplayVersion = "Most_Current", VersionNum = 0.0 });
            using (RegistryKey product = LocalMachine32().OpenSubKey(ProductKey))
            {
                // The sync tool finds its sync folder through the SyncFilesDir value that
                // install() wrote in the product key.
                S.defaultSyncDir = (string)product.GetValue("SyncFilesDir", "");
            }
            Assert.True(DorveVia.Methods.verifySyncFiles(S.defaultSyncDir));
            // Starts from the logged-out state before the silent login.
            S.isPWLogedIn = false;
            Assert.True(DorveVia.Methods.logintoPWSilent());

            // what downloadZIP puts into ProjectWise and the sync folder
            string standards = S.WorkSpaceDir.Substring(Documents.Length) + @"Standards\";
            // standards is S.WorkSpaceDir without the Documents prefix, plus Standards\; when
            // WorkSpaceDir is Documents plus CADDInit\CONNECT_Config\WorkSpaces\SOLRIMEX\, it is
            // that path plus Standards\. Each file below is uploaded under it.
            string[] files = { @"Cells\NorleLor.cel", @"Dgnlib\NorleLor.dgnlib", @"WorkSetTemplates\000000_SOLRIMEX_TEMPLATE\seed.dgn" };
            foreach (string file in files)
            {
                // Splits the path at its last backslash:
                // WorkSetTemplates\000000_SOLRIMEX_TEMPLATE\seed.dgn gives the folder standards
                // plus WorkSetTemplates\000000_SOLRIMEX_TEMPLATE and the name seed.dgn.
                string folder = standards + file.Substring(0, file.LastIndexOf('\\')), name = file.Substring(file.LastIndexOf('\\') + 1);
                File.WriteAllText(name, name);
                int docId = 0, attribute = 0;
                // createMissingPWFolder builds any missing folder levels and returns the id of the
                // last one, which becomes the document's folder.
                Assert.True(PWWrappers.aaApi_CreateDocument(ref docId, DorveVia.Methods.createMissingPWFolder(folder, true), 0, 0, 0, 0, 0, 0, Path.GetFullPath(name), name, name, null, null, false, 0x0002, new StringBuilder(2048), 2048, ref attribute));
            }
            // The FTP metadata uses forward slashes and fields in the order path, date, item type,
            // size, version; the template file has an empty version, and NotDownloaded.cel has no
            // matching document.
            string ftp = S.FTPWorkSpaceLoc + "Standards/";
            File.WriteAllLines(S.defaultSyncDir + "FTPSyncMetaData.txt", new[]
            {
                ftp + "Cells/NorleLor.cel~01/02/2024 10:00:00 AM~File~12~2024.1",
                ftp + "Dgnlib/NorleLor.dgnlib~01/02/2024 10:00:00 AM~File~15~2024.2",
                ftp + "WorkSetTemplates/000000_SOLRIMEX_TEMPLATE/seed.dgn~01/02/2024 10:00:00 AM~File~8~",
                ftp + "Cells/NotDownloaded.cel~01/02/2024 10:00:00 AM~File~9~2024.1"
            });

            // Records the local metadata from the datasource, then sets up the template WorkSet
            // that the end of the test checks.
            Assert.True(DorveVia.Methods.setupInitialLocalMetadata());
            Assert.True(DorveVia.Methods.setupTemplateWorkSet());

            // Keys each recorded line by its first field, the datasource path; a duplicate path
            // would make ToDictionary throw.
            var recorded = File.ReadAllLines(S.defaultSyncDir + "FileSyncMetaData.txt").Select(line => line.Split('~')).ToDictionary(fields => fields[0]);
            // The expected keys are the four folders plus the three uploaded files; the FTP entry
            // with no document is not recorded.
            Assert.Equal(new[] { "Cells", "Dgnlib", "WorkSetTemplates", @"WorkSetTemplates\000000_SOLRIMEX_TEMPLATE" }.Select(f => standards + f).Concat(files.Select(f => standards + f)).OrderBy(p => p),
                recorded.Keys.OrderBy(p => p));
            // Field 4 holds the version that the matching FTP entry gave.
            Assert.Equal("2024.1", recorded[standards + files[0]][4]);
            Assert.Equal("2024.2", recorded[standards + files[1]][4]);

            // The template WorkSet folder lands under the templates folder, CADDInitTemplates,
            // with seed.dgn as its only document.
            int template = FolderId(@"CADDInitTemplates\000000_SOLRIMEX_TEMPLATE");
            Assert.Equal(1, PWWrappers.aaApi_SelectDocumentsByProjectId(template));
            Assert.Equal("seed.dgn", PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, 0));
            IntPtr links = PWWrappers.workspace_selectDmsAssocObjectLinkingConfBlock(BlockId(PWConstants.eWorkspaceLevelType_t.WORKSPACELEVEL_WORKSPACE, "NorleLorCEv1.0"));
            // Some link of the workspace-level block must point at that folder as a project
            // object.
            Assert.Contains(Enumerable.Range(0, PWWrappers.workspace_getItemCountInDataBuffer(links)), row =>
                PWWrappers.workspace_getDataBufferNumericProperty(links, PWConstants.WPDMSASSOCPROP_OBJID, row) == template
                && PWWrappers.workspace_getDataBufferNumericProperty(links, PWConstants.WPDMSASSOCPROP_OBJTYPE, row) == (int)PWConstants.eWorkspaceAssocObjectType_t.WORKSPACEOBJECTTYPE_PROJECT);
        }

        [Fact]
        public void Install_into_an_existing_configuration_adds_the_WorkSpace_to_the_root_its_WorkSpaceSetup_names()
        {
            // Same settings, but with defaultsnewMW false, so install() must use the existing
            // configuration instead of creating one.
            NewManagedWorkspace("CADDOld");
            G.defaultsnewMW = false;
            // The existing WorkSpaceSetup.cfg names the WorkSpaces root, Documents plus
            // CADDOld\Existing, and is uploaded into CADDOld\CONNECT_Config.
            File.WriteAllText("WorkSpaceSetup.cfg", "_USTN_WORKSPACESROOT = " + Documents + @"CADDOld\Existing");
            int docId = 0, attribute = 0;
            Assert.True(PWWrappers.aaApi_CreateDocument(ref docId, Installer.createMissingPWFolder(@"CADDOld\CONNECT_Config", true), 0, 0, 0, 0, 0, 0, Path.GetFullPath("WorkSpaceSetup.cfg"), "WorkSpaceSetup.cfg", "WorkSpaceSetup.cfg", null, null, false, 0x0002, new StringBuilder(2048), 2048, ref attribute));

            Assert.EndsWith("Program Successfully Installed!", Installer.install());

            // The WorkSpace .cfg goes into the root that the file named, CADDOld\Existing.
            Assert.Equal(1, PWWrappers.aaApi_SelectDocumentsByProjectId(FolderId(@"CADDOld\Existing")));
            Assert.Equal(G.defaultWorkSpaceName + ".cfg", PWWrappers.aaApi_GetDocumentStringProperty((int)PWConstants.DataSetStringPropertyID.DOCUMENTFILE_NAME, 0));
            // No top-level folder named pw: exists after the install, so the address prefix of the
            // root was not turned into a folder.
            Assert.Equal(-1, FolderId("pw:"));
        }

        [Fact]
        public void GetPWFolderAddress_answers_the_folder_address_and_null_for_a_missing_folder()
        {
            int id = 0;
            Assert.True(PWWrappers.aaApi_CreateProject(ref id, 0, 1, 1, 0, 0, 0, 0, "Address", ""));

            // The address is Documents plus the folder path, and an unknown id gives null.
            Assert.Equal(Documents + "Address", PWHelpers.getPWFolderAddress(id));
            Assert.Null(PWHelpers.getPWFolderAddress(-5));
        }

        [Fact]
        public void Install_cancels_when_the_CADD_standards_folder_is_missing_and_removes_what_it_made()
        {
            // CADDMissing is never created, so install() cancels.
            NewManagedWorkspace("CADDMissing");

            string results = Installer.install();

            Assert.DoesNotContain("Program Successfully Installed!", results);
            // On cancel, install() removes the install folder, the sync folder and the product key
            // it made.
            Assert.Contains("Removed install folder", results);
            Assert.False(Directory.Exists(G.defaultInstallDir));
            Assert.False(Directory.Exists(G.defaultSyncDir));
            Assert.Null(LocalMachine32().OpenSubKey(ProductKey));
        }

        [Fact]
        public void Sync_tool_logs_in_silently_to_the_datasource_it_was_set_up_for_only()
        {
            S.isPWLogedIn = false;
            S.PWDSName = "OtherDS";
            // With PWDSName naming another datasource the silent login fails; with DataSource it
            // succeeds and leaves a non-zero session.
            Assert.False(DorveVia.Methods.logintoPWSilent());

            S.PWDSName = DataSource;
            Assert.True(DorveVia.Methods.logintoPWSilent());
            Assert.NotEqual(0u, S.PWSession);
        }

        [Fact]
        public void CreateMissingPWFolder_creates_each_missing_level()
        {
            S.PWDSName = DataSource;
            int top = 0;
            Assert.True(PWWrappers.aaApi_CreateProject(ref top, 0, 1, 1, 0, 0, 0, 0, "Missing", ""));

            // Only Missing exists before this call, so it must create both Level1 and Level2.
            int id = DorveVia.Methods.createMissingPWFolder(@"Missing\Level1\Level2", true);

            // The assert expects newer folders to get larger ids than top.
            Assert.True(FolderId(@"Missing\Level1") > top);
            Assert.Equal(FolderId(@"Missing\Level1\Level2"), id);
            var path = new StringBuilder(1024);
            Assert.True(PWWrappers.aaApi_GetProjectNamePath2(id, false, '\\', path, 1024));
            Assert.Equal(@"Missing\Level1\Level2", path.ToString());
            // A second call finds the existing path and returns the same id instead of adding a
            // duplicate.
            Assert.Equal(id, DorveVia.Methods.createMissingPWFolder(@"Missing\Level1\Level2", true));
        }

        [Fact]
        public void Resetstandards_deletes_the_standards_folder_and_empties_the_metadata()
        {
            S.PWDSName = DataSource;
            S.WorkSpaceDir = Documents + @"Reset\SOLRIMEX\";
            S.defaultSyncDir = @"Sync\";
            Directory.CreateDirectory(S.defaultSyncDir);
            File.WriteAllText(S.defaultSyncDir + "FTPSyncMetaData.txt", "ftp");
            File.WriteAllText(S.defaultSyncDir + "FileSyncMetaData.txt", "file");
            // Creates the Standards\Cells path under WorkSpaceDir, so there is something to
            // delete.
            Assert.True(DorveVia.Methods.createMissingPWFolder(@"Reset\SOLRIMEX\Standards\Cells", true) > 0);

            Assert.Equal("Successfully Reset Standards", DorveVia.Methods.resetstandards());

            // resetstandards deletes the Standards folder under the relative WorkSpace path but
            // keeps its parent, and empties both metadata files.
            Assert.Equal(-1, FolderId(@"Reset\SOLRIMEX\Standards"));
            Assert.True(FolderId(@"Reset\SOLRIMEX") > 0);
            Assert.Equal("", File.ReadAllText(S.defaultSyncDir + "FTPSyncMetaData.txt"));
            Assert.Equal("", File.ReadAllText(S.defaultSyncDir + "FileSyncMetaData.txt"));
        }
    }
}
