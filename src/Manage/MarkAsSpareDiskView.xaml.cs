/*
 * Code-behind for a WPF user control with no members beyond a constructor that loads its XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for MarkAsSpareDiskView.xaml
    /// </summary>
    public partial class MarkAsSpareDiskView : UserControl
    {
        #region Constructor
        public MarkAsSpareDiskView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
