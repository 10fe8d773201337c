/*
 * One page of recipients: Recipients holds the items, and End is a nullable flag, so null is a
 * third state besides true and false. RecipientPageAnomaly covers the error case.
 */
namespace Core.Consumer.P2P.Recipients
{
    using Enterprise.Serialization;

    [DataRoot("recipients")]
    public class RecipientPage : IRecipientPage
    {
        #region Properties

        #region IRecipientPage Members

        [DataProperty("end", DataSetType.Sync, DataSetType.None)]
        public bool? End { get; set; }

        [DataProperty("recipients", DataSetType.Sync, DataSetType.None)]
        public IRecipientCollection Recipients { get; set; }
        #endregion IRecipientPage Members


        #endregion Properties
    }
}
