/*
 * Turns a label's XML template into ZPL printer commands and delivers them. CreateCommands
 * rebuilds the label, binds it to the rows LoadData reads from JSON, XML or a SQL Server query,
 * and can put font downloads from UploadUsedFonts in front. Print then hands the bytes to Send,
 * which writes them to the Windows spooler, a parallel or serial port, or a TCP socket.
 * PreviewZPLPrint builds the commands the same way without sending them. Both public paths catch
 * every exception and return it as a PrintResult, and on success they return the generated
 * commands as the message.
 */
using Microsoft.Data.SqlClient;
using Neodynamic.SDK.Printing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Printing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace PrintServiceLib
{
    /// <summary>
    /// Every failure comes back as an unsuccessful PrintResult with the error's message.
    /// </summary>
    public class PrintService : IPrintService
    {
        public IEnumerable<string> LoadInstalledPrinters()
        {
            using (var printServer = new LocalPrintServer())
            {
                // ToList reads the queues while the print server is still open, before the using
                // block disposes it.
                return printServer.GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).Select(queue => queue.FullName).ToList();
            }
        }

        public PrintResult PreviewZPLPrint(string xmlTemplate, double dpi)
        {
            // With PrintDemoData, LoadData returns null, so the label is built with no data source
            // and prints its own values.
            return PreviewZPLPrint(xmlTemplate, dpi, DataSourceType.PrintDemoData, null);
        }

        public PrintResult PreviewZPLPrint(string xmlTemplate, double dpi, DataSourceType dataSourceType, object data)
        {
            try
            {
                // Only the DPI is filled in; copies and orientation are left at whatever
                // PrinterSettings starts with, and fonts are never uploaded for a preview.
                return new PrintResult { IsSuccessful = true, Message = CreateCommands(xmlTemplate, new PrinterSettings { Dpi = dpi }, dataSourceType, data, false) };
            }
            catch (Exception ex)
            {
                return new PrintResult { IsSuccessful = false, Message = ex.Message };
            }
        }

        public PrintResult Print(string xmlTemplate, PrinterSettings printerSettings, DataSourceType dataSourceType, object data, bool uploadUsedFonts)
        {
            try
            {
                var commands = CreateCommands(xmlTemplate, printerSettings, dataSourceType, data, uploadUsedFonts);
                // The command text is sent as UTF-8 bytes, and success is reported only after Send
                // returns without throwing.
                Send(printerSettings, Encoding.UTF8.GetBytes(commands));
                return new PrintResult { IsSuccessful = true, Message = commands };
            }
            catch (Exception ex)
            {
                return new PrintResult { IsSuccessful = false, Message = ex.Message };
            }
        }

        private static string CreateCommands(string xmlTemplate, PrinterSettings printerSettings, DataSourceType dataSourceType, object data, bool uploadUsedFonts)
        {
            var label = ThermalLabel.CreateFromXmlTemplate(xmlTemplate);
            label.DataSource = LoadData(dataSourceType, data);
            // The app's orientation value is converted to the library's enum by its number, so the
            // two enums must keep matching numeric values.
            var printJob = new PrintJob
            {
                Dpi = printerSettings.Dpi,
                Copies = printerSettings.Copies,
                PrintOrientation = (Neodynamic.SDK.Printing.PrintOrientation)printerSettings.PrintOrientation
            };
            // The left operand runs first, so UploadUsedFonts sets each text item's printer
            // storage name before GetNativePrinterCommands writes the label, and the font
            // downloads come ahead of the label in the output.
            return (uploadUsedFonts ? UploadUsedFonts(label) : string.Empty) + printJob.GetNativePrinterCommands(label);
        }

        /// <summary>
        /// One row for each label: the objects of a JSON array, the rows of an XML document's first table, or
        /// what the database query returns.
        /// </summary>
        private static DataTable LoadData(DataSourceType dataSourceType, object data)
        {
            switch (dataSourceType)
            {
                case DataSourceType.JSON:
                    return JsonConvert.DeserializeObject<DataTable>((string)data);
                case DataSourceType.XML:
                    var dataSet = new DataSet();
                    dataSet.ReadXml(new StringReader((string)data));
                    // Only the first table is used; any other tables in the document are ignored.
                    return dataSet.Tables[0];
                case DataSourceType.Database:
                    var databaseSettings = (DatabaseSettings)data;
                    // Host and port are joined as host,port, the form SQL Server uses to name a
                    // TCP port, for example db01,1433.
                    var builder = new SqlConnectionStringBuilder
                    {
                        DataSource = $"{databaseSettings.Host},{databaseSettings.Port}",
                        InitialCatalog = databaseSettings.ServiceName,
                        UserID = databaseSettings.User,
                        Password = databaseSettings.Password
                    };
                    using (var adapter = new SqlDataAdapter(databaseSettings.Query, builder.ConnectionString))
                    {
                        var table = new DataTable();
                        // Fill opens the connection, runs the query and closes the connection
                        // again, so no explicit Open is needed.
                        adapter.Fill(table);
                        return table;
                    }
                default:
                    // PrintDemoData and any other type give no data table.
                    return null;
            }
        }

        /// <summary>
        /// Downloads each font of the text items that the system's fonts folder holds as a TrueType file
        /// (Arial as arial.ttf) to the printer's E: storage, and has those items print with it.
        /// </summary>
        private static string UploadUsedFonts(ThermalLabel label)
        {
            var commands = new StringBuilder();
            var fontsFolder = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            // Grouping by font name downloads each font once, however many items use it.
            foreach (var textItems in label.Items.OfType<TextItem>().GroupBy(item => item.Font.Name))
            {
                // Spaces are dropped to find the file, so Courier New looks for CourierNew.ttf,
                // and a name made only of spaces is skipped.
                var fontName = textItems.Key.Replace(" ", string.Empty);
                var fontFile = Path.Combine(fontsFolder, fontName + ".ttf");
                if (fontName.Length == 0 || !File.Exists(fontFile))
                    continue;
                // The printer-side name is E: plus the first 8 upper-case letters or digits, so
                // CourierNew gives E:COURIERN.
                var storageName = "E:" + new string(fontName.ToUpperInvariant().Where(char.IsLetterOrDigit).Take(8).ToArray());
                var fontBytes = File.ReadAllBytes(fontFile);
                // This is the ZPL ~DY download: A for hex-encoded data and T for a TrueType font,
                // then the byte count and the file as hex at two characters per byte, so a
                // 40,000-byte file sends 80,000.
                commands.Append($"~DY{storageName},A,T,{fontBytes.Length},,{Convert.ToHexString(fontBytes)}\n");
                foreach (var textItem in textItems)
                    textItem.Font.NameAtPrinterStorage = storageName + ".TTF";
            }
            return commands.ToString();
        }

        private static void Send(PrinterSettings printerSettings, byte[] commands)
        {
            switch (printerSettings.CommunicationType)
            {
                case CommunicationType.Local:
                    SendToWindowsPrinter(printerSettings.PrinterName, commands);
                    break;
                case CommunicationType.ParallelPort:
                    // The port is written to as if it were a file, using its device name.
                    File.WriteAllBytes(printerSettings.ParallelPortName, commands);
                    break;
                case CommunicationType.SerialPort:
                    using (var serialPort = new SerialPort(printerSettings.SerialPortName, printerSettings.SerialPortBaudRate, printerSettings.SerialPortParity, printerSettings.SerialPortDataBits, printerSettings.SerialPortStopBits) { Handshake = printerSettings.SerialPortFlowControl })
                    {
                        serialPort.Open();
                        serialPort.Write(commands, 0, commands.Length);
                    }
                    break;
                case CommunicationType.Network:
                    // The dialog stores a name that is not an address as PrinterName.
                    using (var client = new TcpClient())
                    using (var timeout = new CancellationTokenSource(printerSettings.NetworkTimeout))
                    {
                        // The token cancels the connect after NetworkTimeout milliseconds, and the
                        // same value then limits the write.
                        var connecting = printerSettings.NetworkIPAddress != null
                            ? client.ConnectAsync(printerSettings.NetworkIPAddress, printerSettings.NetworkPort, timeout.Token)
                            : client.ConnectAsync(printerSettings.PrinterName, printerSettings.NetworkPort, timeout.Token);
                        // Blocks until connected, so a failed or timed-out connect throws here and
                        // reaches Print's catch.
                        connecting.AsTask().GetAwaiter().GetResult();
                        client.SendTimeout = printerSettings.NetworkTimeout;
                        client.GetStream().Write(commands, 0, commands.Length);
                    }
                    break;
            }
        }

        #region RAW PRINTING THROUGH THE WINDOWS SPOOLER

        /// <summary>
        /// Matches the spooler's level-1 document info: document name, output file and data type as
        /// Unicode strings, in that order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DocInfo
        {
            public string DocName;
            public string OutputFile;
            public string DataType;
        }

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool OpenPrinter(string printerName, out IntPtr printer, IntPtr defaults);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool ClosePrinter(IntPtr printer);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int StartDocPrinter(IntPtr printer, int level, ref DocInfo docInfo);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndDocPrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool StartPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool EndPagePrinter(IntPtr printer);

        [DllImport("winspool.drv", SetLastError = true)]
        private static extern bool WritePrinter(IntPtr printer, byte[] bytes, int count, out int written);

        /// <summary>
        /// Hands the commands to the printer's driver as they are (the RAW data type).
        /// </summary>
        private static void SendToWindowsPrinter(string printerName, byte[] commands)
        {
            // Each spooler call reports failure through its return value, and the Win32 error code
            // is turned into an exception for Print to return.
            if (!OpenPrinter(printerName, out var printer, IntPtr.Zero))
                throw new Win32Exception(Marshal.GetLastWin32Error());
            try
            {
                // OutputFile stays null so the job goes to the printer, and RAW keeps the driver
                // from reformatting the ZPL.
                var docInfo = new DocInfo { DocName = "DRATEREX label", DataType = "RAW" };
                // StartDocPrinter returns a job ID, with 0 meaning failure, and the calls run in
                // the order document, page, write.
                if (StartDocPrinter(printer, 1, ref docInfo) == 0 || !StartPagePrinter(printer) || !WritePrinter(printer, commands, commands.Length, out _))
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                EndPagePrinter(printer);
                EndDocPrinter(printer);
            }
            finally
            {
                // The handle is closed even when a call above throws.
                ClosePrinter(printer);
            }
        }

        #endregion
    }
}
