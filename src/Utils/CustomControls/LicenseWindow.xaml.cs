/*
 * License dialog window. On load it reads the single HTML license file for the current locale from
 * the Assets\Licenses folder under the app base directory and renders it. The Next button is
 * enabled only while the checkbox is checked. Next or Cancel sets DialogResult, which closes the
 * dialog and reaches SplashWindow as the ShowDialog result.
 */
using Autofac;
using RstHSA.Wpf.Autofac;
using RstInterfaces.Exceptions;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;

namespace RstHSA.Wpf.Utils.CustomControls
{
    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        /// <summary>
        /// Appended to the base directory. Each subfolder name under it is a supported locale
        /// prefix.
        /// </summary>
        private const string _rootDir = @"\Assets\Licenses";
        public LicenseWindow()
        {
            InitializeComponent();
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            NextButton.IsEnabled = true;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            NextButton.IsEnabled = false;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the modal window and becomes ShowDialog's return value.
            DialogResult = false;
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                string content = GetLocalizedLicense();
                LicenseTextBlock.NavigateToString(content);
            }
            catch (Exception ex)
            {
                // On failure the checkbox is disabled, so Next stays disabled and only Cancel can
                // close the window.
                LicenseCheckBox.IsEnabled = false;
                AutofacConfiguration.Container.Resolve<IExceptionHandler>().Handle(ex);
            }
        }

        private string GetLocalizedLicense()
        {
            var supportedLocalizations = GetSupportedPrefixes();
            var licenseDirPrefix = string.Empty;
            var prefix = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            var sufix = System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
            var combinedPrefix = $"{prefix}-{sufix}";
            // Chinese uses the parent culture tag, so a zh-CN UI culture gives "zh-Hans". This
            // branch does not check the supported list.
            if (prefix == "zh")
            {
                licenseDirPrefix = System.Globalization.CultureInfo.CurrentUICulture.Parent.IetfLanguageTag;
            } else if (supportedLocalizations.Contains(combinedPrefix))
            {
                // The language-region pair is tried first, for example "pt-BR", and then the
                // language alone, "pt".
                licenseDirPrefix = combinedPrefix;
            } else if(supportedLocalizations.Contains(prefix))
            {
                licenseDirPrefix = prefix;
            }
            else if (prefix == "no" || prefix == "nb" || prefix == "nn")
            {
                // The Norwegian codes no, nb and nn share the "no" folder. If no branch matches,
                // the empty prefix selects the root folder.
                licenseDirPrefix = "no";
            }

            // Single throws unless exactly one .html file exists in the chosen folder;
            // Window_Loaded catches that.
            var path = Directory.EnumerateFiles(GetDirectoryToLicense(licenseDirPrefix), "*.html").Single();
            return File.ReadAllText(path, Encoding.UTF8);
        }

        private System.Collections.Generic.IEnumerable<string> GetSupportedPrefixes()
        {
            var directories = Directory.EnumerateDirectories(AppDomain.CurrentDomain.BaseDirectory + _rootDir);
            // Keeps only the last path segment, the folder name, for comparison with locale
            // prefixes.
            return directories.Select(x => x.Split(Path.DirectorySeparatorChar).Last());
        }

        private string GetDirectoryToLicense(string prefix)
        {
            if (string.IsNullOrEmpty(prefix))
            {
                return AppDomain.CurrentDomain.BaseDirectory + _rootDir;
            }
            return AppDomain.CurrentDomain.BaseDirectory + @"\Assets\Licenses\" + prefix;
        }
    }
}
