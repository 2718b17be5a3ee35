using System.Linq;
using MiniGame;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class XTeaTests
{
    // Job 23: a string and a byte buffer go through encryption and back unchanged.
    [Fact]
    public void StringAndBinaryRoundTrip()
    {
        var tea = new XTea("game key");
        string base64 = tea.EncryptStringWithBase64("Spinner 123");
        Assert.Equal("Spinner 123", new XTea(tea.Key).DecryptStringWithBase64(base64));

        var clear = Enumerable.Range(0, 21).Select(i => (byte)(i * 7)).ToArray();
        var sealedBytes = tea.EncryptBinary(clear);
        Assert.Equal(4 + 24, sealedBytes.Length);
        var other = new XTea();
        other.SetKey(tea.KeyInArray);
        Assert.Equal(clear, other.DecryptBinary(sealedBytes));
    }
}
