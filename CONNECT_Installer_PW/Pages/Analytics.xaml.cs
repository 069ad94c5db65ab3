/*
 * Loads the analytics description from an embedded RTF file into rtfGA when the page initializes.
 * On each Loaded it sets the OptIn/OptOut pair from the shared defaultGAOptIn value. Clicking a
 * hyperlink opens its NavigateUri in an external process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using static CONNECT_Installer_PW.MyOverallGlobals;

namespace CONNECT_Installer_PW.Pages
{
    public partial class Analytics : Page
    {
        public Analytics()
        {
            InitializeComponent();
        }

        private void Page_Initialized(object sender, EventArgs e)
        {
           
            //load analytics description
            TextRange range = new TextRange(rtfGA.Document.ContentStart, rtfGA.Document.ContentEnd);
            var assembly = Assembly.GetExecutingAssembly();
            var resourceName = "CONNECT_Installer_PW.EmbeddedFiles.GADesc.rtf";
            
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                range.Load(stream, DataFormats.Rtf);
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both buttons are set explicitly, so exactly one is checked whatever state the page
            // started in.
            if (MyOverallGlobals.defaultGAOptIn == true)
            {
                OptIn.IsChecked = true;
                OptOut.IsChecked = false;
            }
            else
            {
                OptIn.IsChecked = false;
                OptOut.IsChecked = true;
            }
            
        }

        private void Hyperlink_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // The cast expects this handler to be attached only to Hyperlink elements; any other
            // sender throws InvalidCastException.
            Hyperlink link = (Hyperlink)sender;
            Process.Start(link.NavigateUri.ToString());
        }
    }
}
