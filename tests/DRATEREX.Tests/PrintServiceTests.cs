/*
 * End-to-end tests of the print service. They build ZPL previews from a one-item label template
 * and merge JSON and XML records into one label per record. They also check that bad data and
 * unreachable databases come back as unsuccessful results, and that jobs are sent over TCP or
 * written to a parallel port name. Network tests open a loopback TcpListener on a port the OS
 * chooses and compare what it receives with the result message.
 */
using Neodynamic.SDK.Printing;
using PrintServiceLib;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace DRATEREX.Tests
{
    public class PrintServiceTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets its own service.
        /// </summary>
        private readonly IPrintService _printService = new PrintService();

        /// <summary>
        /// The label is 4 by 3 inches with one text item. Its DataField "name" lets each data
        /// record replace the "Demo" text.
        /// </summary>
        private static string Template()
        {
            var label = new ThermalLabel(UnitType.Inch, 4, 3);
            label.Items.Add(new TextItem { Text = "Demo", X = 1, Y = 2, DataField = "name" });
            return label.GetXmlTemplate();
        }

        /// <summary>
        /// Port 0 makes the OS choose a free port. The listener is stopped at once, so nothing is
        /// listening on the returned port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Fact]
        public void DemoPreviewPlacesTheTextInDots()
        {
            var result = _printService.PreviewZPLPrint(Template(), 203);

            Assert.True(result.IsSuccessful, result.Message);
            // The item is at X=1 in, Y=2 in; at 203 dpi that is 1×203=203 and 2×203=406 dots,
            // hence ^FO203,406.
            Assert.Contains("^FO203,406^A0N", result.Message);
            Assert.Contains("^FDDemo^FS", result.Message);
        }

        [Theory]
        [InlineData(DataSourceType.JSON, "[{\"name\":\"Alpha\"},{\"name\":\"Beta\"}]")]
        [InlineData(DataSourceType.XML, "<Items><Item><name>Alpha</name></Item><Item><name>Beta</name></Item></Items>")]
        public void EachRecordGivesALabel(DataSourceType dataSourceType, string data)
        {
            var result = _printService.PreviewZPLPrint(Template(), 203, dataSourceType, data);

            Assert.True(result.IsSuccessful, result.Message);
            // Two records must give two ^XA label starts in record order, each with its field
            // value replacing the template text.
            Assert.Equal(2, Regex.Matches(result.Message, @"\^XA").Count);
            Assert.Matches(@"\^FDAlpha\^FS.*\^XZ\s*\^XA.*\^FDBeta\^FS", result.Message);
            Assert.DoesNotContain("Demo", result.Message);
        }

        [Fact]
        public void BadDataComesBackUnsuccessful()
        {
            var badJson = _printService.PreviewZPLPrint(Template(), 203, DataSourceType.JSON, "[{\"name\":");
            // No server listens on the FreePort port, so the database connection fails. That
            // failure must come back as an unsuccessful result with a message, not as an
            // exception.
            var noDatabase = _printService.PreviewZPLPrint(Template(), 203, DataSourceType.Database, new DatabaseSettings
            {
                Host = "127.0.0.1",
                Port = (ulong)FreePort(),
                ServiceName = "labels",
                Query = "SELECT name FROM items",
                User = "sa",
                Password = "secret",
                DatabaseType = DatabaseType.SQLServer
            });

            Assert.False(badJson.IsSuccessful);
            Assert.False(string.IsNullOrEmpty(badJson.Message));
            Assert.False(noDatabase.IsSuccessful);
            Assert.False(string.IsNullOrEmpty(noDatabase.Message));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task NetworkPrintSendsTheCopies(bool byHostName)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var receiving = Task.Run(async () =>
                {
                    // ReadToEndAsync finishes only when the service closes the connection, so the
                    // received text is the whole job.
                    using (var client = await listener.AcceptTcpClientAsync())
                    using (var reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        return await reader.ReadToEndAsync();
                });
                // As PrintJobDialog stores it: an address, or a name that is not one as PrinterName.
                var settings = new PrinterSettings
                {
                    CommunicationType = CommunicationType.Network,
                    NetworkIPAddress = byHostName ? null : IPAddress.Loopback,
                    PrinterName = byHostName ? "localhost" : null,
                    NetworkPort = ((IPEndPoint)listener.LocalEndpoint).Port,
                    NetworkTimeout = 10000,
                    Dpi = 203,
                    Copies = 3
                };

                // PrintDemoData needs no data, hence the null. The result message carries the ZPL
                // that was sent.
                var result = _printService.Print(Template(), settings, DataSourceType.PrintDemoData, null, false);

                Assert.True(result.IsSuccessful, result.Message);
                // WaitAsync caps the wait at ten seconds, so a service that never closes the
                // socket fails the test instead of hanging it.
                var received = await receiving.WaitAsync(TimeSpan.FromSeconds(10));
                Assert.Equal(result.Message, received);
                // Demo data keeps the template text and adds a TRIAL field at 10,10. Copies=3
                // becomes ^PQ3 just before ^XZ.
                Assert.Contains("^FDDemo^FS^FO10,10^A0N,30,30^FDTRIAL^FS^PQ3^XZ", received);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void ParallelPortPrintWritesThePort()
        {
            // A temporary file path is given as the parallel port name, so what the service writes
            // there can be read back.
            var port = Path.GetTempFileName();
            try
            {
                var settings = new PrinterSettings { CommunicationType = CommunicationType.ParallelPort, ParallelPortName = port, Dpi = 203, Copies = 2 };

                var result = _printService.Print(Template(), settings, DataSourceType.PrintDemoData, null, false);

                Assert.True(result.IsSuccessful, result.Message);
                Assert.Contains("^PQ2^XZ", File.ReadAllText(port));
            }
            finally
            {
                File.Delete(port);
            }
        }

        [Fact]
        public void NetworkPrintToAClosedPortFails()
        {
            // Nothing listens on the FreePort port, so the connection fails and Print must report
            // it as unsuccessful.
            var settings = new PrinterSettings { CommunicationType = CommunicationType.Network, NetworkIPAddress = IPAddress.Loopback, NetworkPort = FreePort(), NetworkTimeout = 10000, Dpi = 203 };

            var result = _printService.Print(Template(), settings, DataSourceType.PrintDemoData, null, false);

            Assert.False(result.IsSuccessful);
        }
    }
}
