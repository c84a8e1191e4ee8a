/*
 * Code-behind for a WPF user control that only loads its XAML markup and replaces the default
 * ToString text.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for AddDiskToArrayView.xaml
    /// </summary>
    public partial class AddDiskToArrayView : UserControl
    {
        public AddDiskToArrayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns an empty string, so anything that displays this control as text shows nothing.
        /// </summary>
        public override string ToString()
        {
            return string.Empty;
        }
    }
}
