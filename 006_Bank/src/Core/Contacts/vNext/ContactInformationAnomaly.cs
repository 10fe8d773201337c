/*
 * Lets an anomaly stand where IContactInformation is expected. It derives from Anomaly and
 * implements every contact field explicitly, each getter throwing the exception that
 * Responses.BuildException builds from this instance. Code holding an IContactInformation
 * therefore fails on its first field read when the object is an anomaly, instead of seeing nulls.
 * Because the members are explicit, they are reachable only through the interface.
 */
using Foundation.Anomalies;
using System;

namespace Core.Contacts.vNext
{
    public abstract class ContactInformationAnomaly : Anomaly, IContactInformation
    {
        /// <summary>
        /// Every getter here throws instead of returning, so none ever yields a value.
        /// </summary>
        string IContactInformation.Id
        {
            get { throw Responses.BuildException(this); }
        }

        string IContactInformation.Tag
        {
            get { throw Responses.BuildException(this); }
        }

        short? IContactInformation.Ordinal
        {
            get { throw Responses.BuildException(this); }
        }

        bool? IContactInformation.IsEnabled
        {
            get { throw Responses.BuildException(this); }
        }

        bool? IContactInformation.IsPrimary
        {
            get { throw Responses.BuildException(this); }
        }

        bool? IContactInformation.AllowSolicitation
        {
            get { throw Responses.BuildException(this); }
        }

        bool? IContactInformation.AllowChallenges
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IContactInformation.From
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IContactInformation.Thru
        {
            get { throw Responses.BuildException(this); }
        }

        DateTime? IContactInformation.VerifiedOn
        {
            get { throw Responses.BuildException(this); }
        }
    }
}
