/*
 * Editor helpers: they turn text into a self-describing LZMA byte block and back, map a
 * ThermalLabel font unit to a unit type, and read a two-line license file. A compressed block is 5
 * bytes of coder properties, then the 8-byte length from BitConverter, then the LZMA stream.
 * DecompressFileLZMA reads exactly that layout, so the two methods must change together.
 */
using Neodynamic.SDK.Printing;
using SevenZip.Compression.LZMA;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace DRATEREX
{
    public static class EditorUtility
    {
        private static string LicencePath = "license.txt";

        #region COMPRESS AND DECOMPRESS LZMA

        public static byte[] CompressFileLZMA(string data)
        {
            using (var input = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            using (var output = new MemoryStream())
            {
                // Encode the file.
                var encoder = new SevenZip.Compression.LZMA.Encoder();
                encoder.WriteCoderProperties(output);
                // Stores the UTF-8 byte count, not the character count, as a 64-bit value; for
                // example "ab" writes 2. The decoder relies on it to know how much output to
                // produce.
                output.Write(BitConverter.GetBytes(input.Length), 0, 8);
                encoder.Code(input, output, input.Length, -1, null);
                return output.ToArray();
            }
        }

        public static string DecompressFileLZMA(byte[] data)
        {
            using (var input = new MemoryStream(data))
            using (var output = new MemoryStream())
            {
                // Read the decoder properties
                var properties = new byte[5];
                // Must mirror the 5 property bytes that WriteCoderProperties wrote at the start of
                // the block.
                input.Read(properties, 0, 5);

                // Read in the decompress file size.
                var fileLengthBytes = new byte[8];
                input.Read(fileLengthBytes, 0, 8);
                var fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

                // Decompress the file.
                var decoder = new SevenZip.Compression.LZMA.Decoder();
                decoder.SetDecoderProperties(properties);
                // Decoding stops once fileLength bytes have been written to output.
                decoder.Code(input, output, input.Length, fileLength, null);

                byte[] textBytes = output.ToArray();
                return Encoding.UTF8.GetString(textBytes, 0, textBytes.Length);
            }
        }

        public static UnitType ConvertFontUnitToUnitType(FontUnit fontUnit)
        {
            switch (fontUnit)
            {
                // Barcode element units have no matching unit type here and are mapped to
                // centimetres. Any unlisted font unit falls back to dots.
                case FontUnit.BarcodeElementUnit:
                    return UnitType.Cm;
                case FontUnit.Dot:
                    return UnitType.Dot;
                case FontUnit.Point:
                    return UnitType.Point;
                case FontUnit.Inch:
                    return UnitType.Inch;
                default:
                    return UnitType.Dot;
            }
        }

        #endregion

        #region NEODYNAMIC LICENSES

        /// <summary>
        /// Returns the first two non-empty lines as a pair. Returns null when the file is missing,
        /// empty, or has fewer than two lines.
        /// </summary>
        public static (string, string)? LoadNeodynamicLicense()
        {
            if (!File.Exists(LicencePath))
            {
                return null;
            }
            var txtContent = File.ReadAllText(LicencePath);
            // At least one Environment.NewLine is required. On Windows that is "\r\n", so a file
            // separated only by "\n" counts as one line and yields null.
            if (string.IsNullOrEmpty(txtContent) || !txtContent.Contains(Environment.NewLine))
            {
                return null;
            }

            // Blank lines are dropped, so "A\r\n\r\nB" yields ("A", "B"). Any lines after the
            // second are ignored.
            var lines = txtContent.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

            if (lines.Length < 2)
            {
                return null;
            }

            return (lines[0], lines[1]);
        }

        #endregion
    }
}
