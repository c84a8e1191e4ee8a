using RstHSA.Wpf.Utils.Adorners;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace RstHSA.Wpf.Manage
{
    /// <summary>
    /// Interaction logic for ManageStorageView.xaml
    /// </summary>
    public partial class ManageStorageView : UserControl
    {
        #region Constructor
        public ManageStorageView()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Methods
        private FrameworkElement GetParentBoundryContainer(FrameworkElement container, string boundryContainerName)
        {
            while (container != null)
            {
                // If we find the Scroll viewer, stop
                if (container.Name == boundryContainerName) break;
                // set the container as the parent
                container = VisualTreeHelper.GetParent(container) as FrameworkElement;
            }
            return container;
        }
        #endregion Methods

        #region Eventhandlers
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Get adorner layer
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(ComponentsListView);
            // Get the boundry container
            FrameworkElement boundryParentElement = GetParentBoundryContainer(ManageRootGrid, "BoundryScroll");
            // Create a properties adorner
            PropertiesAdorner propertiesAdorner = new PropertiesAdorner(ComponentsListView, boundryParentElement);
            layer.Add(propertiesAdorner);
        }
        #endregion Eventhandlers
    }
}
