/*
 * Draws the public properties of a ListView's selected item (name: value, one a line) beside its
 * row, kept inside the boundary element, and redraws when the selection changes.
 */
namespace RstHSA.Wpf.Utils.Adorners
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media;

    /// <summary>
    /// Placed on the ListView itself through base(listView), so drawing coordinates are the
    /// ListView's and every point below is translated into that space.
    /// </summary>
    public class PropertiesAdorner : Adorner
    {
        private readonly ListView _listView;
        private readonly FrameworkElement _boundary;

        public PropertiesAdorner(ListView listView, FrameworkElement boundary)
            : base(listView)
        {
            _listView = listView;
            _boundary = boundary;
            // With hit testing off, the drawn box never takes clicks meant for the rows beneath
            // it.
            IsHitTestVisible = false;
            // Each selection change invalidates the adorner so that OnRender draws again for the
            // new item.
            listView.SelectionChanged += (sender, e) => InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            var item = _listView.SelectedItem;
            // Nothing is drawn when there is no selection or the selected item has no generated
            // container, as with a row virtualized out of view.
            if (item == null || _listView.ItemContainerGenerator.ContainerFromItem(item) is not FrameworkElement row)
            {
                return;
            }

            // Reflection reads every public property. A null value formats as empty text, so Name
            // = null gives the line "Name: ".
            var text = string.Join(Environment.NewLine, item.GetType().GetProperties().Select(p => $"{p.Name}: {p.GetValue(item)}"));
            // Uses the ListView's font and the current DPI scale so the text matches the list's
            // own size on high-DPI screens.
            var formattedText = new FormattedText(text, CultureInfo.CurrentUICulture, _listView.FlowDirection,
                new Typeface(_listView.FontFamily, _listView.FontStyle, _listView.FontWeight, _listView.FontStretch),
                _listView.FontSize, SystemColors.InfoTextBrush, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            // The top-right corner of the selected row, so the box starts just right of the row at
            // its top edge.
            var origin = row.TranslatePoint(new Point(row.ActualWidth, 0), _listView);
            if (_boundary != null)
            {
                var bounds = _boundary.TransformToVisual(_listView).TransformBounds(new Rect(_boundary.RenderSize));
                // Min pulls the box back so its far edge stays inside, then Max keeps the near
                // edge inside, and the near edge wins when the text is wider than the bounds. For
                // example, with bounds 0..300, a row right edge at 250 and a text width of 120,
                // Min(250, 180) = 180.
                origin.X = Math.Max(bounds.Left, Math.Min(origin.X, bounds.Right - formattedText.Width));
                origin.Y = Math.Max(bounds.Top, Math.Min(origin.Y, bounds.Bottom - formattedText.Height));
            }

            // The background is exactly the text's size with a 1-unit border, and it is drawn
            // first so the text sits on top.
            drawingContext.DrawRectangle(SystemColors.InfoBrush, new Pen(SystemColors.InfoTextBrush, 1), new Rect(origin, new Size(formattedText.Width, formattedText.Height)));
            drawingContext.DrawText(formattedText, origin);
        }
    }
}
