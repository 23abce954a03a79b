using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for FontUC.xaml
    /// </summary>
    public partial class FontUC : UserControl
    {
        /// <summary>
        /// The unit in which the size box currently reads. FontUnit_SelectionChanged converts from it.
        /// </summary>
        Neodynamic.SDK.Printing.FontUnit _currentFontUnit = Neodynamic.SDK.Printing.FontUnit.Point;

        public FontUC()
        {
            InitializeComponent();

            fontNameCB.ItemsSource = Fonts.SystemFontFamilies.Select(f => f.Source).OrderBy(name => name).ToArray();
            fontUnitCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.FontUnit));
        }

        public Neodynamic.SDK.Printing.Font GetFont()
        {
            double size;
            return new Neodynamic.SDK.Printing.Font
            {
                Name = fontNameCB.Text,
                // Blank or non-numeric text reads as 0, as in PositionUC.
                Size = double.TryParse(fontSizeTB.Text, out size) ? size : 0,
                Unit = _currentFontUnit,
                Bold = boldCHB.IsChecked == true,
                Italic = italicCHB.IsChecked == true,
                Underline = underlineCHB.IsChecked == true,
                Strikeout = strikeoutCHB.IsChecked == true
            };
        }

        public void SetFont(Neodynamic.SDK.Printing.Font font)
        {
            fontNameCB.Text = font.Name;
            fontSizeTB.Text = font.Size.ToString();
            // The field is set before the selection, so the change handler does not convert the size.
            _currentFontUnit = font.Unit;
            fontUnitCB.SelectedValue = font.Unit.ToString();
            boldCHB.IsChecked = font.Bold;
            italicCHB.IsChecked = font.Italic;
            underlineCHB.IsChecked = font.Underline;
            strikeoutCHB.IsChecked = font.Strikeout;
        }

        private void FontUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Converted as NewLabelDialog converts width and height: 72 points become 1 inch.
            var newFontUnit = (Neodynamic.SDK.Printing.FontUnit)Enum.Parse(typeof(Neodynamic.SDK.Printing.FontUnit), fontUnitCB.SelectedItem.ToString());
            if (newFontUnit != _currentFontUnit)
            {
                double size;
                fontSizeTB.Text = Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(EditorUtility.ConvertFontUnitToUnitType(_currentFontUnit), double.TryParse(fontSizeTB.Text, out size) ? size : 0, EditorUtility.ConvertFontUnitToUnitType(newFontUnit), 2).ToString();
            }
            _currentFontUnit = newFontUnit;
        }
    }
}
