/*
 * Code-behind for a WPF user control that, once its list view has loaded, attaches a
 * PropertiesAdorner to that list view. The adorner is given both the list view and an ancestor
 * found by walking the visual tree up from DisableRootGrid to the element named BoundryScroll.
 */
using RstHSA.Wpf.Utils.Adorners;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace RstHSA.Wpf.Optane
{
    /// <summary>
    /// Interaction logic for OptaneDisableView.xaml
    /// </summary>
    public partial class OptaneDisableView : UserControl
    {
        #region Constructor
        public OptaneDisableView()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Walks up the visual tree from container and returns the first element with the given
        /// name, including container itself.
        /// </summary>
        private FrameworkElement GetParentBoundryContainer(FrameworkElement container, string boundryContainerName)
        {
            while (container != null)
            {
                // If we find the Scroll viewer, stop
                if (container.Name == boundryContainerName) break;
                // set the container as the parent
                container = VisualTreeHelper.GetParent(container) as FrameworkElement;
            }
            // Null when no ancestor has the name, or when a parent that is not a FrameworkElement
            // ends the walk.
            return container;
        }
        #endregion Methods

        #region Eventhandlers
        private void ComponentsListView_Loaded(object sender, RoutedEventArgs e)
        {
            var lv = sender as ListView;
            // Only a ListView sender receives an adorner; any other sender is ignored.
            if (lv != null)
            {
                // Get adorner layer
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(lv);
                // Get the boundry container
                FrameworkElement boundryParentElement = GetParentBoundryContainer(DisableRootGrid, "BoundryScroll");
                // Create a properties adorner
                PropertiesAdorner propertiesAdorner = new PropertiesAdorner(lv, boundryParentElement);
                // Adds the adorner to the list view's adorner layer.
                layer.Add(propertiesAdorner);
            }
        }
        #endregion Eventhandlers
    }
}
