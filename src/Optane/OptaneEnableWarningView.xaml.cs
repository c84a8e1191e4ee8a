/*
 * Code-behind for a WPF user control; its constructor only loads the XAML layout and adds no
 * behaviour.
 */
using System.Windows.Controls;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneEnableWarningView.xaml
    /// </summary>
    public partial class OptaneEnableWarningView : UserControl
    {
        #region Constructor
        public OptaneEnableWarningView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
