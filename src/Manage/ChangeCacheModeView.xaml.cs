/*
 * Code-behind for a WPF user control; its constructor only loads the XAML markup, leaving
 * behaviour to the markup and bindings.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for ChangeCacheModeView.xaml
    /// </summary>
    public partial class ChangeCacheModeView : UserControl
    {
        #region Constructor
        public ChangeCacheModeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
