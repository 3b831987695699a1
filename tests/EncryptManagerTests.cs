using Xunit;

/// <summary>
/// Job 18: the hidden-string codec.
/// </summary>
public class EncryptManagerTests
{
    [Fact]
    public void EncodeThenDecodeGivesTheTextBack()
    {
        Assert.Equal("Level 12 cleared", EncryptManager.decode(EncryptManager.encode("Level 12 cleared")));
    }
}
