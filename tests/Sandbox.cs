/*
 * Gives every test an isolated working area. A base class switches the current directory to a
 * fresh temporary folder, fixes the thread culture and resets the installer's public static state.
 * On disposal it deletes the registry keys and values the installer writes, plus any key it had to
 * create, then restores the directory. A separate fixture launches a local Python FTP server over
 * its own temporary folder and waits until port 21 accepts connections, and an xUnit collection
 * shares one instance of it across test classes. Parallel runs are turned off because tests share
 * the process directory, static globals, the registry and the port.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorleLor.Tests
{
    /// <summary>Each test runs in a new temporary current directory, in en-US, and leaves no registry keys behind.</summary>
    public abstract class Sandbox : IDisposable
    {
        public const string DataSource = "NorleLorDS"; // the ProjectWise stand-in's one datasource
        /// <summary>
        /// Expands to pw:\\NorleLorDS\Documents\, ending in a backslash so tests can append
        /// relative paths directly.
        /// </summary>
        public const string Documents = @"pw:\\" + DataSource + @"\Documents\";
        public const string ProductKey = @"SOFTWARE\NorleLor\CADD\Connect\NorleLorCADDStandardsInstaller_PW";

        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory in
        /// force before the switch to Folder; Dispose puts it back.
        /// </summary>
        private readonly string previousDirectory = Environment.CurrentDirectory;
        /// <summary>
        /// The GUID in "N" format is 32 hex digits without hyphens, giving each test instance its
        /// own folder name.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "norlelor-" + Guid.NewGuid().ToString("N"));

        protected Sandbox()
        {
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            // A fixed culture makes dates and numbers parsed by the code under test read the same
            // on every machine; the FTP test relies on 03/05/2024 meaning 5 March.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
            ResetStatics(typeof(CONNECT_Installer_PW.MyOverallGlobals));
        }

        /// <summary>Puts the installer's globals back to their start values.</summary>
        private static void ResetStatics(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // ProgramGuid is kept because UninstallKey builds its path from it, and Dispose
                // needs that path.
                if (field.Name == "ProgramGuid") continue;
                // Strings become empty. Other types go through Activator.CreateInstance, which
                // gives zero or false for value types and a new object from the parameterless
                // constructor for reference types, so every other field type must have one.
                object value = field.FieldType == typeof(string) ? "" : Activator.CreateInstance(field.FieldType);
                field.SetValue(null, value);
            }
        }

        protected static RegistryKey LocalMachine32()
        {
            // Opens the 32-bit registry view, so on 64-bit Windows SOFTWARE paths go through
            // WOW6432Node; the caller must dispose the returned key.
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
        }

        protected static string UninstallKey()
        {
            // Builds ...\Uninstall\{guid} from the current ProgramGuid.
            return @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + CONNECT_Installer_PW.MyOverallGlobals.ProgramGuid + "}";
        }

        private readonly System.Collections.Generic.List<string> createdKeys = new System.Collections.Generic.List<string>();

        /// <summary>Creates a key that Windows always has, when it is missing (as under Mono), and removes it afterwards.</summary>
        protected void EnsureKey(string path)
        {
            // Walks the path from its top level down and stops at the first level that does not
            // exist. For SOFTWARE\A\B with only SOFTWARE present, i=1 passes, i=2 finds SOFTWARE\A
            // missing, the full path is created and SOFTWARE\A is recorded. If every level exists,
            // nothing is recorded.
            using (RegistryKey hklm = LocalMachine32())
            {
                string[] parts = path.Split('\\');
                for (int i = 1; i <= parts.Length; i++)
                {
                    string ancestor = string.Join("\\", parts, 0, i);
                    if (hklm.OpenSubKey(ancestor) != null) continue;
                    hklm.CreateSubKey(path).Close();
                    // Keeps the list newest first, so Dispose removes keys in the reverse order of
                    // creation.
                    createdKeys.Insert(0, ancestor); // the first missing level holds all that was created
                    return;
                }
            }
        }

        public virtual void Dispose()
        {
            using (RegistryKey hklm = LocalMachine32())
            {
                // Removes the product tree and the uninstall entry at both its plain and its
                // explicit WOW6432Node path; passing false makes an absent key a no-op.
                foreach (string key in new[] { @"SOFTWARE\NorleLor", UninstallKey(), UninstallKey().Replace(@"SOFTWARE\", @"SOFTWARE\WOW6432Node\") })
                {
                    hklm.DeleteSubKeyTree(key, false);
                }
                using (RegistryKey run = hklm.OpenSubKey(@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run", true))
                {
                    // Drops the startup entry if present; false again means no error when the
                    // value is missing.
                    if (run != null) run.DeleteValue("NorleLorNotifications", false);
                }
                foreach (string key in createdKeys)
                {
                    hklm.DeleteSubKeyTree(key, false);
                }
            }
            // The directory is restored before Folder is deleted, since Windows will not remove a
            // directory the process is still in. A failed delete is ignored so cleanup never fails
            // a test.
            Environment.CurrentDirectory = previousDirectory;
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>Debian's FTP server (python3-pyftpdlib) on 127.0.0.1:21, anonymous and read-only, over a temporary folder.</summary>
    public sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// A unique served folder for each fixture instance.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "norlelor-ftp-" + Guid.NewGuid().ToString("N"));
        private readonly Process server;

        public FtpServer()
        {
            Directory.CreateDirectory(Root);
            // Runs python3 -m pyftpdlib bound to loopback on port 21 with Root as the served
            // directory; the quotes keep a Root that contains spaces as one argument.
            server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -d \"" + Root + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardOutput = true
            });
            // Asynchronous reads drain both redirected pipes, so the server cannot stall on a full
            // output buffer.
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            // Polls up to 100 times at 100 ms, about ten seconds, and returns from the constructor
            // on the first successful TCP connect; the probe connection is closed at once.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", 21)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            // Reached only after every attempt fails, which fails each test that needs this
            // fixture.
            throw new InvalidOperationException("pyftpdlib did not start on 127.0.0.1:21");
        }

        /// <summary>Writes a file under the served folder; path uses '/'.</summary>
        public string Put(string path, string text)
        {
            // Creates any missing parent folders first and returns the local full path, so a test
            // can adjust the file afterwards, as the FTP test does with its timestamp.
            string full = Path.Combine(Root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllText(full, text);
            return full;
        }

        public void Dispose()
        {
            // Kills the server if it is still running and waits for it to exit before removing
            // Root, so the folder is no longer served when it is deleted.
            if (!server.HasExited) server.Kill();
            server.WaitForExit();
            Directory.Delete(Root, true);
        }
    }

    /// <summary>
    /// xUnit builds one FtpServer for all classes marked [Collection("ftp")], injects it into their
    /// constructors and disposes it after the last of them.
    /// </summary>
    [CollectionDefinition("ftp")]
    public class FtpCollection : ICollectionFixture<FtpServer> { }
}
