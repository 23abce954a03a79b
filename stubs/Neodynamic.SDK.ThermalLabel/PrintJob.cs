// Stand-in for Neodynamic's ThermalLabel SDK: writes the ZPL for a label. Pictures are not rendered; a box of
// the image item's size stands in for them. Unlicensed, as every key is taken as not valid: each label carries
// a TRIAL mark.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Neodynamic.SDK.Printing
{
    public class PrintJob
    {
        public double Dpi { get; set; } = 203;
        public int Copies { get; set; } = 1;
        public PrintOrientation PrintOrientation { get; set; }

        /// <summary>
        /// One ^XA…^XZ block for each row of a DataTable DataSource, else one with the items' own values.
        /// </summary>
        public string GetNativePrinterCommands(ThermalLabel label)
        {
            var rows = label.DataSource is DataTable table ? table.Rows.Cast<DataRow>().ToArray() : new DataRow[] { null };
            var zpl = new StringBuilder();
            foreach (var row in rows)
            {
                zpl.Append("^XA^CI28");
                zpl.Append($"^PW{Dots(label, label.Width)}^LL{Dots(label, label.Height)}");
                zpl.Append(label.PrintMirror ? "^PMY" : "^PMN");
                if (!string.IsNullOrWhiteSpace(label.PrintSpeed))
                    zpl.Append("^PR").Append(label.PrintSpeed.Trim());
                zpl.Append(label.IsContinuous ? "^MNN" : label.MarkLength > 0 ? "^MNM" : "^MNW");
                zpl.Append(label.CutAfterPrinting ? "^MMC" : "^MMT");
                foreach (var item in label.Items)
                    zpl.Append(ItemCommands(label, item, row));
                zpl.Append("^FO10,10^A0N,30,30^FDTRIAL^FS");
                zpl.Append($"^PQ{Copies}^XZ\n");
            }
            return zpl.ToString();
        }

        private string ItemCommands(ThermalLabel label, Item item, DataRow row)
        {
            var origin = $"^FO{Dots(label, item.X)},{Dots(label, item.Y)}";
            int width = Dots(label, item.Width), height = Dots(label, item.Height);
            // Landscape turns every field a further 90°.
            var angle = item.RotationAngle + (PrintOrientation == PrintOrientation.Landscape ? 90 : 0);
            var orientation = "NRIB"[(angle % 360 + 360) % 360 / 90];
            switch (item)
            {
                // In this stub only NameAtPrinterStorage chooses the font, either that stored font
                // or the printer's scalable font 0. Font.Name, the style flags and PrintAsGraphic
                // are not used here, unlike the SDK, which can render text in a Windows font as a
                // graphic.
                case TextItem text:
                    var fontHeight = Math.Max(1, FontDots(text.Font));
                    var font = text.Font.NameAtPrinterStorage == null ? $"^A0{orientation},{fontHeight},{fontHeight}" : $"^A@{orientation},{fontHeight},{fontHeight},{text.Font.NameAtPrinterStorage}";
                    var block = width > 0 ? $"^FB{width},{Math.Max(1, height / fontHeight)},0,{"LCRJ"[(int)text.TextAlignment]}" : "";
                    return origin + font + block + Field(Value(text, text.Text, row));
                case BarcodeItem barcode:
                    var barHeight = Math.Max(1, Dots(label, barcode.BarHeight));
                    var readable = barcode.DisplayCode ? "Y" : "N";
                    var code = Value(barcode, barcode.Code, row);
                    var moduleWidth = $"^BY{Math.Max(1, Dots(label, barcode.BarWidth))},{barcode.BarRatio.ToString("0.0", CultureInfo.InvariantCulture)},{barHeight}";
                    switch (barcode.Symbology)
                    {
                        case BarcodeSymbology.Code39:
                            return origin + moduleWidth + $"^B3{orientation},N,{barHeight},{readable},N" + Field(code);
                        case BarcodeSymbology.Ean13:
                            return origin + moduleWidth + $"^BE{orientation},{barHeight},{readable},N" + Field(code);
                        case BarcodeSymbology.QRCode:
                            return origin + $"^BQN,2,{Math.Min(10, Math.Max(1, Dots(label, barcode.QRCodeModuleSize)))}" + Field("QA," + code);
                        case BarcodeSymbology.DataMatrix:
                            return origin + $"^BX{orientation},{Math.Max(1, Dots(label, barcode.DataMatrixModuleSize))},200" + Field(code);
                        // Every symbology not matched above, such as AztecCode, HanXinCode and
                        // Telepen, is written as Code 128 in this stub, unlike the SDK, which
                        // encodes each symbology as itself.
                        default:
                            return origin + moduleWidth + $"^BC{orientation},{barHeight},{readable},N,N" + Field(code);
                    }
                case ImageItem _:
                    return origin + $"^GB{width},{height},1^FS";
                case ShapeItem shape:
                    var thickness = Math.Max(1, Dots(label, shape.StrokeThickness));
                    var color = shape.StrokeColor == Color.White ? "W" : "B";
                    // A black fill is drawn as a stroke as thick as the shape.
                    if ((shape as ClosedShapeItem)?.FillColor == Color.Black)
                        thickness = Math.Max(thickness, Math.Min(width, height));
                    switch (shape)
                    {
                        case RectangleShapeItem rectangle:
                            var rounding = Math.Min(width, height) > 0 ? Math.Min(8, Dots(label, rectangle.CornerRadius.TopLeft) * 16 / Math.Min(width, height)) : 0;
                            return origin + $"^GB{width},{height},{thickness},{color},{rounding}^FS";
                        case CircleShapeItem _:
                            return origin + $"^GC{width},{thickness},{color}^FS";
                        case EllipseShapeItem _:
                            return origin + $"^GE{width},{height},{thickness},{color}^FS";
                        default:
                            return origin + (width == 0 || height == 0 ? $"^GB{width},{height},{thickness},{color},0" : $"^GD{width},{height},{thickness},{color},L") + "^FS";
                    }
            }
            return string.Empty;
        }

        private static string Value(Item item, string ownValue, DataRow row)
        {
            if (row == null || string.IsNullOrEmpty(item.DataField) || !row.Table.Columns.Contains(item.DataField))
                return ownValue;
            var value = row[item.DataField];
            return string.IsNullOrEmpty(item.DataFieldFormatString) ? Convert.ToString(value) : string.Format(item.DataFieldFormatString, value);
        }

        /// <summary>
        /// ^FH lets the data hold ^, ~ and _ as hexadecimal escapes.
        /// </summary>
        private static string Field(string data)
        {
            return "^FH^FD" + (data ?? string.Empty).Replace("_", "_5F").Replace("^", "_5E").Replace("~", "_7E") + "^FS";
        }

        private int Dots(ThermalLabel label, double value)
        {
            switch (label.UnitType)
            {
                case UnitType.Dot:
                    return (int)Math.Round(value);
                case UnitType.Mm:
                    return (int)Math.Round(value / 25.4 * Dpi);
                case UnitType.Cm:
                    return (int)Math.Round(value / 2.54 * Dpi);
                case UnitType.Point:
                    return (int)Math.Round(value / 72 * Dpi);
                default:
                    return (int)Math.Round(value * Dpi);
            }
        }

        private int FontDots(Font font)
        {
            switch (font.Unit)
            {
                case FontUnit.Point:
                    return (int)Math.Round(font.Size / 72 * Dpi);
                case FontUnit.Inch:
                    return (int)Math.Round(font.Size * Dpi);
                default:
                    return (int)Math.Round(font.Size);
            }
        }
    }
}
