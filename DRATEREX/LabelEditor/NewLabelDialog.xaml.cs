/*
 * Collects the size, gap, mark, print and DPI settings for a new label, reading and writing each
 * one through the text box or check box that shows it. Numeric properties parse the box text on
 * every read, so text that is not a number throws FormatException. Changing the unit combo
 * rewrites the width, height, gap and mark boxes from the old unit into the new one, and
 * _currentLabelUnit records which unit the numbers are in.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for NewLabelDialog.xaml
    /// </summary>
    public partial class NewLabelDialog : Window
    {
        /// <summary>
        /// The unit in which the size, gap and mark boxes currently read. Unit_SelectionChanged
        /// converts from it, so it must track every selection change.
        /// </summary>
        Neodynamic.SDK.Printing.UnitType _currentLabelUnit = Neodynamic.SDK.Printing.UnitType.Inch;

        public NewLabelDialog()
        {
            InitializeComponent();
            
        }

        public Neodynamic.SDK.Printing.UnitType LabelUnit
        {
            get
            {
                return _currentLabelUnit;
            }
            set
            {
                // The field is updated before the combo, so any SelectionChanged this raises
                // converts from the new unit to itself. The numbers are therefore reinterpreted in
                // that unit rather than converted: a width of 4 stays 4 when LabelUnit becomes
                // Millimeter.
                _currentLabelUnit = value;
                unitCB.SelectedValue = _currentLabelUnit.ToString();
            }
        }

        public double LabelWidth
        {
            get
            {
                return double.Parse(widthTB.Text);
            }
            set
            {
                widthTB.Text = value.ToString();
            }
        }

        public double LabelHeight
        {
            get
            {
                return double.Parse(heightTB.Text);
            }
            set
            {
                heightTB.Text = value.ToString();
            }
        }

        public double LabelGapLength
        {
            get
            {
                return double.Parse(gapLengthTB.Text);
            }
            set
            {
                gapLengthTB.Text = value.ToString();
            }
        }

        public double LabelMarkLength
        {
            get
            {
                return double.Parse(markLengthTB.Text);
            }
            set
            {
                markLengthTB.Text = value.ToString();
            }
        }

        public bool LabelIsContinuous
        {
            get
            {
                // IsChecked.Value throws if the check box is in its indeterminate (null) state.
                return isContinuousCHB.IsChecked.Value;
            }
            set
            {
                isContinuousCHB.IsChecked = value;
            }
        }

        public bool LabelPrintMirror
        {
            get
            {
                return printMirrorCHB.IsChecked.Value;
            }
            set
            {
                printMirrorCHB.IsChecked = value;
            }
        }

        public string LabelPrintSpeed
        {
            get
            {
                return printSpeedTB.Text;
            }
            set
            {
                printSpeedTB.Text = value;
            }
        }

        public bool LabelCutAfterPrinting
        {
            get
            {
                return cutAfterPrintingCHB.IsChecked.Value;
            }
            set
            {
                cutAfterPrintingCHB.IsChecked = value;
            }
        }

        public int LabelDPI
        {
            get
            {
                return int.Parse(DPITB.Text);
            }
            set
            {
                // Values below 1 fall back to 600, so setting LabelDPI to 0 shows "600" and reads
                // back as 600.
                if (value < 1)
                    value = 600;

                DPITB.Text = value.ToString();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The unit names are given as the combo's DataContext, and Unit_SelectionChanged
            // parses the selected item back to a UnitType.
            unitCB.DataContext = Enum.GetNames(typeof(Neodynamic.SDK.Printing.UnitType));

        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Unit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The selected item's text is parsed as a UnitType name, and each box is read with
            // double.Parse, so an empty or non-numeric box throws here.
            var newLabelUnit = (Neodynamic.SDK.Printing.UnitType)Enum.Parse(typeof(Neodynamic.SDK.Printing.UnitType), unitCB.SelectedItem.ToString());
            
            // Each length is converted from the previous unit to the newly selected one.
            widthTB.Text = (Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(_currentLabelUnit, double.Parse(widthTB.Text), newLabelUnit, 2)).ToString();
            heightTB.Text = (Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(_currentLabelUnit, double.Parse(heightTB.Text), newLabelUnit, 2)).ToString();            
            gapLengthTB.Text = (Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(_currentLabelUnit, double.Parse(gapLengthTB.Text), newLabelUnit, 2)).ToString();
            markLengthTB.Text = (Neodynamic.Windows.ThermalLabelEditor.UnitUtils.Convert(_currentLabelUnit, double.Parse(markLengthTB.Text), newLabelUnit, 2)).ToString();

            // Updated only after the conversions, so the next change starts from this unit.
            _currentLabelUnit = newLabelUnit;

        }

        private void IsContinuous_Checked(object sender, RoutedEventArgs e)
        {
            // This only disables the gap and mark boxes. Their values are still converted on a
            // unit change and still returned by the properties.
            gapLengthTB.IsEnabled = markLengthTB.IsEnabled = false;            
        }

        private void IsContinuous_Unchecked(object sender, RoutedEventArgs e)
        {
            gapLengthTB.IsEnabled = markLengthTB.IsEnabled = true;            
        }
    }
}
