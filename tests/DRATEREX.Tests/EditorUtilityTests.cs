/*
 * Unit tests for the label editor's helper code. They cover saving and reopening a label through
 * LZMA compression, reading a two-line license file, mapping font units to unit types,
 * culture-dependent resource strings, item type classification, and error logging beside the
 * assembly. Tests that change the working directory's files or the current UI culture put them
 * back in finally blocks.
 */
using DRATEREX;
using DRATEREX.LabelEditor;
using Neodynamic.SDK.Printing;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

namespace DRATEREX.Tests
{
    public class EditorUtilityTests
    {
        [Fact]
        public void SavedLabelOpensWithItsItems()
        {
            var label = new ThermalLabel(UnitType.Mm, 100, 50);
            label.Items.Add(new TextItem { Text = "Žluťoučký kůň", X = 5, Y = 10 });
            label.Items.Add(new BarcodeItem { Code = "12345678", Symbology = BarcodeSymbology.Ean13 });

            // The label is saved as its XML template compressed with LZMA, then reopened by
            // decompressing and parsing it. Comparing the regenerated template checks that nothing
            // is lost on the way.
            var saved = EditorUtility.CompressFileLZMA(label.GetXmlTemplate());
            var opened = ThermalLabel.CreateFromXmlTemplate(EditorUtility.DecompressFileLZMA(saved));

            Assert.Equal(label.GetXmlTemplate(), opened.GetXmlTemplate());
            // Indexes 0 and 1 assume the items come back in the order they were added.
            Assert.Equal("Žluťoučký kůň", ((TextItem)opened.Items[0]).Text);
            Assert.Equal(BarcodeSymbology.Ean13, ((BarcodeItem)opened.Items[1]).Symbology);
        }

        [Fact]
        public void LicenseNeedsTwoLines()
        {
            try
            {
                // The license file is read from the current working directory. Deleting it first
                // makes the missing-file case independent of earlier runs.
                File.Delete("license.txt");
                Assert.Null(EditorUtility.LoadNeodynamicLicense());

                File.WriteAllText("license.txt", "Owner only");
                // One line gives an owner but no key, so the loader must return null rather than a
                // half-filled pair.
                Assert.Null(EditorUtility.LoadNeodynamicLicense());

                // The trailing newline must not end up in the key.
                File.WriteAllText("license.txt", "Owner" + Environment.NewLine + "KEY-123" + Environment.NewLine);
                Assert.Equal(("Owner", "KEY-123"), EditorUtility.LoadNeodynamicLicense());
            }
            finally
            {
                File.Delete("license.txt");
            }
        }

        /// <summary>
        /// BarcodeElementUnit is expected to map to Cm, and an undefined value such as 99 falls
        /// back to Dot.
        /// </summary>
        [Theory]
        [InlineData(FontUnit.Dot, UnitType.Dot)]
        [InlineData(FontUnit.Point, UnitType.Point)]
        [InlineData(FontUnit.Inch, UnitType.Inch)]
        [InlineData(FontUnit.BarcodeElementUnit, UnitType.Cm)]
        [InlineData((FontUnit)99, UnitType.Dot)]
        public void FontUnitMapsToUnitType(FontUnit fontUnit, UnitType expected)
        {
            Assert.Equal(expected, EditorUtility.ConvertFontUnitToUnitType(fontUnit));
        }

        [Fact]
        public void LocalizationFollowsTheCulture()
        {
            // The UI culture is restored in finally so later tests do not run under cs-CZ or
            // en-US.
            var previous = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("cs-CZ");
                Assert.Equal("Připraveno", Properties.Localization.Ready);
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Ready", Properties.Localization.Ready);
            }
            finally
            {
                CultureInfo.CurrentUICulture = previous;
            }
        }

        [Fact]
        public void EachItemKindHasItsType()
        {
            Assert.Equal(ItemType.Text, new TextItem().GetItemType());
            Assert.Equal(ItemType.Barcode, new BarcodeItem().GetItemType());
            Assert.Equal(ItemType.Image, new ImageItem().GetItemType());
            Assert.Equal(ItemType.Shape, new RectangleShapeItem().GetItemType());
            Assert.Equal(ItemType.Shape, new CircleShapeItem().GetItemType());
            Assert.Equal(ItemType.Shape, new LineShapeItem().GetItemType());
        }

        [Fact]
        public void ErrorsAreLoggedBesideTheProgram()
        {
            // The log folder sits next to the assembly that defines Logger, not in the working
            // directory.
            var folder = Path.Combine(Path.GetDirectoryName(typeof(Logger).Assembly.Location), "Error Logs");
            // A fresh GUID makes the message unique, so a match cannot come from an earlier run's
            // log file.
            var message = "test error " + Guid.NewGuid();

            Logger.LogError(message);

            Assert.Contains(Directory.GetFiles(folder), file => File.ReadAllText(file).Contains(message));
        }
    }
}
