/*
 * Hosts the main window: selecting a tree node shows that node's DataContext in the content area,
 * and the IsBlurred dependency property blurs or unblurs the whole root grid. The property's
 * change callback is the only path to ApplyBlur and RemoveBlur, and it acts only once the window
 * is initialized.
 */
namespace RstHSA.Wpf.Main
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Effects;

    public partial class MainView : Window
    {
        public static readonly DependencyProperty IsBlurredProperty =
        DependencyProperty.Register("IsBlurred", typeof(bool), typeof(MainView), new PropertyMetadata(false, OnIsBlurredChanged));

        public MainView()
        {
            this.InitializeComponent();
        }

        public bool IsBlurred
        {
            get => (bool)this.GetValue(IsBlurredProperty);
            set => this.SetValue(IsBlurredProperty, value);
        }

        /// <summary>
        /// Changes that arrive before IsInitialized is true are ignored, and nothing in this class
        /// applies them afterwards.
        /// </summary>
        public static void OnIsBlurredChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Retrieve the instance of MainView
            if (obj is MainView mainView && mainView.IsInitialized)
            {
                if (e.NewValue is bool isBlurred && isBlurred)
                {
                    mainView.ApplyBlur();
                }
                else
                {
                    mainView.RemoveBlur();
                }
            }
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is TreeViewItem item)
            {
                // Only TreeViewItem containers pass the check, so the view shown is whatever
                // object was set as that item's DataContext.
                this.MainContent.Content = item.DataContext;
            }
        }

        private void ApplyBlur()
        {
            // Create a blur effect
            BlurEffect blurEffect = new BlurEffect
            {
                Radius = 5
            };

            this.RootGrid.Effect = blurEffect;
        }

        private void RemoveBlur()
        {
            // Remove the blur effect
            this.RootGrid.Effect = null;
        }
    }
}
