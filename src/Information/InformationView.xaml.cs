/*
 * Both buttons run the same handler, which collapses this control itself and does not notify any
 * parent.
 */
namespace RstHSA.Wpf.Information
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class InformationView : UserControl
    {
        public InformationView()
        {
            this.InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
