/*
 * Extension helpers for label-editor items: one maps a printing item to an ItemType by runtime
 * type checks, and the other builds a random eight-character ID that the editor's FindName does
 * not already resolve, drawing again until it finds a free one.
 */
using System;
using System.Linq;

namespace DRATEREX.LabelEditor 
{
    public static class ItemDetails 
    {
        /// <summary>
        /// Seeded from a fresh GUID's hash so separate runs draw different ID sequences.
        /// </summary>
        static private Random random = new Random(Guid.NewGuid().GetHashCode());
        private const string IDCHARS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        public static ItemType GetItemType(this Neodynamic.SDK.Printing.Item item) 
        {
            // Checks run in this order and the first match wins; an item of none of the four kinds
            // yields Unknown.
            if (item is Neodynamic.SDK.Printing.ImageItem)
            {
                return ItemType.Image;
            }
            if (item is Neodynamic.SDK.Printing.ShapeItem)
            {
                return ItemType.Shape;
            }
            if (item is Neodynamic.SDK.Printing.TextItem)
            {
                return ItemType.Text;
            }
            if (item is Neodynamic.SDK.Printing.BarcodeItem)
            {
                return ItemType.Barcode;
            }
            return ItemType.Unknown;
        }

        public static string GenerateUniqueID(this Neodynamic.Windows.WPF.ThermalLabelEditor.ThermalLabelEditor editor)
        {
            if (editor == null) return string.Empty;
            string id = new string(Enumerable.Repeat(IDCHARS, 8).Select(s => s[random.Next(s.Length)]).ToArray());
            if (editor.FindName(id) == null)
            {
                return id;
            }

            return GenerateUniqueID(editor);
        }
    }
}
