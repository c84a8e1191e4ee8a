/*
 * Code-behind for a WPF user control that only loads its XAML markup; it holds no state or event
 * handlers.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for DeleteVolumeView.xaml
    /// </summary>
    public partial class DeleteVolumeView : UserControl
    {
        #region Constructor
        public DeleteVolumeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
