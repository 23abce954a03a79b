// Stand-in for Neodynamic's WPF ThermalLabel editor: its unit conversion and the picture preview of an image item.
using Neodynamic.SDK.Printing;
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace Neodynamic.Windows.ThermalLabelEditor
{
    public static class UnitUtils
    {
        /// <summary>
        /// A dot is taken as a screen pixel, 1/96 inch.
        /// </summary>
        public static double Convert(UnitType fromUnit, double value, UnitType toUnit, int decimals)
        {
            return Math.Round(value / UnitsPerInch(fromUnit) * UnitsPerInch(toUnit), decimals);
        }

        private static double UnitsPerInch(UnitType unit)
        {
            switch (unit)
            {
                case UnitType.Mm:
                    return 25.4;
                case UnitType.Cm:
                    return 2.54;
                case UnitType.Point:
                    return 72;
                case UnitType.Dot:
                    return 96;
                default:
                    return 1;
            }
        }
    }

    public static class ImageItemUtils
    {
        /// <summary>
        /// Decodes SourceBase64 as it is, without the SDK's monochrome rendering; none when it is empty.
        /// </summary>
        public static BitmapSource ConvertToBitmap(ImageItem imageItem)
        {
            if (string.IsNullOrWhiteSpace(imageItem.SourceBase64))
                return null;
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(System.Convert.FromBase64String(imageItem.SourceBase64));
            bitmap.EndInit();
            return bitmap;
        }
    }
}
