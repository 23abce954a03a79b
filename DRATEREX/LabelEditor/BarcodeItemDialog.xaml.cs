/*
 * Lets the user edit a barcode item through tabs and combo boxes while working on a copy of the
 * item passed in. Assigning BarcodeItem clones the item and loads its settings into the controls.
 * Reading BarcodeItem writes the controls' current values back into that same copy and returns it,
 * so the setter must run first because the field starts null. Window_Loaded fills the enum combo
 * boxes with names that the getter parses back with Enum.Parse.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for BarcodeItemDialog.xaml
    /// </summary>
    public partial class BarcodeItemDialog : Window
    {
        /// <summary>
        /// Holds the clone made by the setter. The getter changes and returns this same instance,
        /// so repeated reads hand back one object.
        /// </summary>
        Neodynamic.SDK.Printing.BarcodeItem _barcodeItem = null;

        public BarcodeItemDialog()
        {
            InitializeComponent();
            sizeTab.Enable90DegreeSlider = true;          
        }

        public Neodynamic.SDK.Printing.BarcodeItem BarcodeItem
        {
            get
            {
                
                // Each read overwrites every listed property from the controls, so changes made to
                // the returned item outside the dialog are replaced on the next read.
                _barcodeItem.BackColor = strokeFillTab.ItemFillColor;
                // The combo holds enum names as strings, and Enum.Parse turns the selected name
                // back into a Color. The same selection also drives TextForeColor below, and a
                // null selection throws here.
                _barcodeItem.ForeColor = (Neodynamic.SDK.Printing.Color)(Enum.Parse(typeof(Neodynamic.SDK.Printing.Color), foreColorCB.SelectedValue.ToString()));
                _barcodeItem.TextForeColor = (Neodynamic.SDK.Printing.Color)(Enum.Parse(typeof(Neodynamic.SDK.Printing.Color), foreColorCB.SelectedValue.ToString()));

                _barcodeItem.BarRatio = barcodeTab.BarcodeBarRatio;
                _barcodeItem.DisplayCode = barcodeTab.BarcodeDisplayCode;
  
                _barcodeItem.Dpi = barcodeTab.BarcodeDPI;
                _barcodeItem.Symbology = barcodeTab.BarcodeSymbology;

                _barcodeItem.Comments = generalTab.ItemComments;
                                
                    
                // Corner radius and border thickness are each built from a single number, and the
                // setter reads back only TopLeft and Left.
                _barcodeItem.CornerRadius = new Neodynamic.SDK.Printing.RectangleCornerRadius(strokeFillTab.ItemCornerRadius);

                _barcodeItem.Text = barcodeTab.AdditionalText;

                _barcodeItem.BorderColor =  strokeFillTab.ItemStrokeColor;
                _barcodeItem.BorderThickness = new Neodynamic.SDK.Printing.FrameThickness(strokeFillTab.ItemStrokeThickness);

                _barcodeItem.PrintAsGraphic = generalTab.PrintAsGraphic;
                
                _barcodeItem.RotationAngle = sizeTab.ItemRotationAngle;

                _barcodeItem.BarcodeAlignment = 
                    (Neodynamic.SDK.Printing.BarcodeAlignment)(Enum.Parse(typeof(Neodynamic.SDK.Printing.BarcodeAlignment), barcodeAlignmentCB.SelectedValue.ToString()));

                // Font and TextFont are both updated from the one font on the font tab.
                _barcodeItem.Font.UpdateFrom(fontTab.GetFont());
                _barcodeItem.TextFont.UpdateFrom(fontTab.GetFont());

                _barcodeItem.Sizing = (Neodynamic.SDK.Printing.BarcodeSizing)(Enum.Parse(typeof(Neodynamic.SDK.Printing.BarcodeSizing), barcodeSizingCB.SelectedValue.ToString()));
                
                _barcodeItem.TelepenEncoding = barcodeTab.TextEncoding;

                _barcodeItem.TextAlignment = barcodeTab.TextAlignment;
                _barcodeItem.Code = barcodeTab.BarcodeCode;

                // The binding field name is also used as the item's Name.
                _barcodeItem.DataField = _barcodeItem.Name = dataBindingTab.BindingData;
                _barcodeItem.DataFieldFormatString = dataBindingTab.ItemDataFieldFormatString;
             
                _barcodeItem.BarWidth = barcodeTab.BarcodeBarWidth;
                _barcodeItem.BarHeight = barcodeTab.BarcodeBarHeight;

                _barcodeItem.Height = sizeTab.ItemHeight;
                _barcodeItem.Width = sizeTab.ItemWidth;

                _barcodeItem.X = positionTab.ItemX;
                _barcodeItem.Y = positionTab.ItemY;


                // A module size of zero or less keeps the cloned module sizes. A positive value
                // goes to all four matrix symbologies at once, so 3 sets the Aztec, DataMatrix, QR
                // and Han Xin module sizes to 3.
                if (barcodeTab.BarcodeModuleSize > 0)
                    _barcodeItem.AztecCodeModuleSize = _barcodeItem.DataMatrixModuleSize = _barcodeItem.QRCodeModuleSize = _barcodeItem.HanXinCodeModuleSize = barcodeTab.BarcodeModuleSize;

                return _barcodeItem;
            }
            set
            {
                // Edits go to the copy from Clone, so the caller's object stays as it was unless
                // the caller takes the getter's result.
                _barcodeItem = value.Clone() as Neodynamic.SDK.Printing.BarcodeItem;                

                barcodeTab.BarcodeSymbology = _barcodeItem.Symbology;                
                barcodeTab.BarcodeCode = _barcodeItem.Code;
                barcodeTab.BarcodeBarWidth = _barcodeItem.BarWidth;
                barcodeTab.BarcodeBarRatio = _barcodeItem.BarRatio;
                barcodeTab.BarcodeBarHeight = _barcodeItem.BarHeight;
                barcodeTab.BarcodeDisplayCode = _barcodeItem.DisplayCode;
                barcodeTab.BarcodeDPI = _barcodeItem.Dpi;

                barcodeTab.AdditionalText = _barcodeItem.Text;
                barcodeTab.TextEncoding = _barcodeItem.TelepenEncoding;
                barcodeTab.TextAlignment = _barcodeItem.TextAlignment;
                
                fontTab.SetFont(_barcodeItem.Font);
                
                strokeFillTab.ItemFillColor = _barcodeItem.BackColor;
                strokeFillTab.ItemCornerRadius = _barcodeItem.CornerRadius.TopLeft;
                strokeFillTab.ItemStrokeColor = _barcodeItem.BorderColor;
                strokeFillTab.ItemStrokeThickness = _barcodeItem.BorderThickness.Left;
                foreColorCB.SelectedValue = _barcodeItem.ForeColor.ToString();

                positionTab.ItemX = _barcodeItem.X;
                positionTab.ItemY = _barcodeItem.Y;
                sizeTab.ItemWidth = _barcodeItem.Width;
                sizeTab.ItemHeight = _barcodeItem.Height;
                sizeTab.ItemRotationAngle = _barcodeItem.RotationAngle;

                barcodeSizingCB.SelectedValue = _barcodeItem.Sizing.ToString();
                barcodeAlignmentCB.SelectedValue = _barcodeItem.BarcodeAlignment.ToString();

                dataBindingTab.BindingData = _barcodeItem.DataField;
                dataBindingTab.ItemDataFieldFormatString = _barcodeItem.DataFieldFormatString;

                generalTab.ItemComments = _barcodeItem.Comments;
                generalTab.PrintAsGraphic = _barcodeItem.PrintAsGraphic;
            }
        }     

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Enum.GetNames gives string items, which is why the getter and setter convert with
            // Enum.Parse and ToString.
            foreColorCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.Color));            
            barcodeAlignmentCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.BarcodeAlignment));
            barcodeSizingCB.ItemsSource = Enum.GetNames(typeof(Neodynamic.SDK.Printing.BarcodeSizing));
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog opened with ShowDialog, which then returns
            // true.
            this.DialogResult = true;
        }
    }
}
