/*
 * Edits a text item in a dialog. The setter clones the given item and loads its font, colours,
 * border, position, size, alignment, sizing, data binding and comments into the tabs and combo
 * boxes. The getter writes the current values back onto that clone. The three combo boxes list
 * enum names set in Window_Loaded, and their selections are read back with Enum.Parse.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor {
    public partial class TextItemDialog : Window {
        /// <summary>
        /// Clone made by the setter; the getter changes and returns this same object, so repeated
        /// reads give one instance.
        /// </summary>
        Neodynamic.SDK.Printing.TextItem _textItem = null;

        public TextItemDialog() {
            InitializeComponent();
        }

        public Neodynamic.SDK.Printing.TextItem TextItem {
            get {
                // The setter must run first, since it fills this field.
                _textItem.BackColor = strokeFillTab.ItemFillColor;
                // Each combo box holds enum name strings, so the selected name is parsed back into
                // the matching enum member.
                _textItem.ForeColor = (Neodynamic.SDK.Printing.Color)Enum.Parse(typeof(Neodynamic.SDK.Printing.Color), foreColorCB.SelectedValue.ToString());
                _textItem.Font.UpdateFrom(fontTab.GetFont());
                _textItem.TextAlignment = (Neodynamic.SDK.Printing.TextAlignment)Enum.Parse(typeof(Neodynamic.SDK.Printing.TextAlignment), alignmentCB.SelectedValue.ToString());
                _textItem.Sizing = (Neodynamic.SDK.Printing.TextSizing)Enum.Parse(typeof(Neodynamic.SDK.Printing.TextSizing), textSizingCB.SelectedValue.ToString());
                _textItem.Comments = generalTab.ItemComments;
                // Corner radius and border thickness are kept in the tabs as single numbers and
                // rebuilt into RectangleCornerRadius and FrameThickness objects here.
                _textItem.CornerRadius = new Neodynamic.SDK.Printing.RectangleCornerRadius(strokeFillTab.ItemCornerRadius);
                _textItem.BorderThickness = new Neodynamic.SDK.Printing.FrameThickness(strokeFillTab.ItemStrokeThickness);
                _textItem.RotationAngle = sizeTab.ItemRotationAngle;
                _textItem.BorderColor = strokeFillTab.ItemStrokeColor;
                _textItem.Height = sizeTab.ItemHeight;
                _textItem.Width = sizeTab.ItemWidth;
                _textItem.PrintAsGraphic = generalTab.PrintAsGraphic;
                _textItem.X = positionTab.ItemX;
                _textItem.Y = positionTab.ItemY;
                // The binding text from the data tab becomes both the data field and the item's
                // Name.
                _textItem.DataField = _textItem.Name = dataBindingTab.BindingData;
                _textItem.DataFieldFormatString = dataBindingTab.ItemDataFieldFormatString;

                return _textItem;
            }

            set {
                _textItem = value.Clone() as Neodynamic.SDK.Printing.TextItem;

                fontTab.SetFont(_textItem.Font);

                strokeFillTab.ItemFillColor = _textItem.BackColor;
                // Only the top-left corner and left border edge are loaded, and the getter
                // rebuilds both objects from these single values.
                strokeFillTab.ItemCornerRadius = _textItem.CornerRadius.TopLeft;
                strokeFillTab.ItemStrokeColor = _textItem.BorderColor;
                strokeFillTab.ItemStrokeThickness = _textItem.BorderThickness.Left;

                // Matched by string because each ItemsSource holds enum names, filled in
                // Window_Loaded. SelectedValue waits for those names; SelectedItem would be dropped.
                foreColorCB.SelectedValue = _textItem.ForeColor.ToString();

                positionTab.ItemX = _textItem.X;
                positionTab.ItemY = _textItem.Y;
                sizeTab.ItemWidth = _textItem.Width;
                sizeTab.ItemHeight = _textItem.Height;
                sizeTab.ItemRotationAngle = _textItem.RotationAngle;

                textSizingCB.SelectedValue = _textItem.Sizing.ToString();
                alignmentCB.SelectedValue = _textItem.TextAlignment.ToString();

                dataBindingTab.BindingData = _textItem.DataField;
                dataBindingTab.ItemDataFieldFormatString = _textItem.DataFieldFormatString;

                generalTab.ItemComments = _textItem.Comments;
                generalTab.PrintAsGraphic = _textItem.PrintAsGraphic;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Load all Colors
            foreColorCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.Color));

            // Names rather than enum values, so the setter and getter can match and parse them as
            // strings.
            textSizingCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.TextSizing));

            alignmentCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.TextAlignment));
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
        }
    }
}
