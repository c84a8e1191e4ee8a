/*
 * Code-behind for a WPF user control with no logic of its own beyond loading its paired XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for AddVolumeToArrayView.xaml
    /// </summary>
    public partial class AddVolumeToArrayView : UserControl
    {
        #region Constructor
        public AddVolumeToArrayView()
        {
            // Builds the element tree declared in the XAML.
            InitializeComponent();
        }
        #endregion Constructor
    }
}
