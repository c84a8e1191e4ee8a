/*
 * Code-behind for a WPF user control whose constructor loads the XAML markup and does nothing
 * else.
 */
using System.Windows;
using System.Windows.Controls;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneProgressView.xaml
    /// </summary>
    public partial class OptaneProgressView : UserControl
    {
        #region Constructor
        public OptaneProgressView()
        {
            InitializeComponent();
        }
        #endregion Constructor
    }
}
