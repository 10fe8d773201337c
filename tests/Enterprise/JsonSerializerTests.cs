/*
 * Runs the contract JSON serializer and deserializer over attributed types, either as round trips
 * or by parsing hand-written JSON. Results are checked as typed objects, or through
 * JsonObject.ParseDictionary as raw key maps that show the names actually written. The tests cover
 * direction filtering through serialization options, derived types picked by a "$type" member,
 * nested parameter dictionaries, leaving out nulls, enums as names or numbers, DateTimeOffset
 * offsets, culture-independent decimals, escaped slashes, skip keys at any depth, and the member
 * map of KeyValuePair. Several tests share the nested Sample type.
 */
using System;
using Enterprise;
using Enterprise.Security.Authentication;
using Enterprise.Security.Authentication.Challenges;
using Enterprise.Serialization;
using Bank.Vendors.CSID.Enrollment;
using Xunit;

namespace Tests.Enterprise
{
    public class JsonSerializerTests
    {
        [Fact]
        public void BankContractRoundTripHonoursEachMembersDirection()
        {
            // All three members are set so that the filtered write further down can show which
            // keys survive.
            var response = new CreditScoreEnrollmentResponse { Nonce = "n-1", IsLocked = true, Code = "ok" };

            // Unfiltered, every member goes both ways.
            var back = Deserializer.JsonContract<CreditScoreEnrollmentResponse>(Serializer.JsonContract(response));
            Assert.Equal("n-1", back.Nonce);
            Assert.True(back.IsLocked);
            Assert.Equal("ok", back.Code);

            // Written for Out: the Out members only, not the Read or Content ones.
            var outbound = new JsonSerializationOptions();
            // Adding Out to OutputData narrows the write to members tagged for that direction; the
            // round trip above passed no options.
            outbound.OutputData.Add(DataSetType.Out);
            var written = JsonObject.ParseDictionary(Serializer.JsonContract(response, outbound));
            Assert.Equal("n-1", written["nonce"]);
            // The missing "status_code" key, next to the "nonce" key that is present, shows that a
            // member not in the Out set was dropped.
            Assert.False(written.ContainsKey("status_code"));
        }

        [Fact]
        public void ChallengeIsReadAsTheDerivedTypeItsMessageNames()
        {
            // Read without ever writing the type first, as the app does with a server's answer.
            var response = Deserializer.JsonContract<AuthenticationResponse>(
                "{\"status_code\":\"200\",\"result\":{\"id\":\"1\"},\"challenges\":[{\"id\":\"3\",\"required\":true,\"question\":\"First pet?\",\"$type\":\"question\"}]}");

            // Result is cast to AuthenticationResult, so the check is against the enum member
            // rather than the raw stored value.
            Assert.Equal(AuthenticationResult.Challenge, (AuthenticationResult)response.Result);
            // Assert.Single fails unless exactly one challenge was read, and IsType requires the
            // exact derived class, so the trailing "$type" member must choose the type even though
            // it comes after the other fields.
            var challenge = Assert.IsType<SecurityQuestionChallenge>(Assert.Single(response.Challenges));
            // The JSON carries Id as the quoted string "3", so the reader has to convert quoted
            // digits into the numeric member.
            Assert.Equal(3, challenge.Id);
            Assert.Equal("First pet?", challenge.Question);
        }

        [Fact]
        public void SignInRequestWithItsParametersIsReadBack()
        {
            // The request nests credentials that carry a string dictionary, so the round trip
            // covers an object inside an object and a map inside that.
            var request = new AuthenticationRequest { User = new UserCredentials { PrincipalName = "alice", Password = "pw" } };
            request.User.Parameters["device"] = "phone";

            var back = Deserializer.JsonContract<AuthenticationRequest>(Serializer.JsonContract(request));

            Assert.Equal("alice", back.User.PrincipalName);
            // Reading back the "device" entry shows that the dictionary kept both its key and its
            // value.
            Assert.Equal("phone", back.User.Parameters["device"]);
        }

