/*
 * An Ack response that can also report whether a security challenge is needed and how a protected
 * system is currently gated. Its constructors only forward to Ack, turning an integer status into
 * a Decimal. ProtectedSystemInformation is normally produced from a TransactionProtectionProfile
 * through its implicit conversion, which derives Blocking from the availability date.
 */
using System;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Security
{
    [DataRoot("response")]
	public class ProtectedSystemResponse : Ack
	{
		[DataProperty("requires_challenge", type: DataSetType.Read, include: DataSetType.None)]
		public Boolean? RequiresSecurityChallenge { get; internal set; }

		[DataProperty("protected_system", type: DataSetType.Read, include: DataSetType.None)]
		public ProtectedSystemInformation SystemProtection { get; internal set; }

		public ProtectedSystemResponse() : base() { }
		public ProtectedSystemResponse(Boolean success) : base(success) { }
		public ProtectedSystemResponse(Int32 statusCode, String message = null) : base((Decimal)statusCode, message) { }
	}

	[DataRoot("protected_system")]
	public class ProtectedSystemInformation
	{
		[DataAttribute("blocking", type: DataSetType.Read)]
		public Boolean Blocking { get; protected internal set; }
		[DataAttribute("reason", type: DataSetType.Read)]
		public String Reason { get; protected internal set; }
		[DataAttribute("minimum_trust", type: DataSetType.Read)]
		public Enum<SystemTrustLevel> MinimumTrust { get; protected internal set; }
		[DataAttribute("available", type: DataSetType.Read)]
		public DateTime? AvailableOn { get; protected internal set; }

		/// <summary>
		/// Blocking is true when AvailableOn is after DateTime.UtcNow or missing; a missing date
		/// counts as MaxValue. Reason is left unset, and right must not be null because its members
		/// are read directly.
		/// </summary>
		public static implicit operator ProtectedSystemInformation(TransactionProtectionProfile right)
		{
			return new ProtectedSystemInformation() {
				Blocking = (right.AvailableOn.GetValueOrDefault(DateTime.MaxValue) > DateTime.UtcNow),
				MinimumTrust = right.MinimumTrust,
				AvailableOn = right.AvailableOn
			};
		}
	}
}
