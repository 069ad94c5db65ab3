using System;

namespace DorveVia
{
    /// <summary>
    /// One file or folder of the standards, as the FTP server or ProjectWise holds it: its state at the last sync
    /// (Prev*) and now (Cur*). The sync metadata files and the preview grids show these.
    /// </summary>
    public class StandardsItem
    {
        public ItemTypes ItemType { get; set; }
        public string FullPath { get; set; }
        public string RelativePath { get; set; }
        public string PrevSize { get; set; }
        public string CurSize { get; set; }
        public DateTime PrevDate { get; set; }
        public DateTime CurDate { get; set; }
        public Version PrevVersion { get; set; }
        public Version CurVersion { get; set; }
        public string RevertIssues { get; set; }
        public ChangeTypes ChangeType { get; set; }
    }

    public enum ItemTypes { File, Folder }

    public enum ChangeTypes { Added, Changed, Removed }

    /// <summary>A standards version, as AvailableVersions.txt lists it ("DisplayVersion~VersionNum").</summary>
    public class Version
    {
        public string DisplayVersion { get; set; }
        public double VersionNum { get; set; }

        /// <summary>
        /// The versions combo box has no item template, so WPF shows this text for each entry.
        /// </summary>
        public override string ToString()
        {
            return DisplayVersion;
        }
    }
}
