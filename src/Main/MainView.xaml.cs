/*
 * Hosts the main window: selecting a tree node shows that node's DataContext in the content area,
 * and the IsBlurred dependency property blurs or unblurs the whole root grid. The property's
 * change callback acts once the window is initialized; a value set before that is applied by
 * OnInitialized.
 */
namespace RstHSA.Wpf.Main
{
    using System;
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
        /// Changes that arrive before IsInitialized is true are applied by OnInitialized.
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

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            if (this.IsBlurred)
            {
                this.ApplyBlur();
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
