/*
 * Data template selector that reads a string property, named by ViewMemeberPath, from the item and
 * uses its value as a resource key. The key is looked up first in Resources, then in the container
 * and its ancestors, then in the application resources. If there is no item, no name or no match,
 * the base selector's result is returned.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RstHSA.Wpf.Utils.Selectors
{
    public class ViewMemberPathSelector : DataTemplateSelector
    {
        public string ViewMemeberPath { get; set; }

        public ResourceDictionary Resources { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item != null)
            {
                string resourceName = GetResourceName(item);

                FrameworkElement containerAsFrameworkElement = container as FrameworkElement;

                if (!String.IsNullOrEmpty(resourceName))
                {
                    DataTemplate resource;
                    // A key that exists but is not a DataTemplate falls through to the next
                    // lookup.
                    if(Resources != null && Resources.Contains(resourceName)) 
                    {
                        resource = Resources[resourceName] as DataTemplate;

                        if(resource != null) 
                        {
                            return resource;
                        }
                    }
                    
                    if (containerAsFrameworkElement != null)
                    {
                        resource = FindDataTemplate(resourceName, containerAsFrameworkElement);

                        if (resource != null)
                        {
                            return resource;
                        }
                    }

                    if (Application.Current.Resources.Contains(resourceName))
                    {
                        // A matching application resource that is not a DataTemplate yields null
                        // here, without reaching the base call.
                        return Application.Current.Resources[resourceName] as DataTemplate;
                    }
                }
            }

            return base.SelectTemplate(item, container);
        }

        private string GetResourceName(object item)
        {
            // Looks up a public instance property by name on the runtime type. A non-string value
            // yields null through the as cast.
            PropertyInfo resourceNameProperty = item.GetType().GetProperty(ViewMemeberPath);
            if (resourceNameProperty != null)
            {
                return resourceNameProperty.GetValue(item) as string;
            }
            return null;
        }

        private DataTemplate FindDataTemplate(string name, FrameworkElement element)
        {
            if (element.Resources.Contains(name))
            {
                return element.Resources[name] as DataTemplate;
            }
            else
            {
                // Prefers the logical parent and otherwise the visual parent. The walk ends when
                // the parent is not a FrameworkElement.
                FrameworkElement parent = (element.Parent ?? VisualTreeHelper.GetParent(element)) as FrameworkElement;
                if (parent != null)
                {
                    return FindDataTemplate(name, parent);
                }
            }

            return null;
        }
    }
}
