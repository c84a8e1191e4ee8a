/*
 * Code-behind for a WPF user control whose constructor loads the paired XAML and adds no further
 * behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for ChangeRaidTypeView.xaml
    /// </summary>
    public partial class ChangeRaidTypeView : UserControl
    {
        #region Constructor
        public ChangeRaidTypeView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
