/*
 * Shows the running assembly's version number, prefixed with Version, in the About window.
 */
using System.Windows;

namespace DorveVia
{
    public partial class About : Window
    {
        public About()
        {
            InitializeComponent();
            txtVersion.Text = "Version " + new AssemblyInfo().AssemblyVersion;
        }
    }
}
