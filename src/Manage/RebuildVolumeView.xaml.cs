/*
 * Code-behind for a WPF user control; the constructor loads the XAML layout, and the class adds no
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for RebuildVolumeView.xaml
    /// </summary>
    public partial class RebuildVolumeView : UserControl
    {
        #region Constructor
        public RebuildVolumeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
