/*
 * Inserts the newest version number into the page's message on Loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CONNECT_Installer_PW.Pages
{
    /// <summary>
    /// Description for Update.
    /// </summary>
    public partial class Update : Page
    {
        public Update()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // With newestVersion "X", "version." becomes "version X."; no "version." remains, so a
            // repeated Loaded changes nothing.
            textBlock1.Text = textBlock1.Text.Replace(@"version.", @"version " + MyOverallGlobals.newestVersion + @".");
        }
    }
}
