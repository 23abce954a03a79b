// Stand-in for Neodynamic's WPF ThermalLabel editing surface: it shows the loaded label's area and its items as
// outlined boxes with their text or code. A click selects an item, a double-click raises ItemDoubleClick.
using Neodynamic.SDK.Printing;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Neodynamic.Windows.WPF.ThermalLabelEditor
{
    public class ThermalLabelEditor : UserControl
    {
        private readonly Canvas _canvas = new Canvas { Background = Brushes.White, Margin = new Thickness(20), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
        private ThermalLabel _label = new ThermalLabel();

        public ThermalLabelEditor()
        {
            Background = Brushes.LightGray;
            Content = new ScrollViewer { HorizontalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _canvas };
        }

        public event EventHandler ItemDoubleClick;

        public Item CurrentSelection { get; private set; }

        public void LoadThermalLabel(ThermalLabel label)
        {
            _label = label;
            CurrentSelection = null;
            Redraw();
        }

        /// <summary>
        /// The label as it stands, with its items.
        /// </summary>
        public ThermalLabel CreateThermalLabel()
        {
            return _label;
        }

        /// <summary>
        /// Removes just the one item in CurrentSelection. The SDK's editor can hold several
        /// selected items and deletes them all.
        /// </summary>
        public void DeleteSelectedItems()
        {
            _label.Items.Remove(CurrentSelection);
            CurrentSelection = null;
            Redraw();
        }

        private double Pixels(double value)
        {
            return Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(_label.UnitType, value, UnitType.Dot, 2);
        }

        private void Redraw()
        {
            _canvas.Children.Clear();
            _canvas.Width = Pixels(_label.Width);
            _canvas.Height = Pixels(_label.Height);
            foreach (var item in _label.Items)
            {
                var box = new Border
                {
                    Tag = item,
                    BorderBrush = Brushes.Black,
                    BorderThickness = new Thickness(1),
                    Background = Brushes.Transparent,
                    MinWidth = 8,
                    MinHeight = 8,
                    Width = Pixels(item.Width),
                    Height = Pixels(item.Height),
                    Child = new TextBlock { Text = (item as TextItem)?.Text ?? (item as BarcodeItem)?.Code ?? item.Name, TextWrapping = TextWrapping.Wrap }
                };
                Canvas.SetLeft(box, Pixels(item.X));
                Canvas.SetTop(box, Pixels(item.Y));
                // Items can't be dragged or resized with the mouse here, unlike in the SDK's
                // editor.
                box.MouseLeftButtonDown += (sender, e) =>
                {
                    CurrentSelection = item;
                    foreach (Border child in _canvas.Children)
                        child.BorderBrush = child.Tag == item ? Brushes.DodgerBlue : Brushes.Black;
                    if (e.ClickCount == 2)
                        ItemDoubleClick?.Invoke(this, EventArgs.Empty);
                    e.Handled = true;
                };
                _canvas.Children.Add(box);
            }
        }
    }
}
