/*
 * A WPF dialog that collects the settings for a label print job: how to reach the printer (local
 * queue, parallel port, serial port or network address), DPI, copies, orientation, printer
 * language, and where the label data comes from (demo data, a JSON or XML file, or a database
 * query). Init fills the lists and picks defaults when the dialog is constructed, and
 * SetLastPrinterSettings can then load an earlier job back into the controls. The Confirm button
 * writes the controls into the shared PrinterSettings object and sets DialogResult. The Preview
 * button asks the injected IPrintService for ZPL text and shows it, without touching
 * PrinterSettings.
 */
using DRATEREX.Properties;
using Microsoft.Win32;
using PrintServiceLib;
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace DRATEREX.LabelEditor
{
    /// <summary>
    /// Interaction logic for PrintJobDialog.xaml
    /// </summary>
    public partial class PrintJobDialog : Window
    {
        /// <summary>
        /// Printer names from the print service, also bound as printersCB's DataContext; null when
        /// the dialog was built without a service.
        /// </summary>
        string[] _localPrinters;
        public string LoadedJsonData { get; set; }
        public string LoadedXmlData { get; set; }

        public string XmlTemplate { get; set; }
        public PrinterSettings PrinterSettings { get; set; }
        public int Copies { get; set; }
        public PrintOrientation PrintOrientation { get; set; }
        /// <summary>
        /// Casts whatever the data source combo holds; Init selects index 0, so after construction
        /// there is always a value to cast.
        /// </summary>
        public DataSourceType DataSourceType { get => (DataSourceType)dataSourceCB.SelectedItem; }
        /// <summary>
        /// Built fresh on every read from the text boxes, and only while Database is selected,
        /// otherwise null. ulong.Parse throws FormatException on an empty or non-numeric port.
        /// Semicolons are stripped from the query, e.g. "SELECT * FROM t;" becomes "SELECT * FROM
        /// t".
        /// </summary>
        public DatabaseSettings DatabaseSettings { get => object.Equals(DataSourceType.Database, dataSourceCB.SelectedItem) ?
                new DatabaseSettings
                {
                    Host = hostTB.Text,
                    Port = ulong.Parse(portTB.Text),
                    ServiceName = serviceNameTB.Text,
                    Query = queryTB.Text.Replace(";",""),
                    User = userTB.Text,
                    Password = passwordTB.Password,
                    DatabaseType = App.ApplicationDatabaseType
                } : null; }
        public bool UploadUsedFonts { get => uploadFontsCHB.IsChecked == true; }
        /// <summary>
        /// A null IsChecked counts as false, as does an unchecked radio button.
        /// </summary>
        public bool UsePrintersRAM { get => fastPrintRB.IsChecked == true; }

        /// <summary>
        /// Every read parses DPITB again, so non-numeric text throws FormatException at the point
        /// of use.
        /// </summary>
        public int DPI
        {
            get { 
                return int.Parse(DPITB.Text); }
            set { 
                // Values below 1 are replaced, so setting 0 or -5 shows "600".
                if(value < 1) value = 600;
                DPITB.Text = value.ToString(); }
        }

        /// <summary>
        /// Null with the parameterless constructor; the printer list then stays empty and Preview
        /// does nothing.
        /// </summary>
        protected IPrintService PrintService { get; set; }

        public PrintJobDialog()
        {
            InitializeComponent();
            Init();
        }
        public PrintJobDialog(IPrintService printService)
        {
            // Assigned before Init because LoadLocalInstalledPrinters reads it while filling the
            // printer list.
            PrintService = printService;
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Loads a previous job back into the controls: Item1 is the upload-fonts flag and Item2
        /// optional database settings (the password is not restored). First throws
        /// InvalidOperationException when a stored language, orientation, printer or serial port
        /// name is not in the current list, for example a printer that is no longer installed.
        /// </summary>
        public void SetLastPrinterSettings(PrinterSettings settings, (bool,DatabaseSettings) additionalSettings)
        {
            if (settings == null)
                return;
            // Goes through the DPI setter, so a stored DPI below 1 shows as 600.
            DPI = (int)settings.Dpi;

            programmingLangsCB.SelectedItem = programmingLangsCB.Items.Cast<ComboBoxItem>().First(x => x.Content.ToString() == settings.ProgrammingLanguage.ToString());
            copiesTB.Text = settings.Copies.ToString();
            printOrientationCB.SelectedItem = printOrientationCB.Items.Cast<ComboBoxItem>().First(x => x.Content.ToString() == settings.PrintOrientation.ToString());
            fastPrintRB.IsChecked = settings.UsePrintersRAM;
            uploadFontsCHB.IsChecked = additionalSettings.Item1;
            if(additionalSettings.Item2 != null)
            {
                hostTB.Text = additionalSettings.Item2.Host;
                portTB.Text = additionalSettings.Item2.Port.ToString();
                serviceNameTB.Text = additionalSettings.Item2.ServiceName;
                queryTB.Text = additionalSettings.Item2.Query;
                userTB.Text = additionalSettings.Item2.User;
            }
            switch (settings.CommunicationType)
            {

                case CommunicationType.Local:
                    // The tab change is queued on the dispatcher, so it takes effect after this
                    // method has finished filling the fields.
                    Dispatcher.BeginInvoke((Action)(() => printCommunicationTabControl.SelectedIndex = 0));
                    // With no print service the DataContext is null and First throws
                    // ArgumentNullException.
                    printersCB.SelectedItem = ((string[])printersCB.DataContext).First(x => x == settings.PrinterName);
                    break;
                case CommunicationType.ParallelPort:
                    Dispatcher.BeginInvoke((Action)(() => printCommunicationTabControl.SelectedIndex = 1));
                    parallelPortTB.Text = settings.ParallelPortName;
                    break;
                case CommunicationType.SerialPort:
                    Dispatcher.BeginInvoke((Action)(() => printCommunicationTabControl.SelectedIndex = 2));
                    baudRateTB.Text = settings.SerialPortBaudRate.ToString();
                    dataBitsTB.Text = settings.SerialPortDataBits.ToString();
                    // Enum.GetNames lists names in value order and Handshake, Parity and StopBits
                    // number from 0 without gaps, so an enum value doubles as the combo index.
                    flowControlCB.SelectedIndex = (int)settings.SerialPortFlowControl;
                    parityCB.SelectedIndex = (int)settings.SerialPortParity;
                    stopBitsCB.SelectedIndex = (int)settings.SerialPortStopBits;
                    serialPortsCB.SelectedItem = ((string[])serialPortsCB.DataContext).First(x => x == settings.SerialPortName.ToString());
                    break;
                case CommunicationType.Network:
                    Dispatcher.BeginInvoke((Action)(() => printCommunicationTabControl.SelectedIndex = 3));
                    // When no IP address was stored, shows the printer name instead, matching
                    // ConstructPrinterSettings, which keeps text that is not an IP address as
                    // PrinterName.
                    IPAddressTB.Text = settings.NetworkIPAddress?.ToString() ?? settings.PrinterName;
                    IPPortTB.Text = settings.NetworkPort.ToString();
                    break;

            }
        }

        /// <summary>
        /// Lists are filled before SelectedIndex = 0 is set on them. PrinterSettings starts as a
        /// new object with NetworkTimeout 10000 and is filled later by ConstructPrinterSettings.
        /// </summary>
        private void Init()
        {
            LoadProgrammingLanguages();
            LoadSerialCommSettings();
            LoadLocalInstalledPrinters();
            programmingLangsCB.SelectedIndex = 0;
            printOrientationCB.SelectedIndex = 0;
            PrinterSettings = new PrinterSettings() { NetworkTimeout = 10000 };
            dataSourceCB.ItemsSource = Enum.GetValues(typeof(DataSourceType));
            dataSourceCB.SelectedIndex = 0;
        }
        
        private void LoadLocalInstalledPrinters()
        {
            // Without a print service (the parameterless constructor) the list stays empty.
            _localPrinters = PrintService?.LoadInstalledPrinters().ToArray();

            printersCB.DataContext = _localPrinters;
            printersCB.SelectedItem = null;
            if (printersCB.DataContext != null)
            {
                // FirstOrDefault below leaves the selection null when the default queue's name is
                // not in the service's list.
                var defaultPrinterName = LocalPrintServer.GetDefaultPrintQueue().Name;
                printersCB.SelectedItem = ((string[])printersCB.DataContext).ToList().FirstOrDefault(x => x.Equals(defaultPrinterName));

                // The last name containing "ZDesigner" takes the place of the default-printer pick
                // above; when no name matches, the default printer stays selected.
                printersCB.SelectedItem = ((string[])printersCB.DataContext).ToList().FindLast(x => x.Contains("ZDesigner")) ?? printersCB.SelectedItem;
            }
        }

        /// <summary>
        /// One ComboBoxItem per ProgrammingLanguage name; SetLastPrinterSettings and
        /// ConstructPrinterSettings match items by this Content string, so it must stay the exact
        /// enum name.
        /// </summary>
        private void LoadProgrammingLanguages()
        {
            programmingLangsCB.Items.Clear();

            foreach (var pLang in Enum.GetNames(typeof(ProgrammingLanguage)))
            {
                var lang = new ComboBoxItem()
                {
                    Content = pLang
                };

                programmingLangsCB.Items.Add(lang);
            }
        }
        
        private void LoadSerialCommSettings()
        {
            // When the machine reports no serial ports, nothing is selected, and confirming on the
            // serial tab then hits a null SelectedItem.
            serialPortsCB.DataContext = SerialPort.GetPortNames();
            parityCB.DataContext = Enum.GetNames(typeof(Parity));
            stopBitsCB.DataContext = Enum.GetNames(typeof(StopBits));
            flowControlCB.DataContext = Enum.GetNames(typeof(Handshake));

            if (((string[])serialPortsCB.DataContext).Length > 0)
            {
                serialPortsCB.SelectedIndex = 0;
            }

            // Indexes equal enum values here for the same value-ordering reason as in
            // SetLastPrinterSettings.
            parityCB.SelectedIndex = (int)Parity.None;
            stopBitsCB.SelectedIndex = (int)StopBits.One; 
            flowControlCB.SelectedIndex = (int)Handshake.None; 
        }

        /// <summary>
        /// A NullReferenceException comes from a combo with no selection, such as no printer or
        /// serial port, and is reported as "no printer selected". Other exceptions, such as
        /// FormatException from copies, DPI or port text, appear in the status bar and a message
        /// box. Setting DialogResult ends a modal dialog in every branch.
        /// </summary>
        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ConstructPrinterSettings();
                DialogResult = true;
            }
            catch (NullReferenceException)
            {
                DialogResult = false;
                StatusBarMessage.Error(Localization.NoPrinterSelected);
            }
            catch (Exception ex)
            {
                DialogResult = false;
                StatusBarMessage.Error(ex.Message);
                MessageBox.Show(ex.Message,Localization.Error,MessageBoxButton.OK,MessageBoxImage.Error);
                return;
            }
        }

        /// <summary>
        /// Tab indexes 0 to 3 must keep the same order as the tabs selected in
        /// SetLastPrinterSettings. Values are written into the PrinterSettings instance created in
        /// Init instead of a new one.
        /// </summary>
        private void ConstructPrinterSettings()
        {
            switch (printCommunicationTabControl.SelectedIndex)
            {
                case 0: //*** Using local printers
                    PrinterSettings.CommunicationType = CommunicationType.Local;
                    PrinterSettings.PrinterName = printersCB.SelectedItem.ToString();
                    break;

                case 1: //*** Using Parallel Port
                    PrinterSettings.CommunicationType = CommunicationType.ParallelPort;
                    PrinterSettings.ParallelPortName = parallelPortTB.Text;
                    break;

                case 2: //*** Using Serial port
                    PrinterSettings.CommunicationType = CommunicationType.SerialPort;
                    PrinterSettings.SerialPortName = serialPortsCB.SelectedItem.ToString();
                    PrinterSettings.SerialPortBaudRate = int.Parse(baudRateTB.Text);
                    PrinterSettings.SerialPortDataBits = int.Parse(dataBitsTB.Text);

                    PrinterSettings.SerialPortFlowControl = (Handshake)Enum.Parse(typeof(Handshake), flowControlCB.SelectedItem.ToString());
                    PrinterSettings.SerialPortParity = (Parity)Enum.Parse(typeof(Parity), parityCB.SelectedItem.ToString());
                    PrinterSettings.SerialPortStopBits = (StopBits)Enum.Parse(typeof(StopBits), stopBitsCB.SelectedItem.ToString());
                    break;

                case 3: //*** Using Network
                    PrinterSettings.CommunicationType = CommunicationType.Network;

                    // Stays this IPAddress.None instance when parsing throws; the check below
                    // compares against this same instance.
                    var ipAddress = IPAddress.None;

                    //Prepare IP address string (normalize to fix strings like "010")
                    try
                    {
                        var ipAddressStr = IPAddressTB.Text;
                        ipAddressStr = Regex.Replace(ipAddressStr, @"0*([0-9]+)", "${1}");
                        ipAddress = IPAddress.Parse(ipAddressStr);
                    }
                    catch (Exception ex)
                    {
                        //swallow exception
                        Console.WriteLine(ex.Message);
                    }

                    //If the text inputted wasn't able to be parsed to an IPAddress use it as the printer name
                    if (ipAddress != IPAddress.None)
                    {
                        PrinterSettings.NetworkIPAddress = ipAddress;
                    }
                    else
                    {
                        // NetworkIPAddress is left as it was; only the name carries the host text.
                        PrinterSettings.PrinterName = IPAddressTB.Text;
                    }

                    // Failure here, as with the parses below, reaches the general catch in
                    // ConfirmButton_Click.
                    PrinterSettings.NetworkPort = int.Parse(IPPortTB.Text);
                    break;
                default:
                    break;
            }

            // Runs for every tab, including an unmatched index, so these job-wide values are
            // always taken from the controls.
            Copies = int.Parse(copiesTB.Text);
            PrintOrientation = (PrintOrientation)Enum.Parse(typeof(PrintOrientation), ((ComboBoxItem)printOrientationCB.SelectedItem).Content.ToString());
            PrinterSettings.Dpi = this.DPI;
            PrinterSettings.ProgrammingLanguage = (ProgrammingLanguage)Enum.Parse(typeof(ProgrammingLanguage), ((ComboBoxItem)programmingLangsCB.SelectedItem).Content.ToString());
            PrinterSettings.Copies = Copies;
            PrinterSettings.PrintOrientation = PrintOrientation;
            PrinterSettings.UsePrintersRAM = UsePrintersRAM;
        }

        /// <summary>
        /// Builds a ZPL preview from the current template and DPI, with either demo data or the
        /// selected source, and shows the text in zplTB. Missing input is reported with a message
        /// box and stops the preview.
        /// </summary>
        private void PreviewButton_Click(object sender, RoutedEventArgs e)
        {
            if (PrintService == null)
                return;

            zplTB.Document.Blocks.Clear();

            PrintResult printResult = null;

            if (object.Equals(DataSourceType.PrintDemoData, dataSourceCB.SelectedItem))
            {
                try
                {
                    // Reads DPITB directly with double.Parse instead of going through the int DPI
                    // property.
                    printResult = PrintService.PreviewZPLPrint(XmlTemplate, double.Parse(DPITB.Text));
                }
                catch(Exception ex)
                {
                    MessageBox.Show(Localization.CriticalErrorOccurred + "\n" + ex.Message, Localization.Error.ToUpper());
                    Logger.LogError(ex.ToString());
                    // Shutdown does not stop this method; printResult stays null, so the null
                    // check further down returns.
                    Application.Current.Shutdown();
                }
                              
            }
            else
            {
                object dataSource = null;
                // Constant patterns match the boxed enum; PrintDemoData is handled above, and any
                // other value leaves dataSource null.
                switch (dataSourceCB.SelectedItem)
                {
                    case DataSourceType.JSON:
                        if (string.IsNullOrEmpty(LoadedJsonData))
                        {
                            MessageBox.Show(Localization.NoSelectedJson, $"{Localization.Error} - {Localization.NoJSON}", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        dataSource = LoadedJsonData;
                        break;
                    case DataSourceType.Database:
                        // Only checks that the fields are filled in; the port is parsed later,
                        // when the DatabaseSettings getter is read on the next lines.
                        if (!VerifyDatabaseInput())
                        {
                            MessageBox.Show(Localization.MissingDatabaseCredentials, $"{Localization.Error} - {Localization.NoDatabaseLogin}", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        dataSource = DatabaseSettings;
                        break;
                    case DataSourceType.XML:
                        if (string.IsNullOrEmpty(LoadedXmlData))
                        {
                            MessageBox.Show(Localization.NoSelectedXml, $"{Localization.Error} - {Localization.NoXML}", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                        }
                        dataSource = LoadedXmlData;
                        break;
                }
                try
                {
                    printResult = PrintService.PreviewZPLPrint(XmlTemplate, double.Parse(DPITB.Text), (DataSourceType)dataSourceCB.SelectedItem, dataSource);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Localization.CriticalErrorOccurred + "\n" + ex.Message, Localization.Error.ToUpper());
                    Logger.LogError(ex.ToString());
                    Application.Current.Shutdown();
                }                
            }            
            // Null only when the service call threw.
            if (printResult == null)
                return;

            // On success the message is the generated ZPL text; otherwise it is shown as an error.
            if (printResult.IsSuccessful)
            {               
                zplTB.AppendText(printResult.Message);
            }
            else
            {
                MessageBox.Show(printResult.Message, Localization.Error.ToUpper(), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Shows the panel for the chosen source only; PrintDemoData collapses all three.
        /// </summary>
        private void DataSource_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            jsonDataPanel.Visibility = (DataSourceType)dataSourceCB.SelectedItem == DataSourceType.JSON ? Visibility.Visible : Visibility.Collapsed;
            xmlDataPanel.Visibility = (DataSourceType)dataSourceCB.SelectedItem == DataSourceType.XML ? Visibility.Visible : Visibility.Collapsed;
            databaseSettingPanel.Visibility = (DataSourceType)dataSourceCB.SelectedItem == DataSourceType.Database ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Reads the whole file into memory and replaces any earlier JSON; cancelling the dialog
        /// keeps what was loaded before.
        /// </summary>
        private void SelectJsonButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                DefaultExt = ".json",
                Filter = "json (*.json)|*.json",
                Title = Localization.SelectJSONSourceFile
            };
            var result = dialog.ShowDialog();

            if (result == true)
            {
                LoadedJsonData = System.IO.File.ReadAllText(dialog.FileName);
                selectFileInfoBlock.Text = Localization.JSONFileLoaded;
            }
        }

        /// <summary>
        /// Same as the JSON picker, but stores XML text and updates the XML panel's status text.
        /// </summary>
        private void SelectXmlButton_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                DefaultExt = ".xml",
                Filter = "xml (*.xml)|*.xml",
                Title = Localization.SelectXMLSourceFile
            };
            var result = dialog.ShowDialog();

            if (result == true)
            {
                LoadedXmlData = System.IO.File.ReadAllText(dialog.FileName);
                selectFileInfoBlockXml.Text = Localization.XMLFileLoaded;
            }
        }

        /// <summary>
        /// True only when all six database fields are non-empty; whitespace-only text passes, and
        /// the port is not checked for being numeric.
        /// </summary>
        private bool VerifyDatabaseInput()
        {
            var validField = !string.IsNullOrEmpty(hostTB.Text);
            validField = validField && !string.IsNullOrEmpty(portTB.Text);
            validField = validField && !string.IsNullOrEmpty(serviceNameTB.Text);
            validField = validField && !string.IsNullOrEmpty(queryTB.Text);
            validField = validField && !string.IsNullOrEmpty(userTB.Text);
            validField = validField && !string.IsNullOrEmpty(passwordTB.Password);

            return validField;
        }
    }
}
