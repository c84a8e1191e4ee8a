using Localization.Languages;
using RST.Types;
using RstInterfaces.Utils;
using RstUtils;
using System;
using System.Reflection;
using System.Windows;

namespace RstHSA.Wpf.Utils
{
    /// <summary>
    /// Class use to get resource file localized strings using key
    /// </summary>
    public class ResourceFetcher : IResourceFetcher
    {
        #region Public Methods
        /// <summary>
        /// Gets the specific string
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>String value</returns>
        public string Fetch(ResourceKeys key)
        {
            return Fetch(key.ToString());
        }

        /// <summary>
        /// Gets the specific string
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>String value</returns>
        public string Fetch(string key)
        {
            try
            {
                return (string)typeof(Resources).GetProperty(key, BindingFlags.Static | BindingFlags.Public).GetValue(null);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Get the string from enumeration
        /// </summary>
        public string GetEnumString(Enum value)
        {
            try
            {
                var localization = value.GetType().GetMember(value.ToString())[0].GetCustomAttributes(typeof(LocalizationAttribute), false)[0] as LocalizationAttribute;
                return Fetch(localization.Key);
            }
            catch (Exception)
            {
                throw new ArgumentNullException();
            }
        }

        public (bool success, string result) TryGetEnumString(Enum value)
        {
            try
            {
                var result = GetEnumString(value);
                return string.IsNullOrEmpty(result) ? (false, value.ToString()) : (true, result);
            }
            catch
            {
                return (false, value.ToString());
            }
        }

        /// <summary>
        /// Gets an object by its key from the App resources
        /// </summary>
        /// <param name="key">The key</param>
        /// <returns>An object from the App resources</returns>
        public (object resource, bool result) GetAppResourceObject(string key)
        {
            object resource = Application.Current.TryFindResource(key);
            bool result = resource is not null;
            return (resource, result);
        }

        #endregion
    }
}
