/*
 * Protected-system response for deposit setup that carries the deposit and two flags. FrontImage
 * and BackImage are booleans mapped from has_front_image and has_back_image, so they report
 * whether each image is present and hold no image data.
 */
using Bank.Online.Security;
using Enterprise.ServiceModel;
using Enterprise.Serialization;
using System;

namespace Bank.Online.Deposits
{
    [DataRoot("response")]
    public class DepositSetupResponse : ProtectedSystemResponse
    {
        [DataProperty("deposit", DataSetType.Key)]
        public Deposit Deposit { get; protected internal set; }

        [DataProperty("has_front_image", DataSetType.Key)]
        public Boolean FrontImage { get; protected internal set; }

        [DataProperty("has_back_image", DataSetType.Key)]
        public Boolean BackImage { get; protected internal set; }
    }
}
