/*
 * A base class for service enrollments. It holds the opt-in decision and when that last changed,
 * whether terms were agreed, which terms type applies, and a uri. Every field is marked for both
 * DataContract and DataAttribute serialization. CardManagementEnrollment derives from it and adds
 * no fields.
 */
using System;
using Enterprise;
using _Data = System.Runtime.Serialization;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using Enterprise.Security;
using Bank.Online.Terms;
namespace Bank.Online.Enrollment
{
	[_Data.DataContract(Name = "ServiceEnrollment", Namespace = "urn:bank:online:enrollment"), DataRoot("service")]
	public abstract class ServiceEnrollment:IServiceEnrollment
	{
		/// <summary>
		/// Decision and LastChanged can be read anywhere but set only in this assembly or
		/// subclasses. AgreeToTerms, TermsType and Uri have public setters.
		/// </summary>
		[_Data.DataMember, DataAttribute("decision", DataSet = DataSetType.All)]
		public Enum<OptInDecision> Decision
		{ get; protected internal set; }

		[_Data.DataMember, DataAttribute("last_changed", DataSet = DataSetType.All)]
		public DateTime? LastChanged
		{ get; protected internal set; }

		[_Data.DataMember, DataAttribute("agree_terms", DataSet = DataSetType.All)]
		public bool AgreeToTerms
		{ get; set; }

		/// <summary>
		/// This is nullable, so having no terms type stays distinct from every enum value.
		/// </summary>
		[_Data.DataMember, DataAttribute("terms", DataSet = DataSetType.All)]
		public TermsAndConditionsType? TermsType
		{ get; set; }

		[_Data.DataMember, DataAttribute("uri", DataSet = DataSetType.All)]
		public string Uri
		{ get; set; }
	}

	[_Data.DataContract(Name = "CardManagementEnrollment", Namespace = "urn:bank:online:enrollment"), DataRoot("card_management")]
	public partial class CardManagementEnrollment:ServiceEnrollment
	{}
}
