/*
 * Tests the sync tool's static methods against files written into the sandbox folder and against a
 * shared local FTP server. Each test seeds the tool's static globals (sync folder, known versions,
 * workspace and FTP settings) and calls one method. It then checks the return value together with
 * the globals the method fills or the items it annotates. Both classes inherit Sandbox, so every
 * relative file path lands in a fresh temporary directory.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Xunit;
using DorveVia;
using G = DorveVia.Globals.MyOverallGlobals;

namespace NorleLor.Tests
{
    /// <summary>The sync tool's jobs that need no WPF and no ProjectWise.</summary>
    public class SyncToolTests : Sandbox
    {
        /// <summary>
        /// xUnit creates a new instance per test, and the base constructor has already switched the
        /// current directory. This relative sync folder is therefore made inside the temporary
        /// folder, and the version list starts from the same two entries each time.
        /// </summary>
        public SyncToolTests()
        {
            G.defaultSyncDir = @"Sync\";
            Directory.CreateDirectory(G.defaultSyncDir);
            G.AvailableVersions.Clear();
            // AvailableVersions[0], 2024.1 at 2.0, serves as the previous version of every local
            // item built by Local.
            G.AvailableVersions.Add(new DorveVia.Version { DisplayVersion = "2024.1", VersionNum = 2.0 });
            G.AvailableVersions.Add(new DorveVia.Version { DisplayVersion = "Most_Current", VersionNum = 0.0 });
        }

        [Fact]
        public void VerifySyncFiles_reads_a_complete_SetUpInfo_and_refuses_one_that_lacks_a_value()
        {
            // Four key=value lines, one for each setting the method reads.
            File.WriteAllLines(G.defaultSyncDir + "SetUpInfo.txt", new[]
            {
                @"WorkSpaceDir=" + Documents + @"WS\SOLRIMEX", @"WorkSetTemplateDir=" + Documents + @"Templates\", "ORDVersion=2024.1", "PWDSName=" + DataSource
            });
            Assert.True(Methods.verifySyncFiles(G.defaultSyncDir));
            // The loaded WorkSpaceDir gains a trailing backslash: ...WS\SOLRIMEX becomes
            // ...WS\SOLRIMEX\.
            Assert.Equal(Documents + @"WS\SOLRIMEX\", G.WorkSpaceDir);
            Assert.Equal("2024.1", G.ORDVersion);
            Assert.Equal(DataSource, G.PWDSName);

            // The same settings with PWDSName left empty. One blank value is enough to make the
            // check fail, as is a sync folder that does not exist.
            File.WriteAllLines(G.defaultSyncDir + "SetUpInfo.txt", new[]
            {
                @"WorkSpaceDir=" + Documents + @"WS\", @"WorkSetTemplateDir=" + Documents + @"Templates\", "ORDVersion=2024.1", "PWDSName="
            });
            Assert.False(Methods.verifySyncFiles(G.defaultSyncDir));
            Assert.False(Methods.verifySyncFiles(@"Missing\"));
        }

        [Fact]
        public void CheckforInitialDownload_needs_both_metadata_files_filled()
        {
            // The method takes no argument and reads both metadata files from G.defaultSyncDir; a
            // file that is present but empty counts as not downloaded.
            File.WriteAllText(G.defaultSyncDir + "FTPSyncMetaData.txt", "x");
            File.WriteAllText(G.defaultSyncDir + "FileSyncMetaData.txt", "");
            Assert.False(Methods.checkforInitialDownload());

            File.WriteAllText(G.defaultSyncDir + "FileSyncMetaData.txt", "x");
            Assert.True(Methods.checkforInitialDownload());
        }

        [Fact]
        public void GetRevertWarnings_flags_local_changes_that_the_FTP_side_removed_or_versioned_differently()
        {
            G.PWDSName = DataSource;
            G.WorkSpaceDir = Documents + @"WS\";
            // FTP paths use '/' while the local changes below use '\', so the check must match
            // items across the two separators.
            string ftpStandards = G.FTPWorkSpaceLoc + "Standards/";
            G.curFTPData.Clear();
            // same.dgn matches the local PrevVersion (2024.1); newer.dgn sits at 2025.1, version
            // number 3.0, which differs from it.
            G.curFTPData.Add(new StandardsItem { ItemType = ItemTypes.File, FullPath = ftpStandards + "same.dgn", CurVersion = G.AvailableVersions[0] });
            G.curFTPData.Add(new StandardsItem { ItemType = ItemTypes.File, FullPath = ftpStandards + "Sub/newer.dgn", CurVersion = new DorveVia.Version { DisplayVersion = "2025.1", VersionNum = 3.0 } });
            // One local item per case: a changed file with an equal version, a changed file with a
            // different version, an added file absent from the FTP list, and a removed file.
            G.colLocalChanges = new ObservableCollection<StandardsItem>
            {
                Local(@"WS\Standards\same.dgn", ChangeTypes.Changed),
                Local(@"WS\Standards\Sub\newer.dgn", ChangeTypes.Changed),
                Local(@"WS\Standards\gone.dgn", ChangeTypes.Added),
                Local(@"WS\Standards\removed.dgn", ChangeTypes.Removed)
            };

            Assert.True(Methods.getRevertWarnings());

            // Results line up with the items above. Only the version mismatch and the added file
            // missing from FTP get a message; the removed file gets none.
            Assert.Equal(new[] { "", "FTP item has different Version", "File Removed from FTP", "" },
                G.colLocalChanges.Select(i => i.RevertIssues).ToArray());
        }

        private static StandardsItem Local(string path, ChangeTypes change)
        {
            // Every local item is a File whose PrevVersion is 2024.1.
            return new StandardsItem { ItemType = ItemTypes.File, FullPath = path, ChangeType = change, PrevVersion = G.AvailableVersions[0] };
        }
    }

    [Collection("ftp")]
    public class SyncToolFtpTests : Sandbox
    {
        private readonly FtpServer ftp;

        public SyncToolFtpTests(FtpServer ftp)
        {
            this.ftp = ftp;
            G.FTPDomain = "127.0.0.1";
        }

        [Fact]
        public void GetAvailableVersions_and_GetCurFTPData_read_the_standards_on_the_FTP_server()
        {
            // Trimming and re-adding '/' turns the FTP workspace location into a path relative to
            // the served Root, ending in a single slash.
            string loc = G.FTPWorkSpaceLoc.Trim('/') + "/";
            // Each line is display~number; the expected result below shows the two entries
            // followed by Most_Current.
            ftp.Put(loc + "AvailableVersions.txt", "2023.1~1.0\n2024.1~2.0\n");
            // Five bytes of content give the expected CurSize of "5".
            string file = ftp.Put(loc + "Standards/Cells/road.cel", "12345");
            File.SetLastWriteTimeUtc(file, new DateTime(2024, 3, 5, 6, 7, 8, DateTimeKind.Utc));
            ftp.Put(loc + "Standards/readme.txt", "hi");
            // Fields are separated by ~: full path, date, type, size and version. Under en-US the
            // date reads as 5 March, the same moment set as the file's write time.
            ftp.Put(loc + "FTPSyncMetaData.txt", G.FTPWorkSpaceLoc + "Standards/Cells/road.cel~03/05/2024 06:07:08~File~5~2024.1\n");

            Assert.True(Methods.getAvailableVersions("ftp://" + G.FTPDomain + G.FTPWorkSpaceLoc + "AvailableVersions.txt"));
            Assert.Equal(new[] { "2023.1", "2024.1", "Most_Current" }, G.AvailableVersions.ConvertAll(v => v.DisplayVersion).ToArray());

            Assert.True(Methods.GetCurFTPData());

            StandardsItem folder = G.curFTPData.Find(i => i.FullPath == G.FTPWorkSpaceLoc + "Standards/Cells");
            StandardsItem cell = G.curFTPData.Find(i => i.FullPath == G.FTPWorkSpaceLoc + "Standards/Cells/road.cel");
            StandardsItem readme = G.curFTPData.Find(i => i.FullPath == G.FTPWorkSpaceLoc + "Standards/readme.txt");
            // Three items: the Cells folder, road.cel and readme.txt. The files at the workspace
            // root and the Standards folder itself are not included.
            Assert.Equal(3, G.curFTPData.Count);
            Assert.Equal(ItemTypes.Folder, folder.ItemType);
            Assert.Equal(ItemTypes.File, cell.ItemType);
            Assert.Equal("Standards/Cells/road.cel", cell.RelativePath);
            Assert.Equal("5", cell.CurSize);
            // DateTime equality compares ticks only, so this value of unspecified kind matches
            // whatever kind the method assigns.
            Assert.Equal(new DateTime(2024, 3, 5, 6, 7, 8), cell.CurDate);
            Assert.Equal("2024.1", cell.CurVersion.DisplayVersion);
            Assert.Equal("2", readme.CurSize);
            // readme.txt has no metadata line, so it gets a Version object whose DisplayVersion
            // stays null.
            Assert.Null(readme.CurVersion.DisplayVersion);
        }
    }
}
