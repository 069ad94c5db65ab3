/*
 * Drives the installer wizard inside one frame: Window_Loaded picks the first page from the run
 * mode, and each Next click looks at the page now shown to choose the next one. The Analytics and
 * ConfigSetup pages are kept in fields so that, on the last Install page, their controls can be
 * copied into the shared settings before install() runs. ShowResults runs the chosen job and
 * switches the wizard into a finished state in which Next closes the window.
 */
using System.Windows;
using System.Windows.Input;
using CONNECT_Installer_PW.Pages;

namespace CONNECT_Installer_PW
{
    /// <summary>
    /// The wizard: Install runs Agreement, Analytics, ConfigSetup, then install(); Update runs the Update page,
    /// then update(); Uninstall asks, then runs uninstall(). Each ends on the Final page.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by the constructor, so it points to the most recently constructed window.
        /// </summary>
        public static MainWindow AppWindow;

        /// <summary>
        /// Kept after navigating away, because the ConfigSetup step reads its opt-in box; set only
        /// when Next leaves the Agreement page.
        /// </summary>
        private Analytics analytics;
        private ConfigSetup configSetup;
        /// <summary>
        /// Becomes true in ShowResults; from then on Next closes the window instead of navigating.
        /// </summary>
        private bool finished;

        public MainWindow()
        {
            InitializeComponent();
            AppWindow = this;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (MyOverallGlobals.runas == runasTypes.Install)
            {
                btnNext.IsEnabled = false; // the agreement's check box enables it
                frame.Navigate(new Agreement());
            }
            else if (MyOverallGlobals.runas == runasTypes.Update)
            {
                frame.Navigate(new Update());
            }
            else
            {
                // Uninstall reuses the Final page as its confirmation; Next on it falls through to
                // the last branch of btnNext_Click.
                Final confirm = new Final();
                confirm.textBlock.Text = "NorleLor CADD Standards - PW will be uninstalled. Press Next to continue.";
                frame.Navigate(confirm);
            }
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (finished)
            {
                Close();
                return;
            }

            if (frame.Content is Agreement)
            {
                analytics = new Analytics();
                frame.Navigate(analytics);
            }
            else if (frame.Content is Analytics)
            {
                configSetup = new ConfigSetup();
                frame.Navigate(configSetup);
            }
            else if (frame.Content is ConfigSetup)
            {
                // IsChecked is a nullable bool, so comparing it to true turns an unset or
                // indeterminate box into false.
                MyOverallGlobals.defaultGAOptIn = analytics.OptIn.IsChecked == true;
                MyOverallGlobals.defaultsnewMW = configSetup.optNewSetUp.IsChecked == true;
                MyOverallGlobals.defaultCADDDir = configSetup.txtCADDir.Text;
                MyOverallGlobals.defaultDefineCustom = configSetup.checkBox_Custom.IsChecked == true;
                MyOverallGlobals.defaultCustomDir = configSetup.txtCustomDir.Text;
                MyOverallGlobals.defaultDefineOrg = configSetup.checkBox_Org.IsChecked == true;
                MyOverallGlobals.defaultOrgDir = configSetup.txtOrgDir.Text;
                MyOverallGlobals.defaultWorkSpaceDir = configSetup.txtWorkSpace.Text;
                MyOverallGlobals.defaultWorkSetDir = configSetup.txtWorkSet.Text;
                MyOverallGlobals.defaultSetWorkSetTemplatesDir = configSetup.chkboxSetTemplate.IsChecked == true;
                MyOverallGlobals.defaultWorkSetTemplatesDir = configSetup.txtWorkSetTemplate.Text;
                ShowResults("Install", () => Methods.install());
            }
            else if (frame.Content is Update)
            {
                ShowResults("Update", () => Methods.update());
            }
            else
            {
                ShowResults("Uninstall", () => Methods.uninstall());
            }
        }

        /// <summary>
        /// The wait cursor is cleared in finally even if the job throws; a throw still propagates,
        /// so the results page is then not shown.
        /// </summary>
        private void ShowResults(string job, System.Action run)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            try { run(); }
            finally { Mouse.OverrideCursor = null; }

            Final final = new Final();
            final.textBlock.Text = job + " results:";
            // Shows whatever the job left in strResults; the job's own return value is discarded
            // by the lambda.
            final.textResult.Text = MyOverallGlobals.strResults;
            frame.Navigate(final);
            finished = true;
            btnNext.Content = "Finish";
            btnNext.IsEnabled = true;
            btnCancel.IsEnabled = false;
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
