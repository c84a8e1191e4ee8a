/*
 * Code-behind for a WPF user control that only loads its XAML markup when constructed.
 */
using System.Windows.Controls;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneCompletedView.xaml
    /// </summary>
    public partial class OptaneCompletedView : UserControl
    {
        #region Constructor
        public OptaneCompletedView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
