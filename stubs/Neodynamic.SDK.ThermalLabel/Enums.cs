// Stand-in for Neodynamic's ThermalLabel SDK: the enumerations that DRATEREX and PrintServiceLib name or list.
namespace Neodynamic.SDK.Printing
{
    public enum Color { Black, White }

    public enum UnitType { Inch, Mm, Cm, Dot, Point }

    public enum FontUnit { Point, Dot, Inch, BarcodeElementUnit }

    public enum TextAlignment { Left, Center, Right, Justify }

    public enum TextSizing { None, FitText }

    public enum BarcodeSymbology { Code128, Code39, Ean13, QRCode, DataMatrix, AztecCode, HanXinCode, Telepen }

    public enum BarcodeAlignment { TopLeft, TopCenter, TopRight, MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter, BottomRight }

    public enum BarcodeSizing { None, Fill, FitProportional }

    public enum TelepenEncoding { Ascii, Numeric }

    public enum Flip { None, Horizontal, Vertical, Both }

    public enum LockAspectRatio { None, WidthBased, HeightBased }

    public enum DitherMethod { Threshold, FloydSteinberg, Atkinson }

    public enum PrintOrientation { Portrait, Landscape }
}
