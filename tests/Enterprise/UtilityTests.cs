/*
 * Checks small helpers in the Enterprise library: base64url encoding of a Guid, text round trips
 * of OpenIdentifier values of several kinds, schema export of ResponseCodeDetail, and PropertyBag
 * falling back to a default when a stored value cannot convert.
 */
using System;
using Xunit;

namespace Tests.Enterprise
{
    public class UtilityTests
    {
        [Fact]
        public void Base64UrlRoundTripsGuidWithoutPadding()
        {
            Guid id = Guid.NewGuid();
            string text = global::Enterprise.Utility.ToBase64Url(id);

            // A Guid is 16 bytes, so standard base64 gives 24 characters ending in "==", and
            // dropping the padding leaves 22.
            Assert.Equal(22, text.Length);
            Assert.DoesNotContain('=', text);
            // Building a Guid from the decoded bytes proves that both the bytes and their order
            // survive.
            Assert.Equal(id, new Guid(global::Enterprise.Utility.FromBase64Url(text)));
        }

        [Fact]
        public void DecimalDateAndEmptyIdentifiersRoundTripThroughTheirText()
        {
            var at = new DateTime(2026, 12, 1, 8, 30, 0, DateTimeKind.Utc);

            // The identifier is written to StringValue and parsed back, and the decimal must keep
            // its fraction, 12.75.
            Assert.Equal(12.75m, global::Enterprise.OpenIdentifier.Parse(new global::Enterprise.OpenIdentifier(12.75m).StringValue).Value);
            // A DateTimeOffset goes in, but the parsed Value must equal the UTC DateTime it was
            // built from.
            Assert.Equal(at, global::Enterprise.OpenIdentifier.Parse(new global::Enterprise.OpenIdentifier(new DateTimeOffset(at)).StringValue).Value);
            var empty = global::Enterprise.OpenIdentifier.Parse(new global::Enterprise.OpenIdentifier(null).StringValue);
            // A null value round trips with the Empty code and a null Value.
            Assert.Equal(global::Enterprise.IdentifierType.Empty, (global::Enterprise.IdentifierType)empty.Code);
            Assert.Null(empty.Value);
        }

        [Fact]
        public void ResponseCodeDetailExportsItsSchemaBesideItsClassEnum()
        {
            // There is no assertion: the test passes as long as Export does not throw.
            new System.Runtime.Serialization.XsdDataContractExporter().Export(typeof(global::Enterprise.ServiceModel.ResponseCodeDetail));
        }

        [Fact]
        public void AValueThatCannotBeConvertedIsNotFoundInThePropertyBag()
        {
            var bag = new global::Enterprise.Collections.PropertyBag { ["count"] = "many" };

            // "many" cannot convert to int, so GetOrDefault returns the supplied 7 instead of
            // throwing.
            Assert.Equal(7, bag.GetOrDefault<int>("count", 7));
        }
    }
}
