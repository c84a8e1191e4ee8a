/*
 * Code-behind for a WPF user control that only loads its paired XAML markup.
 */
using System.Windows.Controls;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneMainView.xaml
    /// </summary>
    public partial class OptaneMainView : UserControl
    {
        #region Constructor
        public OptaneMainView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
