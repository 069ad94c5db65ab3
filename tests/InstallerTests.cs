/*
 * Tests the installer jobs that run without the document management datasource: the resource
 * layout of both programs, update, uninstall, install's path check, version comparison, and
 * reading the versions list from a local FTP server. Each test sets the shared static settings it
 * needs before calling a job. It then checks files, registry keys in the 32-bit LocalMachine view,
 * and the results text.
 */
using System.Collections;
using System.IO;
using System.Resources;
using Microsoft.Win32;
using Xunit;
using G = CONNECT_Installer_PW.MyOverallGlobals;
using Installer = CONNECT_Installer_PW.Methods;

namespace NorleLor.Tests
{
    /// <summary>The installer's jobs that need no ProjectWise.</summary>
    public class InstallerTests : Sandbox
    {
        [Fact]
        public void Both_programs_keep_their_main_window_at_the_root_of_their_resources()
        {
            // WPF compiles each program's XAML into AssemblyName.g.resources with lower-case keys,
            // so the main window must sit at the root as mainwindow.baml.
            foreach (var assembly in new[] { typeof(Installer).Assembly, typeof(DorveVia.StandardsItem).Assembly })
            {
                var names = new ArrayList();
                using (var reader = new ResourceReader(assembly.GetManifestResourceStream(assembly.GetName().Name + ".g.resources")))
                {
                    IDictionaryEnumerator entry = reader.GetEnumerator();
                    while (entry.MoveNext()) names.Add(entry.Key);
                }
                Assert.Contains("mainwindow.baml", names.ToArray());
            }
        }

        [Fact]
        public void Update_extracts_the_files_and_records_the_new_version()
        {
            G.defaultInstallDir = @"Install\";
            Directory.CreateDirectory(G.defaultInstallDir);
            G.newestVersion = "9.8.7.6";
            EnsureKey(UninstallKey());
            // Registers the program with an older DisplayVersion, so update() has an entry to find
            // and overwrite with newestVersion.
            using (RegistryKey key = LocalMachine32().OpenSubKey(UninstallKey(), true)) key.SetValue("DisplayVersion", "1.0.0.0");

            Assert.True(Installer.update());

            // The program files that update() is expected to extract into the install folder.
            foreach (string file in new[] { "DorveVia.exe", "BeltaNo.dll", "WinSCPnet.dll", "GA.dll", "SOLRIMEX.cfg", "AGREEMENT.RTF" })
            {
                Assert.True(File.Exists(G.defaultInstallDir + file), file);
            }
            using (RegistryKey key = LocalMachine32().OpenSubKey(UninstallKey()))
            {
                Assert.Equal("9.8.7.6", key.GetValue("DisplayVersion"));
            }
        }

        [Fact]
        public void Update_fails_when_the_program_is_not_registered()
        {
            // No uninstall entry is created here, and update() is expected to fail and say so at
            // the end of strResults.
            G.defaultInstallDir = @"Install\";
            Directory.CreateDirectory(G.defaultInstallDir);

            Assert.False(Installer.update());
            Assert.EndsWith("Failed to update!", G.strResults);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Uninstall_removes_the_install_folder_and_product_key_and_with_purge_the_sync_folder(bool purge)
        {
            G.defaultInstallDir = @"Install\";
            G.defaultSyncDir = @"Sync\";
            // Runs once without purge and once with it; the sync folder should survive only when
            // purge is false.
            G.defaultPurgeSync = purge;
            Directory.CreateDirectory(G.defaultInstallDir);
            Directory.CreateDirectory(G.defaultSyncDir);
            // Creates the product key with a value, so uninstall() has a key to delete.
            using (RegistryKey key = LocalMachine32().CreateSubKey(ProductKey)) key.SetValue("WorkspaceName", "SOLRIMEX");

            Assert.True(Installer.uninstall());

            Assert.False(Directory.Exists(G.defaultInstallDir));
            Assert.Null(LocalMachine32().OpenSubKey(ProductKey));
            Assert.Equal(!purge, Directory.Exists(G.defaultSyncDir));
        }

        [Fact]
        public void Install_refuses_a_CADD_directory_outside_the_datasource_documents()
        {
            G.defaultpwDSName = DataSource;
            G.defaultInstallDir = @"Install\";
            G.defaultsnewMW = true;
            // A local path, not under Documents, for the CADD standards; install() must cancel
            // before it makes the install folder.
            G.defaultCADDDir = @"C:\Standards\CADD\";
            G.defaultCustomDir = Documents + @"CADD\CONNECT_Config\";
            G.defaultWorkSpaceDir = Documents + @"CADD\CONNECT_Config\WorkSpaces\SOLRIMEX\";

            string results = Installer.install();

            Assert.EndsWith("Invalid path for All CADD standards location, Install Canceled", results);
            Assert.False(Directory.Exists(G.defaultInstallDir));
        }

        [Theory]
        [InlineData("1.0.0.0", "1.0.0.0", CONNECT_Installer_PW.updateStatusTypes.Same)]
        [InlineData("1.2.0.0", "1.1.0.0", CONNECT_Installer_PW.updateStatusTypes.Newer)]
        [InlineData("1.1.0.0", "1.2.0.0", CONNECT_Installer_PW.updateStatusTypes.Older)]
        [InlineData("1.10.0.0", "2.1.0.0", CONNECT_Installer_PW.updateStatusTypes.Older)]
        public void CompareVersions_tells_the_installed_version_from_this_one(string installed, string newest, CONNECT_Installer_PW.updateStatusTypes expected)
        {
            Assert.Equal(expected, Installer.compareVersions(installed, newest));
        }
    }

    /// <summary>
    /// Joining the ftp collection supplies the shared FtpServer through the constructor and keeps
    /// this class from running in parallel with others in that collection.
    /// </summary>
    [Collection("ftp")]
    public class InstallerVersionTests : Sandbox
    {
        private readonly FtpServer ftp;

        public InstallerVersionTests(FtpServer ftp)
        {
            this.ftp = ftp;
        }

        [Fact]
        public void GetAvailableVersions_reads_the_list_from_the_FTP_server_and_adds_Most_Current()
        {
            // The list has a blank line between its entries, which getAvailableVersions skips.
            ftp.Put("installer/AvailableVersions.txt", "2023.1~1.0\r\n\r\n2024.1~2.5\r\n");

            Assert.True(Installer.getAvailableVersions("ftp://127.0.0.1/installer/AvailableVersions.txt"));

            Assert.Equal(new[] { "2023.1", "2024.1", "Most_Current" }, G.VersionList.ConvertAll(v => v.DisplayVersion).ToArray());
            Assert.Equal(2.5, G.VersionList[1].VersionNum);
            // A file missing on the server makes getAvailableVersions return false.
            Assert.False(Installer.getAvailableVersions("ftp://127.0.0.1/installer/Missing.txt"));
        }
    }
}
