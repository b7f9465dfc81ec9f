/*
 * Wraps LZ4 stream compression for whole byte arrays, using CopyTo to drain a decompressing stream
 * into memory.
 */
using LZ4;
using System.IO;

public static class DataCompressor
{
    public static long CopyTo(Stream source, Stream destination)
    {
        byte[] buffer = new byte[2048]; // Fairly arbitrary size
        int bytesRead;
        long totalBytes = 0;

        // Read returns 0 only at the end of the stream, so the loop copies chunks of up to 2048
        // bytes until the source is exhausted.
        while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            destination.Write(buffer, 0, bytesRead);
            totalBytes += bytesRead;
        }

        return totalBytes;
    }

    public static byte[] LZ4Compress(byte[] inputBytes)
    {
        MemoryStream resultStream = new MemoryStream();

        using (LZ4Stream lz4Stream = new LZ4Stream(resultStream, System.IO.Compression.CompressionMode.Compress))
        {
            lz4Stream.Write(inputBytes, 0, inputBytes.Length);
        }

        // ToArray is read after the using block so the LZ4 stream is disposed first and has
        // written its remaining data into resultStream.
        return resultStream.ToArray();
    }

    public static byte[] LZ4Decompress(byte[] inputBytes)
    {
        byte[] result;
        using (MemoryStream memoryStream = new MemoryStream(inputBytes))
        using (LZ4Stream lz4Stream = new LZ4Stream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
        using (MemoryStream resultStream = new MemoryStream())
        {
            CopyTo(lz4Stream, resultStream);
            result = resultStream.ToArray();
        }

        return result;
    }
}
