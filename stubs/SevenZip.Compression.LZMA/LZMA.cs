// Stand-in for the LZMA SDK's C# API (SevenZip.Compression.LZMA): the Encoder and Decoder calls that
// EditorUtility makes, handed to SharpCompress. The encoder writes a raw LZMA stream with the default properties.
using SharpCompress.Compressors.LZMA;
using System.IO;

namespace SevenZip.Compression.LZMA
{
    public class Encoder
    {
        public void WriteCoderProperties(Stream outStream)
        {
            var properties = new LzmaStream(new LzmaEncoderProperties(), false, Stream.Null).Properties;
            outStream.Write(properties, 0, properties.Length);
        }

        /// <summary>
        /// Encodes inStream to its end; the stream carries no length of its own, as the caller writes it.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            using (var lzma = new LzmaStream(new LzmaEncoderProperties(), false, outStream))
            {
                inStream.CopyTo(lzma);
            }
        }
    }

    public class Decoder
    {
        private readonly SharpCompress.Compressors.LZMA.Decoder _decoder = new SharpCompress.Compressors.LZMA.Decoder();

        public void SetDecoderProperties(byte[] properties)
        {
            _decoder.SetDecoderProperties(properties);
        }

        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            _decoder.Code(inStream, outStream, inSize, outSize, progress);
        }
    }
}
