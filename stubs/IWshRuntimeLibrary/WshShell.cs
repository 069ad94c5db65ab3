// STAND-IN: the Windows Script Host object model (COM library IWshRuntimeLibrary), of which the installer
// uses only the shortcut object. It is compiled into the installer, as interop types would be. Save() writes
// a plain text shortcut file (target, working directory, description) at the shortcut's path, not a Windows .lnk.
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string Description { get; set; }
        string WorkingDirectory { get; set; }
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new Shortcut(PathLink);
        }

        private class Shortcut : IWshShortcut
        {
            private readonly string fullName;

            public Shortcut(string pathLink)
            {
                fullName = pathLink;
            }

            public string Description { get; set; }
            public string WorkingDirectory { get; set; }
            public string TargetPath { get; set; }

            public void Save()
            {
                File.WriteAllLines(fullName, new[]
                {
                    "TargetPath=" + TargetPath,
                    "WorkingDirectory=" + WorkingDirectory,
                    "Description=" + Description
                });
            }
        }
    }
}
