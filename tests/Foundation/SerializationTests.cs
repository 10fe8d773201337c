/*
 * Tests Foundation's serialization using the Statement and StatementLine data objects.
 * MapDeserializer builds typed objects and arrays from plain dictionaries and lists keyed by
 * DataProperty names. JsonSerializer and JsonDeserializer round-trip a statement with an escaped
 * string, a UTC date and a nested list. A DateTimeOffset is written with its offset.
 * StrictBinarySerializer output is read back field by field, and JsonParser rejects input with a
 * missing comma.
 */
using System;
using System.Collections.Generic;
using Foundation.Serialization;
using Foundation.Serialization.Binary;
using Foundation.Serialization.Json;
using Xunit;

namespace Tests.Foundation
{
    [DataObject("statement_line")]
    public class StatementLine
    {
        [DataProperty("memo")]
        public string Memo { get; set; }

        [DataProperty("amount")]
        public decimal Amount { get; set; }
    }

    [DataObject("statement")]
    public class Statement
    {
        [DataProperty("account")]
        public string Account { get; set; }

        [DataProperty("opened")]
        public DateTime Opened { get; set; }

        [DataProperty("lines")]
        public List<StatementLine> Lines { get; set; }
    }

    public class SerializationTests
    {
        [Fact]
        public void MapOfValuesIsDeserializedIntoDataObjects()
        {
            // Keys are the DataProperty names, not the C# property names; "opened" is left out, so
            // Opened keeps its default.
            var map = new Dictionary<string, object>
            {
                ["account"] = "CHK-1",
                ["lines"] = new List<object>
                {
                    new Dictionary<string, object> { ["memo"] = "coffee", ["amount"] = -3.5m },
                    new Dictionary<string, object> { ["memo"] = "salary", ["amount"] = 2000m },
                }
            };

            // The nested list of maps becomes a List<StatementLine>, with each map filling one
            // line.
            var statement = MapDeserializer.Deserialize<Statement>(map);

            Assert.Equal("CHK-1", statement.Account);
            Assert.Equal(2, statement.Lines.Count);
            Assert.Equal("salary", statement.Lines[1].Memo);
            Assert.Equal(2000m, statement.Lines[1].Amount);
        }

        [Fact]
        public void JsonRoundTripKeepsNamesAndValues()
        {
            var statement = new Statement
            {
                Account = "SAV-2 \"joint\"",
                Opened = new DateTime(2024, 3, 1, 0, 0, 0, DateTimeKind.Utc),
                Lines = new List<StatementLine> { new StatementLine { Memo = "interest", Amount = 1.25m } }
            };

            var json = JsonSerializer.Serialize(statement);
            var back = JsonDeserializer.Deserialize<Statement>(json);

            // Inside the JSON the embedded quotes must appear escaped as \".
            Assert.Contains("\"account\":\"SAV-2 \\\"joint\\\"\"", json);
            Assert.Equal(statement.Account, back.Account);
            // The deserialized date is converted to UTC before comparing, so the test passes
            // whatever DateTimeKind it comes back with.
            Assert.Equal(statement.Opened, back.Opened.ToUniversalTime());
            Assert.Equal(1.25m, Assert.Single(back.Lines).Amount);
        }

        [Fact]
        public void DateTimeOffsetIsWrittenWithItsTimeOfDay()
        {
            var json = JsonSerializer.Serialize(new DateTimeOffset(2024, 5, 1, 10, 30, 0, TimeSpan.FromHours(2)));

            // 10:30 at +02:00 is written as an ISO string that keeps both the local time and the
            // offset, not converted to UTC.
            Assert.Equal("\"2024-05-01T10:30:00+02:00\"", json);
        }

        [Fact]
        public void MapListIsDeserializedIntoAnArray()
        {
            var tags = MapDeserializer.Deserialize<string[]>(new List<object> { "fees", "interest" });

            Assert.Equal(new[] { "fees", "interest" }, tags);
        }

        [Fact]
        public void BinaryFieldsAreReadBackInOrder()
        {
            var id = Guid.NewGuid();
            var writer = new StrictBinarySerializer();
            writer.AddString("CHK-1");
            writer.AddVariableInteger(300);
            writer.AddInt32(-42);
            writer.AddInt64(long.MaxValue);
            writer.AddGuid(id);
            writer.AddBytes(new byte[] { 1, 2, 3 });

            // The reader has no field names, so each Get call must follow the same order and type
            // as the Add calls.
            var reader = new StrictBinaryDeserializer(writer.Package());

            Assert.Equal("CHK-1", reader.GetString());
            // The variable-length integer is read back as an unsigned long, hence 300UL.
            Assert.Equal(300UL, reader.GetVariableInteger());
            Assert.Equal(-42, reader.GetInt32());
            Assert.Equal(long.MaxValue, reader.GetInt64());
            Assert.Equal(id, reader.GetGuid());
            Assert.Equal(new byte[] { 1, 2, 3 }, reader.GetBytes());
            // No byte left after the last field shows the reader consumed exactly what was
            // written.
            Assert.False(reader.IsAvailable(1));
        }

        [Fact]
        public void MalformedJsonIsRejected()
        {
            // The two members have no comma between them, so parsing must throw
            // JsonParserException.
            Assert.Throws<JsonParserException>(() => JsonParser.Parse("{\"account\": \"CHK-1\" \"x\": 1}"));
        }
    }
}
