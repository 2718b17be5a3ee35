/*
 * Checks the XTea class from the outside: round trips for strings, Base64 text and byte buffers,
 * block padding and the length prefix, null results on malformed input, and the ways a key can be
 * given. The assembly attribute below turns off parallel test runs for the whole assembly. The
 * game tests change shared server settings and stored data that parallel runs would mix.
 */
using System.Linq;
using MiniGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class XTeaTests
{
    // A string and a byte buffer go through encryption and back unchanged.
    [Fact]
    public void StringAndBinaryRoundTrip()
    {
        var tea = new XTea("game key");
        string base64 = tea.EncryptStringWithBase64("Spinner 123");
        Assert.Equal("Spinner 123", new XTea(tea.Key).DecryptStringWithBase64(base64));

        var clear = Enumerable.Range(0, 21).Select(i => (byte)(i * 7)).ToArray();
        var sealedBytes = tea.EncryptBinary(clear);
        // 21 bytes pad to 24, the next multiple of the 8-byte block, behind a 4-byte length
        // prefix.
        Assert.Equal(4 + 24, sealedBytes.Length);
        var shifted = new byte[2].Concat(sealedBytes).ToArray();
        var other = new XTea();
        other.SetKey(tea.KeyInArray);
        Assert.Equal(clear, other.DecryptBinary(sealedBytes));
        // The offset and length overloads read the same sealed data from inside a larger buffer.
        Assert.Equal(clear, other.DecryptBinary(shifted, 2, 28));
        Assert.Equal("ab", tea.DecryptString(new byte[2].Concat(tea.EncryptString("ab")).ToArray(), 2, 8));
    }
}

public class XTeaRuleTests
{
    [Fact]
    public void PaddingAndLengthPrefix()
    {
        var tea = new XTea(1, 2, 3, 4);
        // Strings round up to the next multiple of 8 and gain a whole block when already a
        // multiple, so 5 bytes become 8, 8 become 16 and empty becomes 8.
        Assert.Equal(8, tea.EncryptString("12345").Length);
        Assert.Equal(16, tea.EncryptString("12345678").Length);
        Assert.Equal(8, tea.EncryptString("").Length);
        var sealedBytes = tea.EncryptBinary(new byte[] { 1, 2, 3, 4, 5 });
        Assert.Equal(12, sealedBytes.Length);
        // Binary output starts with the clear length, big-endian, ahead of the padded blocks.
        Assert.Equal(new byte[] { 0, 0, 0, 5 }, sealedBytes.Take(4));
        Assert.Equal(20, tea.EncryptBinary(new byte[8]).Length);
        // Trailing zero bytes are dropped when decrypting a string.
        Assert.Equal("abc", tea.DecryptString(tea.EncryptString("abc\0\0")));
    }

    [Fact]
    public void BadLengthsGiveNull()
    {
        var tea = new XTea("k");
        // Data after the prefix that is not a whole number of blocks, 7 or 9 bytes here, gives
        // null.
        Assert.Null(tea.DecryptBinary(new byte[11]));
        Assert.Null(tea.DecryptBinary(new byte[13]));
        var sealedBytes = tea.EncryptBinary(new byte[] { 9, 9 });
        // A stated length of 200 that the data cannot hold also gives null.
        sealedBytes[3] = 200;
        Assert.Null(tea.DecryptBinary(sealedBytes));
        Assert.Null(tea.DecryptString(new byte[7]));
    }

    [Fact]
    public void KeyForms()
    {
        var fromString = new XTea("AB");
        // The key string's bytes fill the four words big-endian from the first, and the rest stay
        // zero, the same as giving the one word directly.
        Assert.Equal(new uint[] { 0x41420000, 0, 0, 0 }, fromString.Key);
        var fromWords = new XTea(new uint[] { 0x41420000 });
        Assert.Equal(fromString.Key, fromWords.Key);
        var tea = new XTea();
        // SetKey reads only the first 16 bytes, so the three extra bytes change nothing.
        tea.SetKey(new XTea(5, 6, 7, 8).KeyInArray.Concat(new byte[] { 1, 2, 3 }).ToArray());
        Assert.Equal(new uint[] { 5, 6, 7, 8 }, tea.Key);
        Assert.Equal("x", new XTea(5, 6, 7, 8).DecryptStringWithBase64(tea.EncryptStringWithBase64("x")));
    }
}
