using System.Windows.Controls;
using RstHSA.Wpf.Question;
using RstHSA.Wpf.Models;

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
