/*
 * Checks that DataCompressor's LZ4 functions shrink repetitive text and give back the same bytes,
 * also for empty input.
 */
using System.Text;
using Xunit;

/// <summary>
/// U4: LZ4 compression round trip.
/// </summary>
public class CompressionTests
{
    [Fact]
    public void CompressedBytesComeBackIdentical()
    {
        // Five thousand repeated letters make the input compressible enough to shrink.
        byte[] input = Encoding.UTF8.GetBytes(new string('a', 5000) + "KEY,ENGLISH\n_LEVEL,Level\n");

        byte[] packed = DataCompressor.LZ4Compress(input);

        Assert.True(packed.Length < input.Length);
        Assert.Equal(input, DataCompressor.LZ4Decompress(packed));
        Assert.Empty(DataCompressor.LZ4Decompress(DataCompressor.LZ4Compress(new byte[0])));
    }
}
