/*
 * Code-behind for a WPF user control whose only work is loading the paired XAML markup when
 * constructed.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for RenameVolumeView.xaml
    /// </summary>
    public partial class RenameVolumeView : UserControl
    {
        #region Constructor
        public RenameVolumeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
