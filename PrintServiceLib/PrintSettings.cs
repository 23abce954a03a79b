/*
 * Plain settings and result types for printing a label. PrinterSettings picks a CommunicationType
 * and holds the fields for every transport side by side: the Windows printer name, the parallel
 * port, the serial line settings, and a network address, port and timeout. DatabaseSettings
 * describes the connection and query behind the Database data source, and PrintResult reports
 * success along with a message.
 */
using System.IO.Ports;
using System.Net;

namespace PrintServiceLib
{
    public enum CommunicationType { Local, ParallelPort, SerialPort, Network }

    public enum ProgrammingLanguage { ZPL }

    /// <summary>
    /// Same members in the same order as the SDK's PrintOrientation, but a separate type, so values
    /// have to be converted between the two.
    /// </summary>
    public enum PrintOrientation { Portrait, Landscape }

    /// <summary>
    /// PrintDemoData prints the template's own values.
    /// </summary>
    public enum DataSourceType { PrintDemoData, JSON, XML, Database }

    public enum DatabaseType { SQLServer }

    public class PrintResult
    {
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
    }

    public class PrinterSettings
    {
        public CommunicationType CommunicationType { get; set; }
        public ProgrammingLanguage ProgrammingLanguage { get; set; }
        public double Dpi { get; set; }
        /// <summary>
        /// Starts at 1, so settings that never set Copies ask for one copy rather than zero.
        /// </summary>
        public int Copies { get; set; } = 1;
        public PrintOrientation PrintOrientation { get; set; }
        public bool UsePrintersRAM { get; set; }
        /// <summary>
        /// The Windows printer for Local; the host name for Network when no address was given.
        /// </summary>
        public string PrinterName { get; set; }
        public string ParallelPortName { get; set; }
        public string SerialPortName { get; set; }
        public int SerialPortBaudRate { get; set; }
        public int SerialPortDataBits { get; set; }
        public Handshake SerialPortFlowControl { get; set; }
        public Parity SerialPortParity { get; set; }
        public StopBits SerialPortStopBits { get; set; }
        public IPAddress NetworkIPAddress { get; set; }
        public int NetworkPort { get; set; }
        /// <summary>
        /// Milliseconds.
        /// </summary>
        public int NetworkTimeout { get; set; }
    }

    public class DatabaseSettings
    {
        public string Host { get; set; }
        public ulong Port { get; set; }
        /// <summary>
        /// The database's name.
        /// </summary>
        public string ServiceName { get; set; }
        public string Query { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public DatabaseType DatabaseType { get; set; }
    }
}
