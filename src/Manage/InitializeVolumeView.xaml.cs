/*
 * Code-behind for a WPF user control that only loads its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for InitializeVolumeView.xaml
    /// </summary>
    public partial class InitializeVolumeView : UserControl
    {
        public InitializeVolumeView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
    }
}
