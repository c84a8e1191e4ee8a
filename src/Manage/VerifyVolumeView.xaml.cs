/*
 * Code-behind for a WPF user control; it defines no fields or handlers and only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for VerifyVolumeView.xaml
    /// </summary>
    public partial class VerifyVolumeView : UserControl
    {
        #region Constructor
        public VerifyVolumeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
