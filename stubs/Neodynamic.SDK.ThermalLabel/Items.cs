// Stand-in for Neodynamic's ThermalLabel SDK: the label items and their parts, with the members that the
// item dialogs, LabelEditor and PrintServiceLib read and write. They are plain data; PrintJob turns them into ZPL.
using System.IO;
using System.Xml.Serialization;

namespace Neodynamic.SDK.Printing
{
    [XmlInclude(typeof(TextItem)), XmlInclude(typeof(BarcodeItem)), XmlInclude(typeof(ImageItem))]
    [XmlInclude(typeof(RectangleShapeItem)), XmlInclude(typeof(EllipseShapeItem)), XmlInclude(typeof(CircleShapeItem)), XmlInclude(typeof(LineShapeItem))]
    public abstract class Item
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Item));

        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        public bool PrintAsGraphic { get; set; }
        public string DataField { get; set; }
        public string DataFieldFormatString { get; set; }
        public int RotationAngle { get; set; }

        /// <summary>
        /// A deep copy, made through the same XML form as the label template.
        /// </summary>
        public Item Clone()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return (Item)Serializer.Deserialize(new StringReader(writer.ToString()));
            }
        }
    }

    public class TextItem : Item
    {
        public string Text { get; set; }
        public Font Font { get; set; } = new Font();
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; }
        public FrameThickness BorderThickness { get; set; } = new FrameThickness();
        public RectangleCornerRadius CornerRadius { get; set; } = new RectangleCornerRadius();
        public TextAlignment TextAlignment { get; set; }
        public TextSizing Sizing { get; set; }
    }

    public class BarcodeItem : Item
    {
        public BarcodeSymbology Symbology { get; set; }
        public string Code { get; set; }
        public string Text { get; set; }
        public Font Font { get; set; } = new Font();
        public Font TextFont { get; set; } = new Font();
        public Color ForeColor { get; set; }
        public Color TextForeColor { get; set; }
        public Color BackColor { get; set; } = Color.White;
        public Color BorderColor { get; set; }
        public FrameThickness BorderThickness { get; set; } = new FrameThickness();
        public RectangleCornerRadius CornerRadius { get; set; } = new RectangleCornerRadius();
        public double BarWidth { get; set; }
        public double BarHeight { get; set; }
        public double BarRatio { get; set; } = 2;
        public bool DisplayCode { get; set; } = true;
        public int Dpi { get; set; }
        public BarcodeAlignment BarcodeAlignment { get; set; }
        public BarcodeSizing Sizing { get; set; }
        public TelepenEncoding TelepenEncoding { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public double AztecCodeModuleSize { get; set; }
        public double DataMatrixModuleSize { get; set; }
        public double QRCodeModuleSize { get; set; }
        public double HanXinCodeModuleSize { get; set; }
    }

    public class ImageItem : Item
    {
        public string SourceBase64 { get; set; }
        public string SourceFile { get; set; }
        public string CacheItemId { get; set; }
        public LockAspectRatio LockAspectRatio { get; set; }
        public Flip Flip { get; set; }
        public MonochromeSettings MonochromeSettings { get; set; } = new MonochromeSettings();
    }

    public class MonochromeSettings
    {
        public DitherMethod DitherMethod { get; set; }
        public int Threshold { get; set; } = 50;
        public bool ReverseEffect { get; set; }
    }

    public abstract class ShapeItem : Item
    {
        public Color StrokeColor { get; set; }
        public double StrokeThickness { get; set; }
    }

    public abstract class ClosedShapeItem : ShapeItem
    {
        public Color FillColor { get; set; } = Color.White;
    }

    public class RectangleShapeItem : ClosedShapeItem
    {
        public RectangleCornerRadius CornerRadius { get; set; } = new RectangleCornerRadius();
    }

    public class EllipseShapeItem : ClosedShapeItem
    {
    }

    public class CircleShapeItem : EllipseShapeItem
    {
    }

    public class LineShapeItem : ShapeItem
    {
    }

    public class Font
    {
        public string Name { get; set; } = "Arial";
        public double Size { get; set; } = 10;
        public FontUnit Unit { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool Underline { get; set; }
        public bool Strikeout { get; set; }
        /// <summary>
        /// Where the printer keeps this font after it was downloaded to it, e.g. E:ARIAL.TTF; null prints
        /// with the printer's scalable font.
        /// </summary>
        public string NameAtPrinterStorage { get; set; }

        public void UpdateFrom(Font font)
        {
            Name = font.Name;
            Size = font.Size;
            Unit = font.Unit;
            Bold = font.Bold;
            Italic = font.Italic;
            Underline = font.Underline;
            Strikeout = font.Strikeout;
            NameAtPrinterStorage = font.NameAtPrinterStorage;
        }
    }

    public class RectangleCornerRadius
    {
        public RectangleCornerRadius()
        {
        }

        public RectangleCornerRadius(double radius)
        {
            TopLeft = TopRight = BottomRight = BottomLeft = radius;
        }

        public double TopLeft { get; set; }
        public double TopRight { get; set; }
        public double BottomRight { get; set; }
        public double BottomLeft { get; set; }
    }

    public class FrameThickness
    {
        public FrameThickness()
        {
        }

        public FrameThickness(double thickness)
        {
            Left = Top = Right = Bottom = thickness;
        }

        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }
}
