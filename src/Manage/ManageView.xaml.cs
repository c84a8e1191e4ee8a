/*
 * Code-behind that only loads the view's XAML layout on construction.
 */
namespace RstHSA.Wpf.Manage
{
    using System.Windows.Controls;

    public partial class ManageView : UserControl
    {
        public ManageView()
        {
            InitializeComponent();
        }
    }
}
