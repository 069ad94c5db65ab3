/*
 * Runs the installer's command-line startup. It splits the raw process command line into switches
 * and copies each recognised switch into the shared MyOverallGlobals state. It then walks a fixed
 * chain of checks: existing install and version, Windows administrator rights, and PW login with
 * the active datasource name. After that it resolves every default and picks install, update or
 * uninstall. A failing check calls Shutdown and sets a local shutdown flag, and each later guarded
 * stage is skipped while that flag is true. Silent runs report through the console and exit with 0
 * or 1, while interactive runs hand the prepared globals to MainWindow.xaml.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using BeltaNo;

namespace CONNECT_Installer_PW
{
    public partial class App : Application
    {
        /// <summary>
        /// Detaches the process from the console it inherited. It is called only for interactive
        /// runs, so silent runs keep the console and can still print results with
        /// Console.WriteLine.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();

        /// <summary>
        /// Splits a raw command line on spaces that fall outside double quotes, keeping the quote
        /// characters in the pieces. For example, setup.exe /INSTALLDIR="C:\A B" yields setup.exe
        /// and /INSTALLDIR="C:\A B" as two elements.
        /// </summary>
        public static string[] ParseArguments(string commandLine)
        {
            char[] parmChars = commandLine.ToCharArray();
            bool inQuote = false;
            for (int index = 0; index < parmChars.Length; index++)
            {
                // Each quote character flips the state, so an odd number of quotes leaves the rest
                // of the line treated as quoted and never split.
                if (parmChars[index] == '"')
                    inQuote = !inQuote;
                // Unquoted spaces become newlines so that one Split call can cut the line. Two
                // spaces in a row therefore produce an empty element between them, and that
                // element matches no switch later.
                if (!inQuote && parmChars[index] == ' ')
                    parmChars[index] = '\n';
            }
            // Split always returns at least one element, even for an empty string, and
            // GetCommandlineArgs relies on this when it drops the first entry.
            return (new string(parmChars)).Split('\n');
        }

        /// <summary>
        /// Returns the switches that follow the executable path, with every double quote removed.
        /// For example, /INSTALLDIR="C:\A B" arrives as /INSTALLDIR=C:\A B.
        /// </summary>
        public static string[] GetCommandlineArgs()
        {
            // Obtain commandline arguments:
            string[] args = App.ParseArguments(Environment.CommandLine);

            // Loop through arguments and trim quotes:
            string[] modifiedArgs = new string[args.Length - 1];
            // The first element is the executable path taken from Environment.CommandLine. A
            // command line holding only the executable leaves an empty array, and a trailing space
            // leaves one empty argument.
            Array.Copy(args, 1, modifiedArgs, 0, modifiedArgs.Length);         // remove exe from command arguments
            for (int idx = 0; idx < modifiedArgs.Length; idx++)
            {
                // Removes every quote character in the argument, including any inside a value, not
                // only the enclosing pair.
                modifiedArgs[idx] = modifiedArgs[idx].Replace("\"", "");
            }
            return modifiedArgs;
        }

        /// <summary>
        /// The stages below must keep their order, because later defaults read values set by
        /// earlier stages, such as defaultpwDSName. A stage that fails sets shutdown so that the
        /// later guarded stages do nothing.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            bool shutdown = false;
            string errmsg = "";
            Assembly assem = this.GetType().Assembly;
            System.Version ver = assem.GetName().Version;
            MyOverallGlobals.newestVersion = ver.ToString();

            // set defaults
            string[] passedArgs = App.GetCommandlineArgs();
            // Rebuilds a space-joined command line from the unquoted switches. It becomes the
            // Arguments when the program relaunches itself elevated.
            string passedCommandline = "";
            for (int i = 0; i < passedArgs.Length; i++)
            {
                passedCommandline = passedCommandline + " " + passedArgs[i];
            }
            if (passedArgs.Length > 0)
            {
                // Drops the leading space added before the first switch. The length guard matters
                // because Substring(1) on an empty string would throw when no switches were
                // passed.
                passedCommandline = passedCommandline.Substring(1);
            }

            // overrides get changed here
            foreach (string item in passedArgs)
            {
                // /SILENT matches anywhere in an argument, in any case. It is tested outside the
                // chain below, so it combines with any other switch in the same argument.
                if (item.ToUpper().Contains("/SILENT"))
                {
                    MyOverallGlobals.isSilent = true;
                }
                // /INSTALL and /UNINSTALL must match the whole argument, ignoring case. When both
                // appear, the one later on the line wins because each match overwrites runas.
                if (item.ToUpper() == "/INSTALL")
                {
                    MyOverallGlobals.runas = runasTypes.Install;
                }
                else if (item.ToUpper() == "/UNINSTALL")
                {
                    MyOverallGlobals.runas = runasTypes.Uninstall;
                }
                // Only one branch of this else-if chain runs per argument, tested in this order,
                // and each test is Contains on the upper-cased text. The value is then read as
                // everything past the switch's own length, which gives the intended value when the
                // switch starts the argument.
                if (item.ToUpper().Contains("/WORKSPACEDIR="))
                {
                    if (item.Length > ("/WORKSPACEDIR=").Length)
                    {
                        // 14 is the length of "/WORKSPACEDIR=", so "/WorkSpaceDir=pw:\\DS\WS"
                        // gives "pw:\\DS\WS". The value keeps its original case because Substring
                        // runs on item, not on the upper-cased copy.
                        MyOverallGlobals.passedWorkSpaceDir = item.Substring(14);
                        // Directory values get a trailing backslash, so "C:\Std" becomes
                        // "C:\Std\". The length test above guarantees at least one character, so
                        // the Substring start index is never negative.
                        if (MyOverallGlobals.passedWorkSpaceDir.Substring(MyOverallGlobals.passedWorkSpaceDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedWorkSpaceDir = MyOverallGlobals.passedWorkSpaceDir + "\\";
                        }
                        // Each bool… flag records that a value was supplied. The defaults stage
                        // uses it to tell a passed value from one left at its initial state.
                        MyOverallGlobals.boolpassedWorkSpaceDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/WORKSETDIR="))
                {
                    if (item.Length > ("/WORKSETDIR=").Length)
                    {
                        // 12 is the length of "/WORKSETDIR=".
                        MyOverallGlobals.passedWorkSetDir = item.Substring(12);
                        if (MyOverallGlobals.passedWorkSetDir.Substring(MyOverallGlobals.passedWorkSetDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedWorkSetDir = MyOverallGlobals.passedWorkSetDir + "\\";
                        }
                        MyOverallGlobals.boolpassedWorkSetDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/INSTALLDIR="))
                {
                    if (item.Length > ("/INSTALLDIR=").Length)
                    {
                        // "/INSTALLDIR=" is also 12 characters long, so the same offset applies.
                        MyOverallGlobals.passedInstallDir = item.Substring(12);
                        if (MyOverallGlobals.passedInstallDir.Substring(MyOverallGlobals.passedInstallDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedInstallDir = MyOverallGlobals.passedInstallDir + "\\";
                        }
                        MyOverallGlobals.boolpassedInstallDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/SYNCDIR="))
                {
                    if (item.Length > ("/SYNCDIR=").Length)
                    {
                        MyOverallGlobals.passedSyncDir = item.Substring(9);
                        if (MyOverallGlobals.passedSyncDir.Substring(MyOverallGlobals.passedSyncDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedSyncDir = MyOverallGlobals.passedSyncDir + "\\";
                        }
                        MyOverallGlobals.boolpassedSyncDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/BOOLDEFINECUSTOMCONFIG="))
                {
                    if (item.Length > ("/BOOLDEFINECUSTOMCONFIG=").Length)
                    {
                        // Boolean switches treat only TRUE, in any case, as true. Any other
                        // non-empty text, such as "yes" or "1", sets false but still marks the
                        // switch as passed.
                        string s = item.Substring(24);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedDefineCustom = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedDefineCustom = false;
                        }
                        MyOverallGlobals.boolpassedDefineCustom = true;
                    }
                }
                else if (item.ToUpper().Contains("/CUSTOMCONFIGDIR="))
                {
                    if (item.Length > ("/CUSTOMCONFIGDIR=").Length)
                    {
                        MyOverallGlobals.passedCustomDir = item.Substring(17);
                        if (MyOverallGlobals.passedCustomDir.Substring(MyOverallGlobals.passedCustomDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedCustomDir = MyOverallGlobals.passedCustomDir + "\\";
                        }
                        MyOverallGlobals.boolpassedCustomDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/BOOLDEFINEORG="))
                {
                    if (item.Length > ("/BOOLDEFINEORG=").Length)
                    {
                        string s = item.Substring(15);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedDefineOrg = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedDefineOrg = false;
                        }
                        MyOverallGlobals.boolpassedDefineOrg = true;
                    }
                }
                else if (item.ToUpper().Contains("/ORGDIR="))
                {
                    if (item.Length > ("/ORGDIR=").Length)
                    {
                        MyOverallGlobals.passedOrgDir = item.Substring(8);
                        if (MyOverallGlobals.passedOrgDir.Substring(MyOverallGlobals.passedOrgDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedOrgDir = MyOverallGlobals.passedOrgDir + "\\";
                        }
                        MyOverallGlobals.boolpassedOrgDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/BOOLGAOPTIN="))
                {
                    if (item.Length > ("/BOOLGAOPTIN=").Length)
                    {
                        string s = item.Substring(13);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedGAOptIn = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedGAOptIn = false;
                        }
                        MyOverallGlobals.boolpassedGAOptIn = true;
                    }
                }
                else if (item.ToUpper().Contains("/BOOLAGREEMENT="))
                {
                    if (item.Length > ("/BOOLAGREEMENT=").Length)
                    {
                        string s = item.Substring(15);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedAgreement = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedAgreement = false;
                        }
                        MyOverallGlobals.boolpassedAgreement = true;
                    }
                }
                else if (item.ToUpper().Contains("/PURGESYNCDATA="))
                {
                    if (item.Length > ("/PURGESYNCDATA=").Length)
                    {
                        // The purge, remove-config and new-workspace switches have no bool… flag.
                        // Their passed fields are copied straight into the defaults later, so when
                        // the switch is absent the default is whatever initial value the field
                        // holds.
                        string s = item.Substring(15);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedPurgeSync = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedPurgeSync = false;
                        }
                    }
                }
                else if (item.ToUpper().Contains("/REMOVECFG="))
                {
                    if (item.Length > ("/REMOVECFG=").Length)
                    {
                        string s = item.Substring(11);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedRemovecfg = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedRemovecfg = false;
                        }
                    }
                }
                else if (item.ToUpper().Contains("/ORDVERSION="))
                {
                    if (item.Length > ("/ORDVERSION=").Length)
                    {
                        // The version, template-directory and PW credential values are stored as
                        // given, without the trailing-backslash step used for the directory
                        // switches.
                        MyOverallGlobals.passedORDVersion = item.Substring(12);
                        MyOverallGlobals.boolpassedORDVersion = true;
                    }
                }
                else if (item.ToUpper().Contains("/NEWMW="))
                {
                    if (item.Length > ("/NEWMW=").Length)
                    {
                        string s = item.Substring(7);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passednewMW = true;
                        }
                        else
                        {
                            MyOverallGlobals.passednewMW = false;
                        }
                    }
                }
                else if (item.ToUpper().Contains("/SETTEMPLATEWORKSETDIR="))
                {
                    if (item.Length > ("/SETTEMPLATEWORKSETDIR=").Length)
                    {
                        // 23 is the length of "/SETTEMPLATEWORKSETDIR=".
                        // boolpassedSetWorkSetTemplatesDir becomes true whether the value is TRUE
                        // or FALSE, and the templates logic below tests that flag, not the value.
                        string s = item.Substring(23);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedSetWorkSetTemplatesDir = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedSetWorkSetTemplatesDir = false;
                        }
                        MyOverallGlobals.boolpassedSetWorkSetTemplatesDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/CADDDIR="))
                {
                    if (item.Length > ("/CADDDIR=").Length)
                    {
                        MyOverallGlobals.passedCADDDir = item.Substring(9);
                        if (MyOverallGlobals.passedCADDDir.Substring(MyOverallGlobals.passedCADDDir.Length - 1, 1) != "\\")
                        {
                            MyOverallGlobals.passedCADDDir = MyOverallGlobals.passedCADDDir + "\\";
                        }
                        MyOverallGlobals.boolpassedCADDDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/TEMPLATEWORKSETDIR="))
                {
                    if (item.Length > ("/TEMPLATEWORKSETDIR=").Length)
                    {
                        // 20 is the length of "/TEMPLATEWORKSETDIR=". This switch does not match
                        // the /WORKSETDIR= branch because "WORKSETDIR" here is preceded by "E",
                        // not by a slash.
                        MyOverallGlobals.passedWorkSetTemplatesDir = item.Substring(20);
                        MyOverallGlobals.boolpassedWorkSetTemplatesDir = true;
                    }
                }
                else if (item.ToUpper().Contains("/PWDSNAME="))
                {
                    if (item.Length > ("/PWDSNAME=").Length)
                    {
                        MyOverallGlobals.passedpwDSName = item.Substring(10);
                        MyOverallGlobals.boolpassedpwDSName = true;
                    }
                }
                else if (item.ToUpper().Contains("/PWUSERNAME="))
                {
                    if (item.Length > ("/PWUSERNAME=").Length)
                    {
                        MyOverallGlobals.passedpwUserName = item.Substring(12);
                        MyOverallGlobals.boolpassedpwUserName = true;
                    }
                }
                else if (item.ToUpper().Contains("/PWUSERPASSWORD="))
                {
                    if (item.Length > ("/PWUSERPASSWORD=").Length)
                    {
                        MyOverallGlobals.passedpwUserPassword = item.Substring(16);
                        MyOverallGlobals.boolpassedpwUserPassword = true;
                    }
                }
                else if (item.ToUpper().Contains("/BOOLADDINSTALL="))
                {
                    if (item.Length > ("/BOOLADDINSTALL=").Length)
                    {
                        string s = item.Substring(16);
                        if (s.ToUpper() == "TRUE")
                        {
                            MyOverallGlobals.passedAdditionalInstall = true;
                        }
                        else
                        {
                            MyOverallGlobals.passedAdditionalInstall = false;
                        }
                        MyOverallGlobals.boolpassedAdditionalInstall = true;
                    }
                }
            }

            // The console stays attached only in silent mode. An interactive run frees it before
            // any message box or window appears.
            if (!MyOverallGlobals.isSilent)
            {
                FreeConsole();
            }

            // Find Current Installed Version
            try
            {
                // Reads the program's uninstall entry through the 32-bit registry view. When the
                // key is missing, OpenSubKey returns null and GetValue then throws, and the catch
                // marks the program as not installed.
                using (RegistryKey regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))  // use registryview and hivepath to make this 32 bit
                using (RegistryKey sk1 = regkey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{" + MyOverallGlobals.ProgramGuid + "}"))
                {
                    // A missing DisplayVersion value comes back as "", and that empty string is
                    // what compareVersions receives.
                    MyOverallGlobals.curInstalledVersion = (String)sk1.GetValue("DisplayVersion", "");
                    MyOverallGlobals.updateStatus = Methods.compareVersions(MyOverallGlobals.curInstalledVersion, MyOverallGlobals.newestVersion);
                }
                // This is reached only when the key opened and compareVersions returned without
                // throwing. alreadyInstalled therefore means that an uninstall entry exists and
                // its version could be compared.
                MyOverallGlobals.alreadyInstalled = true;
            }
            catch (Exception)
            {
                MyOverallGlobals.alreadyInstalled = false;
            }

            if (shutdown == true)
            {
            }
            else
            {
                // An /INSTALL run on a machine that already has the entry is turned into an
                // update. The version check below therefore also governs re-installs.
                if (MyOverallGlobals.alreadyInstalled == true && MyOverallGlobals.runas == runasTypes.Install)
                {
                    MyOverallGlobals.runas = runasTypes.Update;
                }

                // check to make sure there is something to update
                if (MyOverallGlobals.runas == runasTypes.Update)
                {
                    // Only an installed version reported as Older than this build lets an update
                    // proceed. Any other status aborts with exit code 1.
                    if (MyOverallGlobals.updateStatus == updateStatusTypes.Older)
                    {
                    }
                    else
                    {
                        errmsg = "The installed version is newer or equal to this version, Nothing to update!";
                        if (MyOverallGlobals.isSilent)
                        {
                            Console.WriteLine("\n" + errmsg);
                            // Shutdown only requests the exit, and OnStartup keeps running
                            // afterwards. The shutdown flag is what stops the later stages.
                            Shutdown(1);
                            shutdown = true;
                        }
                        else
                        {
                            MessageBox.Show(errmsg);
                            Shutdown(1);
                            shutdown = true;
                        }
                    }
                }
            }

            if (shutdown == true)
            {
            }
            else
            {
                //If no program found, exit program
                if (MyOverallGlobals.alreadyInstalled == false && MyOverallGlobals.runas == runasTypes.Uninstall)
                {
                    // An uninstall needs the uninstall entry found above. Without it, the run
                    // aborts before the administrator check.
                    errmsg = "No program found to uninstall, Process Aborted!";
                    if (MyOverallGlobals.isSilent)
                    {
                        Console.WriteLine("\n" + errmsg);
                        Shutdown(1);
                        shutdown = true;
                    }
                    else
                    {
                        MessageBox.Show(errmsg);
                        Shutdown(1);
                        shutdown = true;
                    }
                }
            }

            if (shutdown == true)
            {
            }
            else
            {
                // check UAC is set to Administrator
                MyOverallGlobals.isAdmin = Methods.IsRunAsAdmin();

                // Without Windows administrator rights, a silent run aborts. An interactive run
                // restarts itself elevated, and this instance then exits.
                if (MyOverallGlobals.isAdmin == false)
                {
                    if (MyOverallGlobals.isSilent)
                    {
                        errmsg = "This program must be run as an administrator! Process Aborted!";
                        Console.WriteLine("\n" + errmsg);
                        Shutdown(1);
                        shutdown = true;
                    }
                    else
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        startInfo.UseShellExecute = true;
                        startInfo.WorkingDirectory = Environment.CurrentDirectory;
                        startInfo.Arguments = passedCommandline;
                        // CodeBase gives the entry assembly's location in URI form, which the
                        // shell start below accepts as the program to run.
                        startInfo.FileName = Assembly.GetEntryAssembly().CodeBase;
                        // With UseShellExecute, the "runas" verb asks Windows to start the new
                        // copy elevated, which shows the UAC prompt.
                        startInfo.Verb = "runas";
                        try
                        {
                            // On success, the elevated copy takes over with the same switches, and
                            // this instance exits with code 0.
                            Process.Start(startInfo);
                            shutdown = true;
                            Current.Shutdown();
                        }
                        catch (Exception)
                        {
                            // Process.Start throws when the elevation prompt is declined or the
                            // start fails. Either case ends the run with exit code 1.
                            MessageBox.Show("This program must be run as an administrator! Process Aborted!");
                            Shutdown(1);
                            shutdown = true;
                        }
                    }
                }
            }

            if (shutdown == true)
            {
            }
            else
            {
                // handle pw dsname first
                if (MyOverallGlobals.boolpassedpwDSName == true)
                {
                    // The PW datasource, user name and password fall back to "" when not passed.
                    // They are set before the login attempts below.
                    MyOverallGlobals.defaultpwDSName = MyOverallGlobals.passedpwDSName;
                }
                else
                {
                    MyOverallGlobals.defaultpwDSName = "";
                }

                // handle pw username second
                if (MyOverallGlobals.boolpassedpwUserName == true)
                {
                    MyOverallGlobals.defaultpwUserName = MyOverallGlobals.passedpwUserName;
                }
                else
                {
                    MyOverallGlobals.defaultpwUserName = "";
                }

                // handle pw password third
                if (MyOverallGlobals.boolpassedpwUserPassword == true)
                {
                    MyOverallGlobals.defaultpwUserPassword = MyOverallGlobals.passedpwUserPassword;
                }
                else
                {
                    MyOverallGlobals.defaultpwUserPassword = "";
                }

                // make sure admin is logged into projectwise
                MyOverallGlobals.isAdmin = Methods.logintoPWSilent();
                // isAdmin is reused here to hold the PW login result. This replaces the Windows
                // administrator result stored by the previous stage.
                if (MyOverallGlobals.isAdmin == false)
                {
                    if (MyOverallGlobals.isSilent)
                    {
                        errmsg = "You MUST login to Projectwise with an administrator account! Process Aborted!";
                        Console.WriteLine("\n" + errmsg);
                        Shutdown(1);
                        shutdown = true;
                    }
                    else
                    {
                        // An interactive run gets a second attempt through logintoPW with
                        // IntPtr.Zero. The run aborts only if that attempt also returns false.
                        MyOverallGlobals.isAdmin = Methods.logintoPW(IntPtr.Zero);
                        if (MyOverallGlobals.isAdmin == true)
                        {
                            // do nothing
                        }
                        else
                        {
                            MessageBox.Show("You MUST login to Projectwise with an administrator account! Process Aborted!");
                            Shutdown(1);
                            shutdown = true;
                        }
                    }
                }
                // This block sits in the same stage as the login and does not test shutdown. The
                // datasource name it reads replaces any value passed with /PWDSNAME.
                if (MyOverallGlobals.isPWLogedIn == true)
                {
                    // The StringBuilder capacity and the length passed to
                    // aaApi_GetActiveDatasourceName are both 1024, so the two must change
                    // together.
                    StringBuilder sb = new StringBuilder(1024);
                    int useLength = 1024;
                    // A false return aborts with code 1 in both modes. Every default PW path built
                    // later embeds this datasource name.
                    if (PWWrappers.aaApi_GetActiveDatasourceName(sb, useLength))
                    {
                        MyOverallGlobals.defaultpwDSName = sb.ToString();
                    }
                    else
                    {
                        errmsg = "Failed to obtain Active Datasource Name! Process Aborted!";
                        if (MyOverallGlobals.isSilent)
                        {
                            Console.WriteLine("\n" + errmsg);
                        }
                        else
                        {
                            MessageBox.Show(errmsg);
                        }
                        Shutdown(1);
                        shutdown = true;
                    }
                }
            }

            if (shutdown == true)
            {
            }
            else
            {
                // Get Microstation update path and pw workspace data
                try
                {
                    // The ORD and MSC lookups use the 64-bit registry view. Any failure is
                    // swallowed, for example a missing key that makes GetValue throw, and
                    // isORDinstalled or isMSCinstalled then keeps its earlier value.
                    RegistryKey regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);  // looks like we have to differentiate between 32bit and 64
                    RegistryKey openCADDkey = regkey.OpenSubKey(@"SOFTWARE\Bentley\OpenRoadsDesigner\{D11A86DD-FF26-4139-9C79-C1ABB4C8B5BF}");
                    MyOverallGlobals.ORDinstalledconfigloc = (String)openCADDkey.GetValue("ConfigurationPath", "");
                    MyOverallGlobals.ORDinstalledVersion = (String)openCADDkey.GetValue("Version", "");
                    // The installed flag is set only after both ConfigurationPath and Version were
                    // read.
                    MyOverallGlobals.isORDinstalled = true;
                }
                catch (Exception)
                {
                }
                try
                {
                    RegistryKey regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);  // looks like we have to differentiate between 32bit and 64
                    RegistryKey opencondot = regkey.OpenSubKey(@"SOFTWARE\Bentley\MicroStation\{39949BF5-7E21-4A7B-A640-6E7199B7D588}");
                    MyOverallGlobals.MSCinstalledconfigloc = (String)opencondot.GetValue("ConfigurationPath", "");
                    MyOverallGlobals.MSCinstalledVersion = (String)opencondot.GetValue("Version", "");
                    MyOverallGlobals.isMSCinstalled = true;
                }
                catch (Exception)
                {
                }

                //Find registry install dir
                try
                {
                    // The installer's own settings key is read through the 32-bit view, matching
                    // the uninstall-entry lookup.
                    RegistryKey regkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);  // use registryview and hivepath to make this 32 bit
                    RegistryKey sk1 = regkey.OpenSubKey(@"SOFTWARE\NorleLor\CADD\Connect\NorleLorCADDStandardsInstaller_PW");

                    MyOverallGlobals.regInstallDir = (String)sk1.GetValue("installDir", "");
                    // A missing value comes back as "", which leaves the found flag false. The
                    // defaults below then fall back to the built-in paths.
                    if (MyOverallGlobals.regInstallDir != "")
                    {
                        MyOverallGlobals.foundregInstallDir = true;
                    }
                    MyOverallGlobals.regSyncMetaDataDir = (String)sk1.GetValue("SyncFilesDir", "");
                    if (MyOverallGlobals.regSyncMetaDataDir != "")
                    {
                        MyOverallGlobals.foundregSyncMetaDataDir = true;
                    }
                    // Close is skipped when an earlier line throws. The bare catch swallows every
                    // failure of this lookup.
                    sk1.Close();
                }
                catch
                {
                }

                //Find registry worksettemplatesdir
                try
                {
                    // the PWSetting 144 is the Paths->WorkSets->Templates Directory from the user PW MeS file.  PW user must have this filled in correctly for us to get the path
                    Int32 getPWSetting = PWWrappers.aaApi_GetNumericSetting((int)PWConstants.GlobalSettingRequestType.GLOBALSET_WORKSETFOLDER);
                    //Get the folder address from its folder id
                    MyOverallGlobals.regWorkSetTemplatesDir = PWHelpers.getPWFolderAddress(getPWSetting) + "\\";
                    // A backslash is appended to the folder address, so an empty address becomes a
                    // lone backslash and is treated as unset. A real address such as
                    // "pw:\\DS1\Templates" becomes found as "pw:\\DS1\Templates\".
                    if (MyOverallGlobals.regWorkSetTemplatesDir == "\\")
                    {
                        MyOverallGlobals.foundregWorkSetTemplatesDir = false;
                        // "Not Set" is only a display value. Because foundregWorkSetTemplatesDir
                        // is false, the templates logic below never uses regWorkSetTemplatesDir as
                        // the default in this case.
                        MyOverallGlobals.regWorkSetTemplatesDir = "Not Set";
                    }
                    else
                    {
                        MyOverallGlobals.foundregWorkSetTemplatesDir = true;
                    }
                }
                catch
                {
                }

                // work space dir
                if (MyOverallGlobals.boolpassedWorkSpaceDir == true)
                {
                    MyOverallGlobals.defaultWorkSpaceDir = MyOverallGlobals.passedWorkSpaceDir;
                }
                else
                {
                    // The default is built from the datasource name. For example, defaultpwDSName
                    // "DS1" gives
                    // pw:\\DS1\Documents\Standards\CADDStandards\CONNECT_Config\WorkSpaces\SOLRIMEX\.
                    MyOverallGlobals.defaultWorkSpaceDir = "pw:\\\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Standards\\CADDStandards\\CONNECT_Config\\WorkSpaces\\SOLRIMEX\\";
                }

                // work set dir
                if (MyOverallGlobals.boolpassedWorkSetDir == true)
                {
                    MyOverallGlobals.defaultWorkSetDir = MyOverallGlobals.passedWorkSetDir;
                }
                else
                {
                    // The verbatim @"pw:\\" is the same two backslashes as the escaped "pw:\\\\"
                    // used in the workspace default.
                    MyOverallGlobals.defaultWorkSetDir = @"pw:\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Projects\\";
                }

                // install dir
                if (MyOverallGlobals.boolpassedInstallDir == true)
                {
                    MyOverallGlobals.defaultInstallDir = MyOverallGlobals.passedInstallDir;
                }
                else
                {
                    // The install directory is chosen in this order: the passed switch, then the
                    // registry value left by an earlier install, then the fixed Program Files
                    // path.
                    if (MyOverallGlobals.foundregInstallDir == true)
                    {
                        MyOverallGlobals.defaultInstallDir = MyOverallGlobals.regInstallDir;
                    }
                    else
                    {
                        MyOverallGlobals.defaultInstallDir = @"C:\Program Files (x86)\OhioDOT\OhioDOTCADDStandardsInstaller_PW\";
                    }
                }

                // sync metadata dir
                if (MyOverallGlobals.boolpassedSyncDir == true)
                {
                    MyOverallGlobals.defaultSyncDir = MyOverallGlobals.passedSyncDir;
                }
                else
                {
                    // The sync metadata directory follows the same order: passed value, then
                    // registry value, then the fixed ProgramData path.
                    if (MyOverallGlobals.foundregSyncMetaDataDir == true)
                    {
                        MyOverallGlobals.defaultSyncDir = MyOverallGlobals.regSyncMetaDataDir;
                    }
                    else
                    {
                        MyOverallGlobals.defaultSyncDir = @"C:\ProgramData\NorleLor\OhioDOTCADDStandardsInstaller_PW\SyncFiles\";
                    }
                }

                // define custom config
                MyOverallGlobals.defaultDefineCustom = true; // force true

                // custom config dir
                if (MyOverallGlobals.boolpassedCustomDir == true)
                {
                    // The /BOOLDEFINECUSTOMCONFIG= value parsed earlier never reaches
                    // defaultDefineCustom, which is forced true just above. Only the custom
                    // directory itself can be overridden.
                    MyOverallGlobals.defaultCustomDir = MyOverallGlobals.passedCustomDir;
                }
                else
                {
                    MyOverallGlobals.defaultCustomDir = @"PW:\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Standards\\CADDStandards\\CONNECT_Config\\";
                }

                // define org dir
                if (MyOverallGlobals.boolpassedDefineOrg == true)
                {
                    // defaultDefineOrg changes only when /BOOLDEFINEORG= was passed; otherwise it
                    // keeps its initial value. The GA and agreement defaults below instead get
                    // explicit fallbacks.
                    MyOverallGlobals.defaultDefineOrg = MyOverallGlobals.passedDefineOrg;
                }
                // org dir
                if (MyOverallGlobals.boolpassedOrgDir == true)
                {
                    MyOverallGlobals.defaultOrgDir = MyOverallGlobals.passedOrgDir;
                }
                else
                {
                    MyOverallGlobals.defaultOrgDir = @"PW:\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Standards\\CADDStandards\\CONNECT_Config\\Organization\\";
                }

                // ga opt in
                if (MyOverallGlobals.boolpassedGAOptIn == true)
                {
                    MyOverallGlobals.defaultGAOptIn = MyOverallGlobals.passedGAOptIn;
                }
                else
                {
                    // GA opt-in defaults to true when not passed, while the agreement below
                    // defaults to false.
                    MyOverallGlobals.defaultGAOptIn = true;
                }

                // agreement
                if (MyOverallGlobals.boolpassedAgreement == true)
                {
                    MyOverallGlobals.defaultAgreement = MyOverallGlobals.passedAgreement;
                }
                else
                {
                    MyOverallGlobals.defaultAgreement = false;
                }

                // purge sync
                MyOverallGlobals.defaultPurgeSync = MyOverallGlobals.passedPurgeSync;

                // new managed workspace
                MyOverallGlobals.defaultsnewMW = MyOverallGlobals.passednewMW;

                // remove cfg
                MyOverallGlobals.defaultRemovecfg = MyOverallGlobals.passedRemovecfg;

                // do not override worksettemplates by default because we don't want all workspaces to use same template
                // but do when found to be set already
                MyOverallGlobals.defaultSetWorkSetTemplatesDir = MyOverallGlobals.passedSetWorkSetTemplatesDir;

                // When the PW templates setting was not found, the passed directory is used if
                // given. Otherwise the built default is used and also copied into
                // passedWorkSetTemplatesDir.
                if (MyOverallGlobals.foundregWorkSetTemplatesDir == false)
                {
                    if (MyOverallGlobals.boolpassedWorkSetTemplatesDir == true)
                    {
                        MyOverallGlobals.defaultWorkSetTemplatesDir = MyOverallGlobals.passedWorkSetTemplatesDir;
                    }
                    else
                    {
                        MyOverallGlobals.defaultWorkSetTemplatesDir = @"PW:\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Standards\\ProjectWiseTemplates\\";
                        MyOverallGlobals.passedWorkSetTemplatesDir = MyOverallGlobals.defaultWorkSetTemplatesDir; // pass the default up to the settemplatedir level
                    }
                }
                else  // WorkSetTemplatesDir was already found to be set.  If passed values are not specified, set it.  If passed value is specified, then pass it up to settemplate level.
                {
                    // When the setting already exists, a passed directory overrides it only if
                    // /SETTEMPLATEWORKSETDIR= was also given, with either value. Passing only
                    // /TEMPLATEWORKSETDIR=pw:\\X keeps the registry path as the default.
                    if (MyOverallGlobals.boolpassedSetWorkSetTemplatesDir == true && MyOverallGlobals.boolpassedWorkSetTemplatesDir == true) // both are passed in as true
                    {
                        MyOverallGlobals.defaultWorkSetTemplatesDir = MyOverallGlobals.passedWorkSetTemplatesDir;
                    }
                    else
                    {
                        MyOverallGlobals.defaultWorkSetTemplatesDir = MyOverallGlobals.regWorkSetTemplatesDir;
                    }

                    // Without a passed directory, passedWorkSetTemplatesDir is filled with the
                    // chosen default. After this stage it therefore holds either the passed path
                    // or the default in every case.
                    if (MyOverallGlobals.boolpassedWorkSetTemplatesDir == false)
                    {
                        MyOverallGlobals.passedWorkSetTemplatesDir = MyOverallGlobals.defaultWorkSetTemplatesDir; // pass the default up to the settemplatedir level
                    }
                }

                // set cadd dir
                if (MyOverallGlobals.boolpassedCADDDir == true)
                {
                    MyOverallGlobals.defaultCADDDir = MyOverallGlobals.passedCADDDir;
                }
                else
                {
                    MyOverallGlobals.defaultCADDDir = @"PW:\\" + MyOverallGlobals.defaultpwDSName + "\\Documents\\Standards\\CADD Standards\\";
                }

                // additional install dir
                if (MyOverallGlobals.boolpassedAdditionalInstall == true)
                {
                    // Like the org flag, defaultAdditionalInstall is overwritten only when the
                    // switch was passed.
                    MyOverallGlobals.defaultAdditionalInstall = MyOverallGlobals.passedAdditionalInstall;
                }
            }

            if (shutdown == true)
            {
            }
            else
            {

                // Get Version List and set default version based on parameters passed.
                bool boolgotversions = Methods.getAvailableVersions("ftp://ftp.caddsync.example/pub/CADD/CADDSync/SOLRIMEX/AvailableVersions.txt");

                // VersionList is filled by getAvailableVersions when it returns true.
                if (boolgotversions == true)
                {
                    if (MyOverallGlobals.boolpassedORDVersion == true)
                    {
                        // A passed version must equal a DisplayVersion exactly, including case.
                        // Otherwise, as when no version is passed, the default becomes
                        // "Most_Current".
                        if (MyOverallGlobals.VersionList.Exists(x => x.DisplayVersion == MyOverallGlobals.passedORDVersion))
                        {
                            MyOverallGlobals.defaultORDVersion = MyOverallGlobals.passedORDVersion;
                        }
                        else
                        {
                            MyOverallGlobals.defaultORDVersion = "Most_Current";
                        }
                    }
                    else
                    {
                        MyOverallGlobals.defaultORDVersion = "Most_Current";
                    }
                }
                else
                {
                    // When the list cannot be read, it is reset to a single "Most_Current" entry
                    // with VersionNum 0.0. This keeps one selectable entry that matches the
                    // default.
                    MyOverallGlobals.VersionList.Clear();
                    MyOverallGlobals.VersionList.Add(new Version { DisplayVersion = "Most_Current", VersionNum = 0.0 });
                    MyOverallGlobals.defaultORDVersion = "Most_Current";
                }
            }

            if (shutdown == false)
            {

                // Reached only when no stage set shutdown. Silent branches run the job directly
                // and exit with its result, while interactive branches leave the work to the main
                // window.
                if (MyOverallGlobals.runas == runasTypes.Install)  // must specify install as a parameter to force install.
                {
                    if (MyOverallGlobals.isSilent)
                    {
                        Console.WriteLine("\n Installing...");
                        // install() reports through a string, and exit code 0 requires that string
                        // to end with "Program Successfully Installed!". Any other result gives 1,
                        // and strResults is printed either way.
                        int exitCode = Methods.install().EndsWith("Program Successfully Installed!") ? 0 : 1;
                        Console.WriteLine(MyOverallGlobals.strResults);
                        Shutdown(exitCode);
                    }
                    else
                    {
                        // Setting StartupUri here still works because WPF opens that window after
                        // OnStartup returns. OnMainWindowClose then ends the application when that
                        // window closes.
                        ShutdownMode = ShutdownMode.OnMainWindowClose;
                        StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
                    }
                }
                else if (MyOverallGlobals.runas == runasTypes.Update)
                {
                    if (MyOverallGlobals.isSilent)
                    {
                        Console.WriteLine("\n Updating...");
                        // update() returns a bool, and true maps to exit code 0.
                        int exitCode = Methods.update() ? 0 : 1;
                        Console.WriteLine(MyOverallGlobals.strResults);
                        Shutdown(exitCode);
                    }
                    else
                    {
                        ShutdownMode = ShutdownMode.OnMainWindowClose;
                        StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
                    }
                }
                else  // just assume it's been asked to uninstall
                {
                    // Any runas other than Install or Update lands here. Uninstall uses the
                    // directories read from the registry, replacing any passed or default install
                    // and sync directories.
                    MyOverallGlobals.defaultInstallDir = MyOverallGlobals.regInstallDir;
                    MyOverallGlobals.defaultSyncDir = MyOverallGlobals.regSyncMetaDataDir;

                    if (MyOverallGlobals.isSilent)
                    {
                        Console.WriteLine("\n Uninstalling...");
                        // uninstall() returns a bool, and its result sets the exit code after
                        // strResults is printed.
                        int exitCode = Methods.uninstall() ? 0 : 1;
                        Console.WriteLine(MyOverallGlobals.strResults);
                        Shutdown(exitCode);
                    }
                    else
                    {
                        ShutdownMode = ShutdownMode.OnMainWindowClose;
                        StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
                    }
                }
            }
        }
    }
}
