/*
 * Fills the agreement box from an embedded RTF file when the page initializes, then makes each
 * hyperlink in it open outside the installer. The acceptance checkbox starts from the shared
 * defaultAgreement value in MyOverallGlobals. Its Checked and Unchecked handlers switch the Next
 * button of the shared MainWindow.AppWindow on and off.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Navigation;
using static CONNECT_Installer_PW.MainWindow;
using static CONNECT_Installer_PW.MyOverallGlobals;

namespace CONNECT_Installer_PW.Pages
{
    /// <summary>
    /// Interaction logic for Agreement.xaml
    /// </summary>
    public partial class Agreement : Page
    {
        public Agreement()
        {
            InitializeComponent();
        }

        private void Page_Initialized(object sender, EventArgs e)
        {
           //load agreement
            TextRange range = new TextRange(rtfAgreement.Document.ContentStart, rtfAgreement.Document.ContentEnd);
            var assembly = Assembly.GetExecutingAssembly();
            // Must match the embedded file's namespace path; a wrong name gives a null stream, and
            // Load then fails.
            var resourceName = "CONNECT_Installer_PW.EmbeddedFiles.Agreement.rtf";
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                range.Load(stream, DataFormats.Rtf);
            }

            var FlowDoc = rtfAgreement.Document;
            // Walks every context position up to the document end; GetNextContextPosition returns
            // null past the last position, which also ends the loop.
            for (var pointer = FlowDoc.ContentStart; pointer != null && pointer.CompareTo(FlowDoc.ContentEnd) <= 0; pointer = pointer.GetNextContextPosition(LogicalDirection.Forward))
            {
                // Acting only at closing positions means each hyperlink is met once, so its
                // RequestNavigate handler is attached once rather than at every position inside
                // it.
                if (pointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.ElementEnd)
                {

                    if (pointer.Parent is Hyperlink)
                        (pointer.Parent as Hyperlink).RequestNavigate += HandleRequestNavigate;
                }
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on each Loaded, so the box is reset to the shared default whenever the page is
            // shown again.
            checkBoxAgreement.IsChecked = MyOverallGlobals.defaultAgreement;
        }

        private void HandleRequestNavigate(Object sender, RequestNavigateEventArgs args)
        {

            // Hands the URI string to the shell, which opens it with the system's default handler.
            Process.Start(args.Uri.ToString());

        }

        private void checkBox_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow.AppWindow.btnNext.IsEnabled = true;

        }

        private void checkBox_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow.AppWindow.btnNext.IsEnabled = false;
        }
    }
}
