/*
 * Code-behind for a WPF user control whose constructor loads the XAML-defined layout and does
 * nothing more.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for IncreaseVolumeSizeView.xaml
    /// </summary>
    public partial class IncreaseVolumeSizeView : UserControl
    {
        #region Constructor
        public IncreaseVolumeSizeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
