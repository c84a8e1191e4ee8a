/*
 * Code-behind for a WPF user control with no logic of its own beyond loading its XAML markup.
 */
using System.Windows.Controls;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneEnableValidPairsView.xaml
    /// </summary>
    public partial class OptaneEnableValidPairsView : UserControl
    {
        #region Constructor
        public OptaneEnableValidPairsView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
