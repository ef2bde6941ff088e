/*
 * Checks the MqCenUtils string helpers: URL and HTML encoding, square-bracket wrapping,
 * surrounding with delimiters, and an Encrypt/Decrypt round trip.
 */
using Xunit;

namespace MqCenUtilsNET.Tests
{
	public class StringTests
	{
		[Fact]
		public void EncodingsAndBrackets_RoundTrip()
		{
			Assert.Equal("a+b%26c", MqCenUtils.URLEncode("a b&c"));
			Assert.Equal("a b&c", MqCenUtils.URLDecode("a+b%26c"));
			Assert.Equal("&lt;b&gt;&amp;", MqCenUtils.HTMLEncode("<b>&"));
			Assert.Equal("[nID]", MqCenUtils.BracketString("nID"));
			// Bracketing an already bracketed name leaves it unchanged.
			Assert.Equal("[nID]", MqCenUtils.BracketString("[nID]"));
			Assert.Equal("nID", MqCenUtils.UnbracketString("[nID]"));
		}

		[Fact]
		public void SurroundString_SkipsOnlyWhenAskedAndAlreadySurrounded()
		{
			// With the flag left out, text already surrounded by the delimiter is kept as is.
			// Passing false surrounds it again.
			Assert.Equal("'x'", MqCenUtils.SurroundString("'x'", "'"));
			Assert.Equal("''x''", MqCenUtils.SurroundString("'x'", "'", false));
			Assert.Equal("'x'", MqCenUtils.SurroundString("x", "'", true));
			Assert.Equal("#2024-01-02#", MqCenUtils.SurroundStringSharp("2024-01-02"));
		}

		[Fact]
		public void Decrypt_GivesBackWhatEncryptWasGiven()
		{
			string encrypted = MqCenUtils.Encrypt("secret text");
			Assert.NotEqual("secret text", encrypted);
			Assert.Equal("secret text", MqCenUtils.Decrypt(encrypted));
		}
	}
}
