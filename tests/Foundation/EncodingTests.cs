/*
 * Checks the Base64 and Base32 encoders against known values. It covers their alphabets, unpadded
 * output, decoding back, integer round trips, identifier round trips and the rejection of
 * characters outside an alphabet.
 */
using System.Text;
using Foundation;
using Foundation.Encoding;
using Xunit;

namespace Tests.Foundation
{
    public class EncodingTests
    {
        [Fact]
        public void Base64EncodesBytesWithoutPaddingAndDecodesBack()
        {
            var bytes = Encoding.ASCII.GetBytes("Many hands make light work.");

            // The bytes FB FF land on the last two alphabet positions. Standard spells them "+/",
            // the URL variant "-_", and neither adds '=' padding.
            var standard = Base64.Standard.Encode(new byte[] { 0xFB, 0xFF });
            var url = Base64.Url.Encode(new byte[] { 0xFB, 0xFF });

            Assert.Equal("+/8", standard);
            Assert.Equal("-_8", url);
            // 27 input bytes divide evenly into 3-byte groups, giving 36 characters with no
            // partial group.
            Assert.Equal("TWFueSBoYW5kcyBtYWtlIGxpZ2h0IHdvcmsu", Base64.Standard.Encode(bytes));
            Assert.Equal(bytes, Base64.Url.GetBytes("TWFueSBoYW5kcyBtYWtlIGxpZ2h0IHdvcmsu"));
        }

        [Fact]
        public void Base32EncodesBytesPerRfc4648AndDecodesBack()
        {
            var bytes = Encoding.ASCII.GetBytes("foobar");

            // "foobar" is the RFC 4648 test vector, shown without its '=' padding. The hex
            // alphabet gives different letters for the same bits.
            Assert.Equal("MZXW6YTBOI", Base32.Standard.Encode(bytes));
            Assert.Equal("CPNMUOJ1E8", Base32.Hex.Encode(bytes));
            // Decoding accepts lowercase input.
            Assert.Equal(bytes, Base32.Standard.GetBytes("mzxw6ytboi"));
        }

        [Fact]
        public void IntegersRoundTripThroughEachEncoding()
        {
            Assert.Equal(ulong.MaxValue, Base32.Safe.ToUInt64(Base32.Safe.Encode(ulong.MaxValue)));
            Assert.Equal(-12345, Base64.Url.ToInt32(Base64.Url.Encode(-12345)));
            // 32 in base 32 is one thirty-two and zero units, so "10".
            Assert.Equal("10", Base32.Hex.Encode(32));
        }

        [Fact]
        public void DistributedIdentifierRoundTripsThroughSafeBase32()
        {
            var id = new DistributedIdentifier { Node = 7, Sequence = 123456789UL, Offset = 3, RedirectTo = 42 };

            var parsed = DistributedIdentifier.Parse(id.ToString());

            Assert.Equal(id.Node, parsed.Node);
            Assert.Equal(id.Sequence, parsed.Sequence);
            Assert.Equal(id.Offset, parsed.Offset);
            Assert.Equal(id.RedirectTo, parsed.RedirectTo);
        }

        [Fact]
        public void InvalidCharactersAreRejected()
        {
            // '1' is outside the standard Base32 alphabet, which uses A–Z and 2–7.
            Assert.False(Base32.Standard.TryGetBytes("MZ1W", out _));
            Assert.False(Base64.Url.TryGetBytes("ab$d", out _));
            // A character above the ASCII range is refused even though the other three characters
            // are valid.
            Assert.False(Base64.Url.TryGetBytes("Zm9\u0176", out _));
            Assert.False(Base32.Safe.TryUInt32("ZZZZZZZZ", out _));
        }
    }
}
