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
            var m_itemsControl = ItemsControl.ItemsControlFromItemContainer(container);
            if (m_itemsControl.IsNotNull())
            {
                int m_itemIndex = m_itemsControl.Items.IndexOf(item);

                if (FirstItemStyle.IsNotNull() && m_itemIndex == 0)
                {
                    return FirstItemStyle;
                }
                else if (LastItemStyle.IsNotNull() && m_itemIndex == m_itemsControl.Items.Count - 1)
                {
                    return LastItemStyle;
                }

                return OtherItemStyle;
            }

            return OtherItemStyle;
        }
    }
}
