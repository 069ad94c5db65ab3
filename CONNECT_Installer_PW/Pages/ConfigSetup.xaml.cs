/*
 * Collects the configuration directories for the installer. On each Loaded, the radio buttons,
 * checkboxes and text boxes are filled from defaults held in MyOverallGlobals. Each browse handler
 * passes the hosting window's handle to Methods.selectPWFolder and writes a non-null result into
 * its text box. The option controls show or hide gridCADD and gridOrg. The template checkbox swaps
 * the template text box between the browsed path kept in passedWorkSetTemplatesDir and the
 * registry value. Apart from that template path, paths chosen here are kept only in the text
 * boxes.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using static CONNECT_Installer_PW.MyOverallGlobals;

namespace CONNECT_Installer_PW.Pages
{
    /// <summary>
    /// Interaction logic for ConfigSetup.xaml
    /// </summary>
    public partial class ConfigSetup : Page
    {
        public ConfigSetup()
        {
            InitializeComponent();
        }

        private void Page_Initialized(object sender, EventArgs e)
        {

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //Define radio buttons
            if (MyOverallGlobals.defaultsnewMW)
            {
                optNewSetUp.IsChecked = true;
                optExistingSetUp.IsChecked = false;
            }
            else
            {
                optExistingSetUp.IsChecked = true;
                optNewSetUp.IsChecked = false;
            }

            //Define Set Template button checkedness
            if(defaultSetWorkSetTemplatesDir)
            {
                chkboxSetTemplate.IsChecked = true;
            }
            else
            {
                chkboxSetTemplate.IsChecked = false;
            }
            

            //Define Customization button
            if (defaultDefineCustom == true)
            {
                // Only the true case is handled; with defaultDefineCustom false, the checkbox
                // keeps whatever state it already has.
                checkBox_Custom.IsChecked = true;
            }

            txtCustomDir.Text = defaultCustomDir;

            //Define Organization button
            if (defaultDefineOrg == true)
            {
                // Same pattern as above; gridOrg visibility itself changes only through the Org
                // checkbox's Checked and Unchecked handlers.
                checkBox_Org.IsChecked = true;
            }

            txtCADDir.Text = defaultCADDDir;
            txtOrgDir.Text = defaultOrgDir;
            txtWorkSpace.Text = defaultWorkSpaceDir;
            txtWorkSet.Text = defaultWorkSetDir;
            // This runs after the template checkbox is set above, so it replaces any text that
            // checkbox's Checked handler wrote into the box.
            txtWorkSetTemplate.Text = defaultWorkSetTemplatesDir;

            // Without a found registry value, the user cannot toggle the template option, and the
            // checked state set above stays as it is.
            if(foundregWorkSetTemplatesDir == false)
            {
                chkboxSetTemplate.IsEnabled = false;
            }
        }

        private void optNewSetUp_Checked(object sender, RoutedEventArgs e)
        {
            // Hidden, unlike Collapsed, keeps the grid's layout space, so the rest of the page
            // does not shift when it toggles.
            gridCADD.Visibility = Visibility.Visible;
        }

        private void optExistingSetUp_Checked(object sender, RoutedEventArgs e)
        {
            gridCADD.Visibility = Visibility.Hidden;
        }

        private void btnCADDDir_Click(object sender, RoutedEventArgs e)
        {
            // The picker receives the page's hosting window handle; a null result returns early
            // and leaves the text box unchanged.
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;

            var dirname = Methods.selectPWFolder(WindowHandle, "Select Custom Configuration Directory");
            if (dirname == null) return;

            txtCADDir.Text = dirname;
        }

        private void checkBox_Custom_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void checkBox_Custom_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void btnCustomDir_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;
            var dirname = Methods.selectPWFolder(WindowHandle, "Select Custom Configuration Directory");
            if (dirname == null) return;

            txtCustomDir.Text = dirname;
        }

        private void btnWorkSpace_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;

            var dirname = Methods.selectPWFolder(WindowHandle, "Select SOLRIMEX Workspace Directory");
            if (dirname == null) return;

            txtWorkSpace.Text = dirname;
        }

        private void btnWorkSet_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;

            var dirname = Methods.selectPWFolder(WindowHandle, "Select SOLRIMEX WorkSets Directory");
            if (dirname == null) return;

            txtWorkSet.Text = dirname;
        }

        private void btnOrgDir_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;

            var dirname = Methods.selectPWFolder(WindowHandle, "Select Organization Directory");
            if (dirname == null) return;

            txtOrgDir.Text = dirname;
        }

        private void btnWorkSetTemplate_Click(object sender, RoutedEventArgs e)
        {
            Window window = Window.GetWindow(this);
            WindowInteropHelper helper = new WindowInteropHelper(window);
            IntPtr WindowHandle = helper.Handle;

            var dirname = Methods.selectPWFolder(WindowHandle, "Select WorkArea Templates Directory");
            if (dirname == null) return;

            txtWorkSetTemplate.Text = dirname;
            // Stored globally so that unchecking and then rechecking the template option restores
            // this choice.
            MyOverallGlobals.passedWorkSetTemplatesDir = dirname;
        }

        private void checkBox_Org_Checked(object sender, RoutedEventArgs e)
        {
            gridOrg.Visibility = Visibility.Visible;
        }

        private void checkBox_Org_Unchecked(object sender, RoutedEventArgs e)
        {
            gridOrg.Visibility = Visibility.Hidden;
        }

        private void chkboxSetTemplate_Checked(object sender, RoutedEventArgs e)
        {
            btnWorkSetTemplate.IsEnabled = true;
            txtWorkSetTemplate.IsEnabled = true;
            // Restores the last browsed path; before any browse, it holds that field's initial
            // value.
            txtWorkSetTemplate.Text = MyOverallGlobals.passedWorkSetTemplatesDir;
        }

        private void chkboxSetTemplate_Unchecked(object sender, RoutedEventArgs e)
        {
            btnWorkSetTemplate.IsEnabled = false;
            txtWorkSetTemplate.IsEnabled = false;
            // When no registry value was found, the text is left as it is and is only disabled.
            if (MyOverallGlobals.foundregWorkSetTemplatesDir == true)
            {
                txtWorkSetTemplate.Text = MyOverallGlobals.regWorkSetTemplatesDir;
            }
            else
            {
            }
        }
    }
}
