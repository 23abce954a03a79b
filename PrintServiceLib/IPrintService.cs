using System.Collections.Generic;

namespace PrintServiceLib
{
    public interface IPrintService
    {
        IEnumerable<string> LoadInstalledPrinters();

        /// <summary>
        /// The ZPL for the template with its own values, in PrintResult.Message.
        /// </summary>
        PrintResult PreviewZPLPrint(string xmlTemplate, double dpi);

        /// <summary>
        /// The ZPL for the template bound to the data: JSON or XML text, or DatabaseSettings.
        /// </summary>
        PrintResult PreviewZPLPrint(string xmlTemplate, double dpi, DataSourceType dataSourceType, object data);

        PrintResult Print(string xmlTemplate, PrinterSettings printerSettings, DataSourceType dataSourceType, object data, bool uploadUsedFonts);
    }
}
