/*
 * Shows a barcode item's settings in a form and reads them back. The constructor fills three lists
 * with the names of the printing library's symbology, Telepen encoding and text alignment enums.
 * Each enum property selects a name on set and parses the selected name back on get. Each number
 * property writes its value as text and reads it through ReadNumber. Setters and getters both
 * format and parse with the current culture, so a value written and then read comes back the same.
 */
using System;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for BarcodeUC.xaml. Numbers read as in PositionUC: blank or non-numeric text is 0.
    /// </summary>
    public partial class BarcodeUC : UserControl
    {
        public BarcodeUC()
        {
            InitializeComponent();

            // The lists hold enum names, not values, which lets the setters select by
            // value.ToString() and the getters rebuild the value with Enum.Parse.
            symbologyCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.BarcodeSymbology));
            textEncodingCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.TelepenEncoding));
            textAlignmentCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.TextAlignment));
        }

        public Neodynamic.SDK.Printing.BarcodeSymbology BarcodeSymbology
        {
            get
            {
                // Expects a symbology to be selected, because the selected name is what gets
                // parsed.
                return (Neodynamic.SDK.Printing.BarcodeSymbology)Enum.Parse(typeof(Neodynamic.SDK.Printing.BarcodeSymbology), symbologyCB.SelectedValue.ToString());
            }
            set
            {
                symbologyCB.SelectedValue = value.ToString();
            }
        }

        public string BarcodeCode
        {
            get
            {
                return codeTB.Text;
            }
            set
            {
                codeTB.Text = value;
            }
        }

        public double BarcodeBarWidth
        {
            get
            {
                return ReadNumber(barWidthTB);
            }
            set
            {
                // Written in the current culture's number format, which ReadNumber's TryParse also
                // reads.
                barWidthTB.Text = value.ToString();
            }
        }

        public double BarcodeBarRatio
        {
            get
            {
                return ReadNumber(barRatioTB);
            }
            set
            {
                barRatioTB.Text = value.ToString();
            }
        }

        public double BarcodeBarHeight
        {
            get
            {
                return ReadNumber(barHeightTB);
            }
            set
            {
                barHeightTB.Text = value.ToString();
            }
        }

        public bool BarcodeDisplayCode
        {
            get
            {
                // An unset (null) check state reads as false.
                return displayCodeCHB.IsChecked == true;
            }
            set
            {
                displayCodeCHB.IsChecked = value;
            }
        }

        public int BarcodeDPI
        {
            get
            {
                int dpi;
                // Takes whole numbers only, so text such as 203.5, or a blank box, reads as 0.
                return int.TryParse(dpiTB.Text, out dpi) ? dpi : 0;
            }
            set
            {
                dpiTB.Text = value.ToString();
            }
        }

        /// <summary>
        /// Left blank it reads 0, which leaves the item's module sizes as they are.
        /// </summary>
        public double BarcodeModuleSize
        {
            get
            {
                return ReadNumber(moduleSizeTB);
            }
            set
            {
                moduleSizeTB.Text = value.ToString();
            }
        }

        public string AdditionalText
        {
            get
            {
                return additionalTextTB.Text;
            }
            set
            {
                additionalTextTB.Text = value;
            }
        }

        public Neodynamic.SDK.Printing.TelepenEncoding TextEncoding
        {
            get
            {
                // As with the symbology, a name must be selected before this is read.
                return (Neodynamic.SDK.Printing.TelepenEncoding)Enum.Parse(typeof(Neodynamic.SDK.Printing.TelepenEncoding), textEncodingCB.SelectedValue.ToString());
            }
            set
            {
                textEncodingCB.SelectedValue = value.ToString();
            }
        }

        public Neodynamic.SDK.Printing.TextAlignment TextAlignment
        {
            get
            {
                return (Neodynamic.SDK.Printing.TextAlignment)Enum.Parse(typeof(Neodynamic.SDK.Printing.TextAlignment), textAlignmentCB.SelectedValue.ToString());
            }
            set
            {
                textAlignmentCB.SelectedValue = value.ToString();
            }
        }

        private static double ReadNumber(TextBox textBox)
        {
            double number;
            // Every double property here reads through this, so text such as 0.33 reads as 0.33,
            // while blank or non-numeric text makes TryParse fail and gives 0.
            return double.TryParse(textBox.Text, out number) ? number : 0;
        }
    }
}
