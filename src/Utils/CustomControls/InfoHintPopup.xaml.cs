/*
 * User control that shows HintContent in a tooltip box and also exposes that content as automation
 * help text on the tooltip button. The text comes from the content: null gives an empty string, a
 * DependencyObject gives the joined text of the TextBlocks found in its visual tree, and anything
 * else gives ToString. The text is set whenever HintContent changes, and again on Loaded if the
 * control has no automation name.
 */
using RstInterfaces.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Schema;
using System.Windows.Documents;
namespace RstHSA.Wpf.Utils.CustomControls
{
    /// <summary>
    /// Interaction logic for InfoHintPopup.xaml
    /// </summary>
    public partial class InfoHintPopup : UserControl
    {
        public InfoHintPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ProcessContent runs on each value change and updates both the displayed content and the
        /// help text.
        /// </summary>
        public static readonly DependencyProperty HintContentProperty =
            DependencyProperty.Register(nameof(HintContent), typeof(object), typeof(InfoHintPopup), new PropertyMetadata(null, ProcessContent));

        public object HintContent
        {
            get { return this.GetValue(HintContentProperty); }
            set { this.SetValue(HintContentProperty, value); }
        }

        private static void ProcessContent(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if(d is InfoHintPopup hintPopup)
            {
                hintPopup.TooltipBox.Content = hintPopup.HintContent;
                string text = GetTextFromContent(hintPopup.HintContent);
                AutomationProperties.SetHelpText(hintPopup.TooltipButton, text);
            }
        }

        private static string GetTextFromContent(object? content)
        {
            if(content == null)
            {
                return string.Empty;
            }

            if (content is DependencyObject obj)
            {
                // TextBlocks are concatenated with no separator, so blocks reading "Foo" and "Bar"
                // give "FooBar".
                ICollection<TextBlock> result = new List<TextBlock>();
                GetAllTextBlockRecursive(obj, ref result);
                StringBuilder sb = new StringBuilder();
                foreach (var txtBlock in result)
                {
                    sb.Append(GetTextFromTxtBlock(txtBlock));
                }
                return sb.ToString();
            }

            return content.ToString();
        }

        private static void GetAllTextBlockRecursive(DependencyObject obj, ref ICollection<TextBlock> allTextBlocks)
        {
            // Recursion stops at a TextBlock, so its own visual children are not searched.
            if(obj is TextBlock txtBlock)
            {
                allTextBlocks.Add(txtBlock);
                return;
            }

            var count = VisualTreeHelper.GetChildrenCount(obj);
            for (int i = 0; i < count; i++)
            {
                GetAllTextBlockRecursive(VisualTreeHelper.GetChild(obj, i), ref allTextBlocks);
            }
        }

        private static string GetTextFromTxtBlock(TextBlock? txtBlock) {
            // Run text is appended directly, Span text is read through a TextRange, and other
            // inline kinds such as LineBreak add nothing. With no inlines, Text is used.
            if (txtBlock.Inlines.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Inline inline in txtBlock.Inlines)
                {
                    if (inline is Run run)
                    {
                        sb.Append(run.Text);
                    }
                    else if (inline is Span span)
                    {
                        sb.Append(new TextRange(span.ContentStart, span.ContentEnd).Text);
                    }
                }
                return sb.ToString();
            }

            return txtBlock.Text;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Help text is recomputed on Loaded only when no automation name has been set on the
            // control.
            if(string.IsNullOrEmpty(AutomationProperties.GetName(this)))
            {
                string text = GetTextFromContent(HintContent);
                AutomationProperties.SetHelpText(TooltipButton, text);
            }
        }
    }
}
