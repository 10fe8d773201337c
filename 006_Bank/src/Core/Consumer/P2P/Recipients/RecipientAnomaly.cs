/*
 * Takes the place of a recipient when the response was an anomaly. It derives from Anomaly and
 * implements every IRecipient member explicitly, each getter throwing the exception that
 * Responses.BuildException builds from this instance. Code that reads a recipient through
 * IRecipient therefore meets the error at its first property access rather than getting empty
 * data.
 */
namespace Core.Consumer.P2P.Recipients
{
    using System;

    using Bank.Online.Contacts;

    using Enterprise;
    using Enterprise.Serialization;

    using Foundation.Anomalies;

    [DataRoot("anomaly")]
    public class RecipientAnomaly : Anomaly, IRecipient
    {
        #region Properties

        /// <summary>
        /// Only getters are declared, and each is an explicit interface member, so a plain
        /// RecipientAnomaly reference shows none of them. Casting to IRecipient exposes them, and
        /// any read, of Id or of the later fields alike, throws.
        /// </summary>
        string IRecipient.Id
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime IRecipient.From
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IRecipient.Thru
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IRecipient.Modified
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IRecipient.LastUsed
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.DisplayAs
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.GivenName
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.Surname
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.Nickname
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.EmailAddress
        {
            get { throw Responses.BuildException(this); }
        }

        bool IRecipient.SendEmailNotifications
        {
            get { throw Responses.BuildException(this); }
        }

        PhoneNumber IRecipient.Phone
        {
            get { throw Responses.BuildException(this); }
        }

        bool IRecipient.SendSmsNotifications
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.DefaultSecurityQuestion
        {
            get { throw Responses.BuildException(this); }
        }

        string IRecipient.DefaultSecurityAnswer
        {
            get { throw Responses.BuildException(this); }
        }
        #endregion Properties
    }
}
