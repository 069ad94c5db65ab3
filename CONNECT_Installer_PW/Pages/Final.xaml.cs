using System.Windows;
using System.Windows.Controls;

namespace CONNECT_Installer_PW.Pages
{
    /// <summary>
    /// Interaction logic for Final.xaml
    /// </summary>
    public partial class Final : Page
    {
        public Final()
        {
            // Only builds the XAML content; the page has no handlers.
            InitializeComponent();
        }
    }
}
