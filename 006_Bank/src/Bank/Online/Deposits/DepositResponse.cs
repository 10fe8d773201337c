/*
 * Acknowledgement for a deposit that returns the deposit record with its front and back images.
 * All three can be set only inside the assembly or by a subclass.
 */
using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Deposits
{
    [DataRoot("response")]
    public class DepositResponse : Ack
    {
        [DataProperty("deposit", DataSetType.Key)]
        public Deposit Deposit { get; protected internal set; }

        [DataProperty("front_image", DataSetType.Key)]
        public DepositImage FrontImage { get; protected internal set; }

        [DataProperty("back_image", DataSetType.Key)]
        public DepositImage BackImage { get; protected internal set; }
    }
}
