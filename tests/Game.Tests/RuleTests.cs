using System.Linq;
using Xunit;

/// <summary>
/// Rules the jobs rest on: the compression of patch files and the protected values.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// A patch file compressed as the tools write it comes back whole through BZipClass, as the
	/// patcher decompresses it, including data larger than one read of the stream.
	/// </summary>
	[Fact]
	public void PatchFilesDecompressToWhatWasCompressed()
	{
		byte[] data = Enumerable.Range(0, 300000).Select(i => (byte)(i * 7 % 251)).ToArray();
		Assert.Equal(data, new BZipClass().DeCompressBytes(BZip2.CompressBytes(data)));
	}

	/// <summary>
	/// A protected value is kept encrypted under its own key and still adds up.
	/// </summary>
	[Fact]
	public void ProtectedValuesKeepTheirValueThroughTheCipher()
	{
		ProtectValue gold = new ProtectValue(1500);
		gold.AddValue(-200);
		Assert.Equal(1300, gold.GetValue());
	}
}
