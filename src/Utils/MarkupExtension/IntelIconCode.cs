/*
 * XAML markup extension that turns an IntelIcon's numeric value into the one-character string at
 * that Unicode code point. ConvertFromUtf32 throws for surrogate or out-of-range values.
 */
using RstInterfaces.Utils;
using System;
using System.Windows.Markup;

namespace RstHSA.Wpf.Utils.MarkupExtension
{
    [MarkupExtensionReturnType]
    public class IntelIconCode : System.Windows.Markup.MarkupExtension
    {
        public IntelIcon Icon { get; set; }

        public static string GetValue(IntelIcon icon)
        {
            return char.ConvertFromUtf32((int)icon);
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return char.ConvertFromUtf32((int)Icon);
        }
    }
}
