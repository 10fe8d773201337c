/*
 * Builds a fault response from two anomaly entries, a required-field warning and an access-denied
 * error, and round-trips it through JSON. It then checks that the deserialized object still
 * reports both entries through its acknowledgement interface.
 */
using Core.Consumer.P2P.Recipients;
using Enterprise;
using Enterprise.ServiceModel;
using Foundation.Anomalies;
using Responses = Foundation.Anomalies.Responses;
using Xunit;

namespace Tests.Bank
{
    public class AnomalyTests
    {
        [Fact]
        public void AnomalyAnswersAsAnAckAndRefusesItsPageData()
        {
            var raised = Responses.Create<RecipientPageAnomaly>(
                AnomalyHelpers.Required("A name is required.", "name"),
                AnomalyHelpers.AccessDenied("Not allowed."));

            // The round trip shows that the severities, field names and messages survive
            // serialization.
            var anomaly = Deserializer.JsonContract<RecipientPageAnomaly>(Serializer.JsonContract(raised));
            IAck ack = anomaly;

            Assert.Equal("A name is required.", ack.Message);
            Assert.Equal(RequestErrorSeverity.Warning, ack.Exceptions[0].Severity);
            Assert.Equal("name", ack.Exceptions[0].Field);
            Assert.Equal(RequestErrorSeverity.Error, ack.Exceptions[1].Severity);
            Assert.True(Responses.IsFault(anomaly));
            // Reading the page data of a fault response throws, and the exception carries the
            // first anomaly's message.
            var error = Assert.Throws<AnomalyException>(() => ((IRecipientPage)anomaly).Recipients);
            Assert.Equal("A name is required.", error.Message);
        }
    }
}