        [Fact]
        public void NullsAreLeftOutAndEnumsReadByNameOrNumber()
        {
            // Note is left null and only Day is set, so the written map should lack "note" and
            // hold the enum as text.
            var written = JsonObject.ParseDictionary(Serializer.JsonContract(new Sample { Day = DayOfWeek.Friday }));
            Assert.False(written.ContainsKey("note"));
            // The enum is written by its name, not as its number 5.
            Assert.Equal("Friday", written["day"]);

            // A lower-case name and an explicit null are both accepted, so name matching ignores
            // case and null is allowed for a string member.
            var byName = Deserializer.JsonContract<Sample>("{\"day\":\"friday\",\"note\":null}");
            Assert.Equal(DayOfWeek.Friday, byName.Day);
            Assert.Null(byName.Note);
            // The numeric form also reads: 2 is Tuesday because DayOfWeek counts from Sunday as 0.
            Assert.Equal(DayOfWeek.Tuesday, Deserializer.JsonContract<Sample>("{\"day\":2}").Day);
        }

        [Fact]
        public void DateTimeOffsetMemberKeepsItsOffset()
        {
            // The offset of two hours is not zero, so a writer that converted to UTC would lose it
            // visibly.
            var when = new DateTimeOffset(2024, 5, 1, 10, 0, 0, TimeSpan.FromHours(2));

            var back = Deserializer.JsonContract<Sample>(Serializer.JsonContract(new Sample { At = when }));

            // Equality on DateTimeOffset compares only the instant, so this line alone would pass
            // even if the offset were converted.
            Assert.Equal(when, back.At);
            // This separate check on Offset is what proves the offset was kept.
            Assert.Equal(TimeSpan.FromHours(2), back.At.Offset);
        }

        [Fact]
        public void NumbersAreWrittenWithADotWhateverTheCulture()
        {
            // The culture is saved and restored in finally, so later tests on this thread don't
            // run under the changed culture.
            var saved = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // This culture writes decimals with a comma, so a culture-bound writer would emit
                // "12,5", which would not read back as 12.5.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                var feature = new global::Bank.Online.Accounts.Features.UnknownAccountFeature();
                feature["rate"] = 12.5m;

                var back = Deserializer.JsonContract<global::Bank.Online.Accounts.Features.UnknownAccountFeature>(Serializer.JsonContract(feature));

                // Convert.ToDecimal accepts whatever numeric or string form the read-back value
                // has, so only the numeric value is compared.
                Assert.Equal(12.5m, Convert.ToDecimal(back["rate"]));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void EscapedSlashIsReadAsASlash()
        {
            // In the C# literal each \\/ becomes \/ in the JSON, which is the escaped form of a
            // slash that JSON allows; it must read back as a plain slash.
            var sample = Deserializer.JsonContract<Sample>("{\"note\":\"https:\\/\\/www.bank.example\\/\"}");

            Assert.Equal("https://www.bank.example/", sample.Note);
        }

        [Fact]
        public void SkippedKeysAreSkippedInNestedValuesToo()
        {
            var options = new JsonDeserializationOptions();
            // Any key named "meta" is skipped, whether it holds an object or a string.
            options.SkipKeys.Add("meta");

            // A dictionary of dictionaries puts "meta" at two depths: the top one holds an empty
            // object and the inner one holds a string.
            var back = Deserializer.JsonContract<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>(
                "{\"a\":{\"x\":\"1\",\"meta\":\"m\"},\"meta\":{}}", options);

            Assert.Equal(new[] { "a" }, back.Keys);
            // Only "x" remains inside "a", so the skip rule also applied inside the nested value.
            Assert.Equal(new[] { "x" }, back["a"].Keys);
        }

        [Fact]
        public void KeyValuePairIsMappedByItsPublicMembersOnly()
        {
            // Generate maps the struct by reflection. Expecting exactly Key then Value means no
            // private backing fields may appear in the map.
            var map = SerializationMap.Generate(typeof(System.Collections.Generic.KeyValuePair<string, int>));

            Assert.Equal(new[] { "Key", "Value" }, map.Lists.ConvertAll(list => list.Name));
        }

        /// <summary>
        /// These attribute names give the lower-case keys "day", "note" and "at" that the other
        /// tests write and read.
        /// </summary>
        [DataRoot("sample")]
        public class Sample
        {
            [DataAttribute("day")]
            public DayOfWeek Day { get; set; }

            [DataAttribute("note")]
            public string Note { get; set; }

            [DataAttribute("at")]
            public DateTimeOffset At { get; set; }
        }
    }
}
