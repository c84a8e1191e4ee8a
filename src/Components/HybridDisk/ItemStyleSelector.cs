/*
 * Picks an item container's style from its position in the owning ItemsControl: first, last or
 * anywhere in between.
 */
namespace RstHSA.Wpf.Components.HybridDisk
{
    using System.Windows;
    using System.Windows.Controls;

    using RstUtils;

    public class ItemStyleSelector : StyleSelector
    {
        public Style FirstItemStyle { get; set; }

        public Style OtherItemStyle { get; set; }

        public Style LastItemStyle { get; set; }

        /// <summary>
        /// With three items, index 0 gets FirstItemStyle, index 2 gets LastItemStyle and index 1
        /// gets OtherItemStyle. A single item matches first, which wins over last. With no owning
        /// ItemsControl, or an unset first or last style, OtherItemStyle is returned.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            var itemsControl = ItemsControl.ItemsControlFromItemContainer(container);
            if (itemsControl.IsNotNull())
            {
                int itemIndex = itemsControl.Items.IndexOf(item);

                if (FirstItemStyle.IsNotNull() && itemIndex == 0)
                {
                    return FirstItemStyle;
                }
                else if (LastItemStyle.IsNotNull() && itemIndex == itemsControl.Items.Count - 1)
                {
                    return LastItemStyle;
                }

                return OtherItemStyle;
            }

            return OtherItemStyle;
        }
    }
}
