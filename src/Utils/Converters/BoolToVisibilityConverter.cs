/*
 * Binding converter from bool to Visibility. The converter parameter names a ConversionMode,
 * matched case-insensitively; a missing or unparsable parameter falls back to ToCollapsed.
 * ConvertBack maps Visible to true and Hidden or Collapsed to false, and flips the result in the
 * inverted modes.
 */
using RstInterfaces.Utils;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RstHSA.Wpf.Utils.Converters
{
    class BoolToVisibilityConverter : IValueConverter
    {
        public enum ConversionMode { ToHidden, ToCollapsed, InvertedToHidden, InvertedToCollapsed }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and non-bool values throw instead of returning a fallback visibility.
            if (value is not bool)
            {
                throw new ArgumentException("Value must be Boolean.");
            }

            bool status = (bool)value;
            Visibility negativeStateVisibility, positiveStateVisibility;

            // For example, "invertedtohidden" parses to InvertedToHidden, while null or "foo"
            // leaves ToCollapsed.
            if (!Enum.TryParse(parameter?.ToString(), true, out ConversionMode mode))
            {
                mode = ConversionMode.ToCollapsed;
            }

            switch (mode)
            {
                case ConversionMode.ToHidden:
                    negativeStateVisibility = Visibility.Hidden;
                    positiveStateVisibility = Visibility.Visible;
                    break;
                case ConversionMode.ToCollapsed:
                    negativeStateVisibility = Visibility.Collapsed;
                    positiveStateVisibility = Visibility.Visible;
                    break;
                case ConversionMode.InvertedToHidden:
                    negativeStateVisibility = Visibility.Visible;
                    positiveStateVisibility = Visibility.Hidden;
                    break;
                case ConversionMode.InvertedToCollapsed:
                    negativeStateVisibility = Visibility.Visible;
                    positiveStateVisibility = Visibility.Collapsed;
                    break;
                // Enum.TryParse also accepts numeric strings, so a parameter such as "7" parses to
                // an undefined value and ends up here.
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode));
            }

            return status ? positiveStateVisibility : negativeStateVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not Visibility)
            {
                throw new ArgumentException("Value must be Visibility.");
            }

            var visibility = (Visibility)value;

            if (!Enum.TryParse(parameter?.ToString(), true, out ConversionMode mode))
            {
                mode = ConversionMode.ToCollapsed;
            }

            // Hidden and Collapsed both read back as false, so a round trip cannot tell them
            // apart.
            var result = visibility == Visibility.Visible;
            return mode == ConversionMode.InvertedToCollapsed || mode == ConversionMode.InvertedToHidden ? !result : result;
        }
    }
}
