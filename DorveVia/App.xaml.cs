using System;
namespace DorveVia
{

    using Microsoft.Win32;
    using System.Windows;

    public partial class App : Application
    {

        /// <summary>
        /// Spaces outside double quotes split the line, and the quotes themselves are kept. For
        /// example, a "b c" d gives a, "b c" and d. Consecutive spaces give empty entries.
        /// </summary>
        public static string[] ParseArguments(string commandLine)
        {
            char[] parmChars = commandLine.ToCharArray();
            bool inQuotes = false;
            // Test parameter characters to determine whether they are within a quoted string.
            for (int index = 0; index < parmChars.Length; index++)
            {
                if (parmChars[index] == '"')
                    inQuotes = !inQuotes;
                if (!inQuotes && parmChars[index] == ' ')
                    parmChars[index] = '\n';
            }

            // Split the parameter array into strings based on the position of new lines. 
            return (new string(parmChars)).Split('\n');
        }

        /// <summary>
        /// Split always returns at least one element, so Length - 1 is never negative. The first
        /// token is the program path, and a quoted path containing spaces stays one token.
        /// </summary>
        public static string[] GetCommandlineArgs()
        {
            // Get the full command line and parse the individual arguments from it.
            string[] commandLineArgs = ParseArguments(Environment.CommandLine);

            // Create a new array for the results removing the first (which is the program itself).
            string[] args = new string[commandLineArgs.Length - 1];
            Array.Copy(commandLineArgs, 1, args, 0, args.Length);

            //strip off the beginning and trailing "'s out
            for (var i = 0; i <= args.Length - 1; i++)
            {
                // This removes every double quote in the argument, not only the outer ones.
                args[i] = args[i].Replace("\"", "");
            }
            return args;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            //this is to make sure the progress form is still shown when the main form is closed
            this.ShutdownMode = ShutdownMode.OnMainWindowClose;

            //get the AvailableVersions.txt settings
            bool result = Methods.getAvailableVersions(@"ftp://" + Globals.MyOverallGlobals.FTPDomain + Globals.MyOverallGlobals.FTPWorkSpaceLoc + "AvailableVersions.txt");
            if (result == false)
                Globals.MyOverallGlobals.AvailableVersions.Add(new Version() { DisplayVersion = "Most_Current", VersionNum = 0.0 });

            //figure whether silent or not
            string[] argumentList = GetCommandlineArgs();
            // Matching ignores case and uses Contains. The value, however, is taken after the
            // switch's length, so the switch must begin the argument.
            foreach (string Argument in argumentList)
            {
                if (Argument.ToUpper().Contains(@"/SILENT"))
                {
                    Globals.MyOverallGlobals.isSilent = true;
                }

                // Only one of these three switches is read per argument, but /SILENT is tested
                // separately and can share an argument with them.
                if (Argument.ToUpper().Contains(@"/SYNCFILESDIR="))
                {
                    // A switch with nothing after "=" leaves the value empty, as if it had not
                    // been passed.
                    if (Argument.Length > @"/SYNCFILESDIR=".Length)
                    {
                        Globals.MyOverallGlobals.passedSyncDir = Argument.Substring(@"/SYNCFILESDIR=".Length);
                        // This guarantees a trailing backslash so later code can append file names
                        // directly. For example, C:\Sync becomes C:\Sync\ and the log is read from
                        // C:\Sync\SyncLog.txt.
                        if (Globals.MyOverallGlobals.passedSyncDir.Substring(Globals.MyOverallGlobals.passedSyncDir.Length - 1, 1) == @"\")
                        {
                            //do nothing
                        }
                        else
                        {
                            Globals.MyOverallGlobals.passedSyncDir = Globals.MyOverallGlobals.passedSyncDir + @"\";
                        }

                    }
                }
                else if (Argument.ToUpper().Contains(@"/PWUSERNAME="))
                {
                    if (Argument.Length > @"/PWUSERNAME=".Length)
                    {
                        Globals.MyOverallGlobals.passedpwUserName = Argument.Substring(@"/PWUSERNAME=".Length);
                    }

                }
                else if (Argument.ToUpper().Contains(@"/PWUSERPASSWORD="))
                {
                    if (Argument.Length > @"/PWUSERPASSWORD=".Length)
                    {
                        Globals.MyOverallGlobals.passedpwUserPassword = Argument.Substring(@"/PWUSERPASSWORD=".Length);
                    }
                }
                else
                {
                    //do nothing
                }
            }


            //determine if appropriate setup has been done to run tool
            //try to retrieve values from registry

            if (Globals.MyOverallGlobals.passedSyncDir == "")
            {
                try
                {
                    // The registry is read only when no directory was passed. If the key is
                    // missing, aKey is null and the catch leaves regSyncDir empty. The 32-bit view
                    // is used.
                    using (RegistryKey lmkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
                    using (RegistryKey aKey = lmkey.OpenSubKey(@"SOFTWARE\NorleLor\CADD\Connect\NorleLorCADDStandardsInstaller_PW"))
                    {
                        Globals.MyOverallGlobals.regSyncDir = (String)aKey.GetValue("SyncFilesDir", "");
                    }
                }
                catch { }
            }

            //*Make sure to check that there are no sync files available in new DefaultSyncDir

            if (Globals.MyOverallGlobals.passedSyncDir != "")
            {
                Globals.MyOverallGlobals.defaultSyncDir = Globals.MyOverallGlobals.passedSyncDir;
            }
            else if (Globals.MyOverallGlobals.regSyncDir != "")
            {
                Globals.MyOverallGlobals.defaultSyncDir = Globals.MyOverallGlobals.regSyncDir;
            }
            else
            {
                Globals.MyOverallGlobals.showSetup = true;
                Globals.MyOverallGlobals.defaultSyncDir = "";
            }

            // This check runs even on an empty directory, and any failure forces setup.
            bool result1 = Methods.verifySyncFiles(Globals.MyOverallGlobals.defaultSyncDir);
            if (result1 == true)
            {
                //do nothing verifySyncFiles checks all files follow correct format based on naming
            }
            else
            {
                Globals.MyOverallGlobals.showSetup = true;
            }

            //always check if we can log in silently, this is to know if going silent or not
            //want to enable some error checking.
            var silentLoginSuccessfull = false;
            // A silent login is attempted only when setup is not needed. Otherwise it waits for
            // the form.
            if (!Globals.MyOverallGlobals.showSetup)
            {
                silentLoginSuccessfull = Methods.logintoPWSilent();
            }
            else
            {
                //do nothing yet, wait until the form comes up
            }

            //determine whether to run sync silently, unless SetUp is incorrect or the silent login fails

            if (Globals.MyOverallGlobals.isSilent)
            {
                // In silent mode no window opens. The process exits with 1 when setup is needed or
                // login fails, and with 0 or 1 from the sync or download result otherwise.
                if (Globals.MyOverallGlobals.showSetup || !silentLoginSuccessfull)
                {
                    Shutdown(1);
                }
                else
                {
                    // A true result here takes the sync path, matching the sync buttons MainWindow
                    // shows for true.
                    if (Methods.checkforInitialDownload())
                    {
                        Shutdown(Methods.runSync(null) ? 0 : 1);
                    }
                    else
                    {
                        Shutdown(Methods.runintialDownload(null) ? 0 : 1);
                    }
                }
            }
            else
            {
                // The main window is only set in interactive mode.
                StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            }
        }
    }
}
