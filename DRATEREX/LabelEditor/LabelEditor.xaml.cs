/*
 * Runs the label editor's menu commands: creating, saving and opening labels, inserting and
 * editing items through per-type dialogs, and printing through the print service. Every change to
 * the label follows the same steps: take a label from the editor with CreateThermalLabel, change
 * it, and hand it back with LoadThermalLabel. Saved files hold the label's XML template compressed
 * with LZMA. The DPI chosen for a new label and the last print job's settings live in fields, so
 * the next print dialog starts from them.
 */
using DRATEREX.Properties;
using Microsoft.Win32;
using Neodynamic.SDK.Printing;
using PrintServiceLib;
using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for LabelEditor.xaml: the menu that starts the program's jobs, above the label editor.
    /// </summary>
    public partial class LabelEditor : UserControl
    {
        /// <summary>
        /// Save and open share this filter, and a .drx file holds the LZMA-compressed XML template
        /// rather than plain XML.
        /// </summary>
        private const string LabelFileFilter = "DRATEREX (*.drx)|*.drx";

        private readonly IPrintService _printService = new PrintService();

        /// <summary>
        /// The DPI chosen in NewLabelDialog, kept for printing. 203 is the print dialog's default.
        /// </summary>
        private int _labelDpi = 203;

        // What the last print job used; the next print dialog starts from it.
        private PrinterSettings _lastPrinterSettings;
        /// <summary>
        /// Together with _lastDatabaseSettings, this is handed to the print dialog as one tuple.
        /// </summary>
        private bool _lastUploadUsedFonts;
        private DatabaseSettings _lastDatabaseSettings;

        public LabelEditor()
        {
            InitializeComponent();

            var license = EditorUtility.LoadNeodynamicLicense();
            // Without a stored license, the owner and key are left as they are.
            if (license != null)
            {
                ThermalLabel.LicenseOwner = license.Value.Item1;
                ThermalLabel.LicenseKey = license.Value.Item2;
            }

            // Starts on a 4 by 3 inch label with no items.
            thermalLabelEditor.LoadThermalLabel(new ThermalLabel(UnitType.Inch, 4, 3));
        }

        /// <summary>
        /// Dialogs are owned by the window that hosts this control, so they stay in front of it.
        /// </summary>
        private Window OwnerWindow => Window.GetWindow(this);

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            StatusBarMessage.Ready();
        }

        #region NEW LABEL, SAVE AND OPEN

        private void NewLabel_Click(object sender, RoutedEventArgs e)
        {
            // The dialog starts from the current label's settings and the DPI last chosen.
            var label = thermalLabelEditor.CreateThermalLabel();
            var dialog = new NewLabelDialog { Owner = OwnerWindow };
            dialog.LabelUnit = label.UnitType;
            dialog.LabelWidth = label.Width;
            dialog.LabelHeight = label.Height;
            dialog.LabelGapLength = label.GapLength;
            dialog.LabelMarkLength = label.MarkLength;
            dialog.LabelIsContinuous = label.IsContinuous;
            dialog.LabelPrintMirror = label.PrintMirror;
            dialog.LabelPrintSpeed = label.PrintSpeed;
            dialog.LabelCutAfterPrinting = label.CutAfterPrinting;
            dialog.LabelDPI = _labelDpi;
            if (dialog.ShowDialog() != true)
                return;

            try
            {
                // A whole new label replaces the old one, so its items are dropped.
                thermalLabelEditor.LoadThermalLabel(new ThermalLabel(dialog.LabelUnit, dialog.LabelWidth, dialog.LabelHeight)
                {
                    GapLength = dialog.LabelGapLength,
                    MarkLength = dialog.LabelMarkLength,
                    IsContinuous = dialog.LabelIsContinuous,
                    PrintMirror = dialog.LabelPrintMirror,
                    PrintSpeed = dialog.LabelPrintSpeed,
                    CutAfterPrinting = dialog.LabelCutAfterPrinting
                });
                // The DPI is kept only once the new label has loaded; if loading throws, the
                // previous DPI stays.
                _labelDpi = dialog.LabelDPI;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                StatusBarMessage.Error(Localization.ErrorWhileCreatingNewDefaultLabel);
            }
        }

        private void SaveLabel_Click(object sender, RoutedEventArgs e)
        {
            var label = thermalLabelEditor.CreateThermalLabel();
            // An empty label is refused before the file dialog opens.
            if (label.Items.Count == 0)
            {
                MessageBox.Show(Localization.CantSaveEmptyCanvas, Localization.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var dialog = new SaveFileDialog { Filter = LabelFileFilter, Title = Localization.SaveLabel };
            if (dialog.ShowDialog() != true)
                return;

            try
            {
                StatusBarMessage.Save();
                // The XML template is compressed with LZMA and written in one call, replacing any
                // file of that name.
                File.WriteAllBytes(dialog.FileName, EditorUtility.CompressFileLZMA(label.GetXmlTemplate()));
                StatusBarMessage.Finish();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                StatusBarMessage.Error(ex.Message);
            }
        }

        private void OpenLabel_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = LabelFileFilter, Title = Localization.OpenLabel };
            if (dialog.ShowDialog() != true)
                return;

            try
            {
                StatusBarMessage.Working(Localization.LoadingLabel);
                // Reverses the save: the bytes are read and decompressed, and the label is rebuilt
                // from the XML and loaded.
                thermalLabelEditor.LoadThermalLabel(ThermalLabel.CreateFromXmlTemplate(EditorUtility.DecompressFileLZMA(File.ReadAllBytes(dialog.FileName))));
                StatusBarMessage.Done();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                StatusBarMessage.Error(Localization.LabelFailedToLoad);
            }
        }

        #endregion

        #region ITEMS

        /// <summary>
        /// A new item takes half the label's width and a quarter of its height, in the label's unit.
        /// </summary>
        private T NewItem<T>(T item) where T : Item
        {
            var label = thermalLabelEditor.CreateThermalLabel();
            // For the 4 by 3 inch starting label, this gives an item 2 wide and 0.75 high.
            item.Width = label.Width / 2;
            item.Height = label.Height / 4;
            return item;
        }

        private void AddItem(Item item)
        {
            // A cancelled dialog yields null, which leaves the label unchanged.
            if (item == null)
                return;
            var label = thermalLabelEditor.CreateThermalLabel();
            // The item goes into a label taken from the editor, and the whole label is reloaded to
            // show it.
            label.Items.Add(item);
            thermalLabelEditor.LoadThermalLabel(label);
        }

        private void InsertText_Click(object sender, RoutedEventArgs e)
        {
            AddItem(ShowItemDialog(NewItem(new TextItem { Text = Localization.TypeHere })));
        }

        private void InsertBarcode_Click(object sender, RoutedEventArgs e)
        {
            var barcode = NewItem(new BarcodeItem { Code = "12345678" });
            // The bars take the item's full height, which is 0.75 on the starting label.
            barcode.BarHeight = barcode.Height;
            AddItem(ShowItemDialog(barcode));
        }

        private void InsertImage_Click(object sender, RoutedEventArgs e)
        {
            // An image gets no default size, only a cache ID that the editor generates as unique.
            AddItem(ShowItemDialog(new ImageItem { CacheItemId = thermalLabelEditor.GenerateUniqueID() }));
        }

        private void InsertRectangle_Click(object sender, RoutedEventArgs e)
        {
            AddItem(ShowItemDialog(NewItem(new RectangleShapeItem())));
        }

        private void InsertEllipse_Click(object sender, RoutedEventArgs e)
        {
            AddItem(ShowItemDialog(NewItem(new EllipseShapeItem())));
        }

        private void InsertLine_Click(object sender, RoutedEventArgs e)
        {
            var line = NewItem(new LineShapeItem());
            // Zero height makes the line start with no vertical extent, half the label wide.
            line.Height = 0;
            AddItem(ShowItemDialog(line));
        }

        /// <summary>
        /// Opens the dialog that ItemDetails.GetItemType picks for the item; the edited copy on OK, else null.
        /// </summary>
        private Item ShowItemDialog(Item item)
        {
            // Each branch casts the item to the type its ItemType names and returns what the
            // dialog holds after OK; Unknown items open nothing and give null.
            switch (item.GetItemType())
            {
                case ItemType.Text:
                    var textDialog = new TextItemDialog { Owner = OwnerWindow, TextItem = (TextItem)item };
                    return textDialog.ShowDialog() == true ? textDialog.TextItem : null;
                case ItemType.Barcode:
                    var barcodeDialog = new BarcodeItemDialog { Owner = OwnerWindow, BarcodeItem = (BarcodeItem)item };
                    return barcodeDialog.ShowDialog() == true ? barcodeDialog.BarcodeItem : null;
                case ItemType.Image:
                    var imageDialog = new ImageItemDialog { Owner = OwnerWindow, ImageItem = (ImageItem)item };
                    return imageDialog.ShowDialog() == true ? imageDialog.ImageItem : null;
                case ItemType.Shape:
                    var shapeDialog = new ShapeItemDialog { Owner = OwnerWindow, ShapeItem = (ShapeItem)item };
                    return shapeDialog.ShowDialog() == true ? shapeDialog.ShapeItem : null;
                default:
                    return null;
            }
        }

        private void ReplaceItem(Item item, Item editedItem)
        {
            if (editedItem == null)
                return;
            var label = thermalLabelEditor.CreateThermalLabel();
            // The edited item takes the original's place by index, so its position in the item
            // list is kept.
            label.Items[label.Items.IndexOf(item)] = editedItem;
            thermalLabelEditor.LoadThermalLabel(label);
        }

        private void EditSelectedItem()
        {
            var item = thermalLabelEditor.CurrentSelection;
            if (item == null)
                return;
            try
            {
                // A failure while editing is logged and shown in the status bar instead of being
                // thrown to WPF.
                ReplaceItem(item, ShowItemDialog(item));
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                StatusBarMessage.Error(ex.Message);
            }
        }

        private void EditItem_Click(object sender, RoutedEventArgs e)
        {
            // The menu command and a double click on an item both edit it the same way.
            EditSelectedItem();
        }

        private void ThermalLabelEditor_ItemDoubleClick(object sender, EventArgs e)
        {
            EditSelectedItem();
        }

        private void Font_Click(object sender, RoutedEventArgs e)
        {
            // Only a selected text item can have its font changed; other selections are ignored.
            var textItem = thermalLabelEditor.CurrentSelection as TextItem;
            if (textItem == null)
                return;
            var dialog = new FontDialog { Owner = OwnerWindow, Font = textItem.Font };
            if (dialog.ShowDialog() != true)
                return;
            // The font change is made on a clone, which then replaces the original just as an
            // edited item does.
            var editedItem = (TextItem)textItem.Clone();
            editedItem.Font.UpdateFrom(dialog.Font);
            ReplaceItem(textItem, editedItem);
        }

        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete && thermalLabelEditor.CurrentSelection != null)
            {
                // Marking the key as handled stops the Delete from being processed again further
                // along the routed event.
                thermalLabelEditor.DeleteSelectedItems();
                e.Handled = true;
            }
        }

        #endregion

        #region PRINT

        private async void Print_Click(object sender, RoutedEventArgs e)
        {
            var label = thermalLabelEditor.CreateThermalLabel();
            // As with saving, an empty label is refused.
            if (label.Items.Count == 0)
            {
                MessageBox.Show(Localization.CantPrintEmptyCanvas, Localization.Warning, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            try
            {
                // The template is taken before the dialog opens; the dialog receives it as
                // XmlTemplate, and the print later uses this same text.
                var xmlTemplate = label.GetXmlTemplate();
                var dialog = new PrintJobDialog(_printService) { Owner = OwnerWindow, XmlTemplate = xmlTemplate };
                // Restores the previous job's printer, font-upload and database choices.
                dialog.SetLastPrinterSettings(_lastPrinterSettings, (_lastUploadUsedFonts, _lastDatabaseSettings));
                dialog.DPI = _labelDpi;
                if (dialog.ShowDialog() != true)
                    return;

                // Locals keep this job's values for the background task, because another print may
                // set the fields again before this one ends.
                var printerSettings = _lastPrinterSettings = dialog.PrinterSettings;
                var uploadUsedFonts = _lastUploadUsedFonts = dialog.UploadUsedFonts;
                // A dialog that returns no database settings keeps the previous ones.
                _lastDatabaseSettings = dialog.DatabaseSettings ?? _lastDatabaseSettings;

                var dataSourceType = dialog.DataSourceType;
                object data = null;
                // JSON and XML pass the text the dialog loaded, and Database passes the connection
                // settings; any other source type passes null.
                switch (dataSourceType)
                {
                    case DataSourceType.JSON:
                        data = dialog.LoadedJsonData;
                        break;
                    case DataSourceType.XML:
                        data = dialog.LoadedXmlData;
                        break;
                    case DataSourceType.Database:
                        data = _lastDatabaseSettings;
                        break;
                }

                StatusBarMessage.Working(Localization.PrintLabel);
                // Printing runs on a worker thread so the window stays responsive; PrintService
                // turns its own failures into an unsuccessful result.
                var result = await Task.Run(() => _printService.Print(xmlTemplate, printerSettings, dataSourceType, data, uploadUsedFonts));
                if (result.IsSuccessful)
                {
                    // Success goes through the messenger with the OK state and the localized
                    // message.
                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new StatusBarMessage(StatusBarState.OK, Localization.PrintedSuccessfully));
                }
                else
                {
                    StatusBarMessage.Error($"{Localization.ErrorDuringPrinting} {result.Message}");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex.ToString());
                StatusBarMessage.Error(ex.Message);
            }
        }

        #endregion

        #region LANGUAGE

        private void ChangeLanguage(string cultureCode)
        {
            // The culture changes only after the user confirms.
            if (MessageBox.Show(Localization.ChangeLanguageQuestion, Localization.LanguageChange, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                App.ChangeCulture(cultureCode);
            }
        }

        private void Czech_Click(object sender, RoutedEventArgs e)
        {
            // cs-CZ and en-US are the two cultures offered.
            ChangeLanguage("cs-CZ");
        }

        private void English_Click(object sender, RoutedEventArgs e)
        {
            ChangeLanguage("en-US");
        }

        #endregion
    }
}
