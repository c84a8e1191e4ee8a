/*
 * Modal splash window. After a fixed delay it either shows the license dialog and passes on its
 * result, or sets DialogResult to true. Setting DialogResult closes the splash, and App reads it
 * to decide whether to open the main view.
 */
using System.Threading.Tasks;
using System.Windows;

namespace RstHSA.Wpf.Utils.CustomControls
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        private bool _showLicesnse;
        /// <summary>
        /// Delay in milliseconds before the splash closes or the license appears.
        /// </summary>
        private const int _splashDelay = 2500;
        public SplashWindow(bool showLicense = false)
        {
            _showLicesnse = showLicense;
            InitializeComponent();
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            await Task.Delay(_splashDelay);
            if (_showLicesnse)
            {
                var licenseWindow = new LicenseWindow();
                // ShowDialog returns bool?; a false or null result makes App shut down.
                DialogResult = licenseWindow.ShowDialog();
            } 
            else
            {
                DialogResult = true; //Otherwise it will cancell the window
            }
        }
    }
}
