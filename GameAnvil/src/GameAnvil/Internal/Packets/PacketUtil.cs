/*
 * LZ4 helpers for packet bodies. Compression runs at the fastest level into a fresh array, and
 * decompression treats a non-positive size as "not compressed".
 */
using System;
using K4os.Compression.LZ4;

namespace GameAnvil.Internal.Packets
{
    internal class PacketUtil
    {
        internal static int GetMaxCompressLength(int length) 
        {
            if (length < 0)
            {
                throw new ArgumentException("length must be >= 0, got " + length);
            }

            // kLZ4MaximumInputSize
            if (length >= 0x7E000000)
            {
                throw new ArgumentException("length must be < 2113929216");
            }
            
            // Worst-case output bound. For example, 1000 input bytes give 1000 + 3 + 16 = 1019.
            return length + length / 255 + 16;
        }

        internal static ArraySegment<byte> Decompress(ArraySegment<byte> body, int decompressSize)
        {
            if (decompressSize <= 0)
            {
                // The body comes back unchanged, so callers get the original bytes when the packet
                // was not compressed.
                return body;
            }
            
            // The output is exactly decompressSize bytes, so that value must be the true original
            // length.
            var decompressed = new byte[decompressSize];
            LZ4Codec.Decode(body.Array, body.Offset, body.Count, decompressed, 0, decompressSize);
            return new ArraySegment<byte>(decompressed);
        }

        /// <summary>
        /// Writes into outArray. With a non-positive size, outArray is left untouched.
        /// </summary>
        internal static void Decompress(ReadOnlySpan<byte> body, ArraySegment<byte> outArray, int decompressSize)
        {
            if (decompressSize <= 0)
            {
                return;
            }

            LZ4Codec.Decode(body, (Span<byte>) outArray);
        }
        
        internal static ArraySegment<byte> Compress(ArraySegment<byte> srcBuffer)
        {
            var maximumOutputSize = LZ4Codec.MaximumOutputSize(srcBuffer.Count);
            // The code treats a zero bound as input outside LZ4's accepted range and rejects it.
            if (maximumOutputSize == 0)
            {
                throw new ArgumentException($"length {srcBuffer.Count} is must 0 < length < 2113929216");
            }

            var compressed = new byte[maximumOutputSize];
            var compressedLength = LZ4Codec.Encode(srcBuffer.Array, srcBuffer.Offset, srcBuffer.Count, compressed, 0, compressed.Length, LZ4Level.L00_FAST);
            // The segment is trimmed to compressedLength, while the underlying array keeps its
            // full worst-case size.
            return new ArraySegment<byte>(compressed, 0, compressedLength);
        }
    }
}
