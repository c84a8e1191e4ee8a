/*
 * Code-behind for a WPF user control; all content comes from its XAML, which the constructor loads
 * and nothing else.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for ClearMetadataView.xaml
    /// </summary>
    public partial class ClearMetadataView : UserControl
    {
        #region Constructor
        public ClearMetadataView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
