/*
 * Security-related settings for online users. FeatureVisibilitySettings reads and writes one
 * FeatureVisibility flag set through Boolean views. LimitedAccessPassword entries carry a password
 * that can be reshaped into lowercase groups of four, and the collection and response types apply
 * that reshaping in place. UserProfile gathers a user's session, name, protection and enrollment
 * records. EligibleFeatures answers feature questions from one FeatureAccess flag set, where every
 * check also requires the General flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Enterprise;
using Enterprise.Serialization;
using Enterprise.ServiceModel;

namespace Bank.Online.Security
{
	[DataContract(Name = "HiddenFeatures", Namespace = "urn:bank:online:security")]
	[DataRoot("visibility")]
	public class FeatureVisibilitySettings
	{
		[DataMember]
		[DataAttribute("flags", type: DataSetType.Read, Format = "d")]
		public Enum<FeatureVisibility> Flags { get; protected internal set; }

		/// <summary>
		/// The first three views invert Hide flags: true means the bit is clear. A null Flags
		/// therefore reads as shown, and setting true clears the bit.
		/// </summary>
		[IgnoreData]
		public Boolean AccountSummary { get { return !IsSet(FeatureVisibility.HideAccountSummary); } set { Set(FeatureVisibility.HideAccountSummary, !value); } }
		[IgnoreData]
		public Boolean BillPayments { get { return !IsSet(FeatureVisibility.HideBillPayments); } set { Set(FeatureVisibility.HideBillPayments, !value); } }
		[IgnoreData]
		public Boolean Transfers { get { return !IsSet(FeatureVisibility.HideTransfers); } set { Set(FeatureVisibility.HideTransfers, !value); } }
		/// <summary>
		/// Not inverted, since it maps a Show flag: a null Flags reads as false here.
		/// </summary>
		[IgnoreData]
		public Boolean PendingRunningBalance { get { return IsSet(FeatureVisibility.ShowPendingRunningBalance); } set { Set(FeatureVisibility.ShowPendingRunningBalance, value); } }

		/// <summary>
		/// True only when every bit in settings is present. A null Flags gives false, while
		/// settings of None gives true for any non-null Flags, since x &amp; 0 == 0.
		/// </summary>
		public Boolean IsSet(FeatureVisibility settings)
		{
			return (Flags != null) && ((FeatureVisibility)Flags & settings) == settings;
		}

		/// <summary>
		/// Null Flags is first set to None so the bit operations have a value to work on. Only the
		/// given bits change, and a false write on a null Flags still leaves Flags as None rather
		/// than null.
		/// </summary>
		public void Set(FeatureVisibility settings, Boolean value)
		{
			if (Flags == null)
				Flags = FeatureVisibility.None;

			if (value)
				Flags |= settings;
			else
				Flags &= ~settings;
		}

		public static implicit operator FeatureVisibilitySettings(FeatureVisibility right)
		{
			return new FeatureVisibilitySettings() { Flags = right };
		}
	}

	[DataContract(Name = "LimitedAccessPassword", Namespace = "urn:bank:online:security")]
	[DataRoot("limited_access_password")]
	public class LimitedAccessPassword
	{
		/// <summary>
		/// Backing value for Uri. Uri is recomputed from this Guid on every read through
		/// ToBase64Url, and the private setter rebuilds the Guid from text through FromBase64Mixed.
		/// </summary>
		internal Guid _oid;

		[DataMember]
		[DataProperty("uri", type: DataSetType.Read, include: DataSetType.None)]
		public String Uri { get { return _oid.ToBase64Url(); } private set { _oid = new Guid(value.FromBase64Mixed()); } }

		[DataMember]
		[DataProperty("created", type: DataSetType.Read, include: DataSetType.None)]
		public DateTime Created { get; internal set; }

		[DataMember]
		[DataProperty("last_accessed", type: DataSetType.Read, include: DataSetType.None)]
		public DateTime? LastAccessed { get; internal set; }

		[DataMember]
		[DataProperty("revoked", type: DataSetType.Read, include: DataSetType.None)]
		public DateTime? Revoked { get; internal set; }

		[DataMember]
		[DataProperty("name", type: DataSetType.Read, include: DataSetType.None)]
		public String Name { get; internal set; }

		[DataMember]
		[DataProperty("password", type: DataSetType.Read, include: DataSetType.None)]
		public String Password { get; internal set; }

		/// <summary>
		/// Blank or null passwords come back unchanged, and revoked entries give null. Any other
		/// password has a space after every fourth character, then is trimmed and lowercased. For
		/// example "ABCDEFGH" becomes "ABCD EFGH " and then "abcd efgh", and "ABCDEF" becomes "abcd
		/// ef".
		/// </summary>
		internal String GetFriendlyPassword()
		{
			if (String.IsNullOrWhiteSpace(Password))
				return Password;

			// Checked after the blank test, so a revoked entry with a blank password returns the
			// blank, not null.
			if (Revoked.HasValue)
				return (null);

			// Capacity is length plus one space per full group of four: 8 characters reserve 8 + 2
			// = 10.
			var pass = new System.Text.StringBuilder(Password.Length + (Int32)Math.Floor((Decimal)Password.Length / 4M));

			// The index is 1-based so that i % 4 == 0 falls right after characters 4, 8, 12 and so
			// on.
			for (Int32 i = 1; i <= Password.Length; i++)
			{
				pass.Append(Password[i - 1]);

				if ((i % 4) == 0)
					pass.Append(' ');
			}

			return (pass.ToString().Trim().ToLower());
		}
	}

	[CollectionDataContract(Name = "LimitedAccessPasswordCollection", Namespace = "urn:bank:online:security")]
	[DataRoot("limited_access_passwords")]
	public class LimitedAccessPasswordCollection : List<LimitedAccessPassword>
	{
		public LimitedAccessPasswordCollection() : base() { }
		public LimitedAccessPasswordCollection(Int32 capacity) : base(capacity) { }
		public LimitedAccessPasswordCollection(IEnumerable<LimitedAccessPassword> collection) : base(collection) { }

		/// <summary>
		/// Overwrites each Password in place and must run only once per list. Running it again
		/// regroups the spaced text: "abcd efgh" becomes "abcd  efg h".
		/// </summary>
		internal void ShowFriendlyPasswords()
		{
			for (Int32 i = 0; i < Count; i++)
			{
				this[i].Password = this[i].GetFriendlyPassword();
			}
		}

		/// <summary>
		/// A null entry gives a null collection, not an empty one.
		/// </summary>
		public static implicit operator LimitedAccessPasswordCollection(LimitedAccessPassword right)
		{
			if (right == null)
				return (null);

			return new LimitedAccessPasswordCollection() { right };
		}

		/// <summary>
		/// Same contract as the other collection append operator: it returns the left list itself,
		/// a null left gets a new list, and a null right is ignored.
		/// </summary>
		public static LimitedAccessPasswordCollection operator +(LimitedAccessPasswordCollection left, LimitedAccessPassword right)
		{
			if (right == null)
				return (left);

			if (left == null)
				left = new LimitedAccessPasswordCollection();

			left.Add(right);

			return (left);
		}
	}

	[DataContract(Name = "LimitedAccessPasswordResponse", Namespace = "urn:bank:online:security")]
	[DataRoot("response")]
	public class LimitedAccessPasswordResponse : Ack
	{
		[DataMember]
		[DataProperty("passwords", type: DataSetType.Read, include: DataSetType.None)]
		public LimitedAccessPasswordCollection Passwords { get; set; }

		/// <summary>
		/// Reshapes the given entry's Password in place before wrapping it. Wrapping uses the
		/// single-item collection conversion, so a null entry gives a response whose Passwords is
		/// null.
		/// </summary>
		public static implicit operator LimitedAccessPasswordResponse(LimitedAccessPassword right)
		{
			if (right != null)
				right.Password = right.GetFriendlyPassword();

			return new LimitedAccessPasswordResponse() { Passwords = right };
		}
	}

	/// <summary>
	/// Aggregates the session start, name, protection profile and four enrollment records for a
	/// user. Its setters are limited to the assembly, and subclasses for most members.
	/// </summary>
	[DataContract(Name = "UserProfile", Namespace = "urn:bank:online:security")]
	[DataRoot("user_profile")]
	public class UserProfile
	{
		[DataMember]
		[DataProperty("session_start", type: DataSetType.Read, include: DataSetType.None)]
		public DateTime SessionStarted { get; internal set; }

		[DataMember]
		[DataProperty("name", type: DataSetType.Read, include: DataSetType.None)]
		public CustomerName Name { get; protected internal set; }

		[DataMember]
		[DataProperty("protection", type: DataSetType.Read, include: DataSetType.None)]
		public UserProtectionProfile ProtectionProfile { get; protected internal set; }

		[DataMember]
		[DataProperty("estatements", type: DataSetType.Read, include: DataSetType.None)]
		public Bank.Online.Enrollment.EStatementEnrollment EStatements { get; protected internal set; }

		[DataMember]
		[DataProperty("remote_deposit", type: DataSetType.Read, include: DataSetType.None)]
		public Bank.Online.Enrollment.RemoteDepositEnrollment RemoteDeposit { get; protected internal set; }

		[DataMember]
		[DataProperty("bill_payment", type: DataSetType.Read, include: DataSetType.None)]
		public Bank.Online.Enrollment.BillPayEnrollment Billpay { get; protected internal set; }

		[DataMember]
		[DataProperty("card_management", type: DataSetType.Read, include: DataSetType.None)]
		public Bank.Online.Enrollment.CardManagementEnrollment CardManagement { get; protected internal set; }
	}

	[DataContract(Name = "EligibleFeatures", Namespace = "urn:bank:online:security")]
	[DataRoot("permissions")]
	public class EligibleFeatures
	{
		[DataMember]
		[DataAttribute("allow", type: DataSetType.Read, Format = "d")]
		public Enum<FeatureAccess> Allow { get; protected internal set; }

		[IgnoreData]
		public Boolean General { get { return IsAllowed(FeatureAccess.General); } }
		[IgnoreData]
		public Boolean Pending { get { return IsAllowed(FeatureAccess.PendingTransactions); } }
		[IgnoreData]
		public Boolean Posted { get { return IsAllowed(FeatureAccess.TransactionHistory); } }
		/// <summary>
		/// Combines the TransferFrom and TransferTo flags into From, To, Both or None. Each test
		/// goes through IsAllowed, so without General the result is always None.
		/// </summary>
		[IgnoreData]
		public TransferDirection Transfers
		{
			get
			{
				if (IsAllowed(FeatureAccess.TransferFrom))
				{
					if (!IsAllowed(FeatureAccess.TransferTo))
						return TransferDirection.From;

					return TransferDirection.Both;
				}

				if (IsAllowed(FeatureAccess.TransferTo))
					return TransferDirection.To;

				return TransferDirection.None;
			}
		}
		[IgnoreData]
		public Boolean BillPayments { get { return IsAllowed(FeatureAccess.BillPay); } }
		[IgnoreData]
		public Boolean Statements { get { return IsAllowed(FeatureAccess.StatementImages); } }
		[IgnoreData]
		public Boolean ChangeAddress { get { return IsAllowed(FeatureAccess.ChangeAccountAddress); } }
		[IgnoreData]
		public Boolean RemoteDeposit { get { return IsAllowed(FeatureAccess.RemoteDeposit); } }
		[IgnoreData]
		public Boolean EStatements { get { return IsAllowed(FeatureAccess.EstatementManagement); } }
		[IgnoreData]
		public Boolean WesternUnionSend { get { return IsAllowed(FeatureAccess.WesternUnionSend); } }
		[IgnoreData]
		public Boolean WesternUnionReceive { get { return IsAllowed(FeatureAccess.WesternUnionReceive); } }
		[IgnoreData]
		public Boolean OrderCustomDebitCard { get { return IsAllowed(FeatureAccess.OrderCustomDebitCard); } }
		[IgnoreData]
		public Boolean CardManagement { get { return IsAllowed(FeatureAccess.CardManagement); } }
		[IgnoreData]
		public Boolean CreditScore { get { return IsAllowed(FeatureAccess.CreditScore); } }

		/// <summary>
		/// Null Allow denies everything. Otherwise all requested bits plus General must be set:
		/// with Allow = General | BillPay, IsAllowed(BillPay) is true, but with Allow = BillPay
		/// alone it is false.
		/// </summary>
		public Boolean IsAllowed(FeatureAccess flags)
		{
			if (Allow == null)
				return (false);

			flags |= FeatureAccess.General; // Every feature requires general access

			return ((Allow.Value & flags) == flags);
		}

		public static implicit operator EligibleFeatures(FeatureAccess right)
		{
			return new EligibleFeatures() { Allow = right };
		}
	}
}
