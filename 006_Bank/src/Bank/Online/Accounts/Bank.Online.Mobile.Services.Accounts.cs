/*
 * Defines the account data contracts: a balance snapshot, a typed list of account features, and
 * the response envelopes derived from Ack that carry an account, its activity or a summary of
 * accounts. Each type is marked both for the Enterprise serializer (DataRoot, DataAttribute,
 * DataProperty) and for WCF data contracts, so one object can travel through either. The account
 * and summary responses convert implicitly from their domain objects. A null account or collection
 * becomes Responses.NotFound of that response type instead of an empty envelope.
 */
using System;
using System.Collections.Generic;

using Enterprise.ServiceModel;
using Enterprise.Serialization;

namespace Bank.Online.Accounts
{
	/// <summary>
	/// Every amount is a nullable decimal, so an element left out of the payload stays null and is
	/// not mistaken for a real zero balance.
	/// </summary>
	[DataRoot( "balance" ),
	 System.Runtime.Serialization.DataContract( Name = "AccountBalance", Namespace = "urn:bank:online:acounts" )]
	public class AccountBalance
	{
		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "as_of", DataSetType.Optional, Format="date" )]
		public DateTime AsOf { get; internal set; }

		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "limit", DataSetType.Optional )]
		public decimal? Limit { get; internal set; }

		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "posted", DataSetType.Optional )]
		public decimal? Posted { get; internal set; }

		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "pending", DataSetType.Optional )]
		public decimal? Pending { get; internal set; }

		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "current", DataSetType.Optional )]
		public decimal? Current { get; internal set; }

		[System.Runtime.Serialization.DataMember,
		 DataAttribute( "reserved", DataSetType.Optional )]
		public decimal? Reserved { get; internal set; }

		/// <summary>
		/// Falls back from Current to Posted to zero. For example, with Current null and Posted
		/// 120.50 it returns 120.50, and with both null it returns 0.
		/// </summary>
		public decimal GetCurrent() { return Current ?? Posted ?? 0.0m; }
	}

	/// <summary>
	/// Items are held as IAccountFeature, and the generic helpers below look features up by runtime
	/// type, not by key.
	/// </summary>
	[DataRoot( "features" ),
	 System.Runtime.Serialization.CollectionDataContract( Name="AccountFeatureCollection", Namespace = "urn:bank:online:acounts" )]
	public class AccountFeatureCollection : List<IAccountFeature>
	{
		public AccountFeatureCollection() : base() { }
		public AccountFeatureCollection( int capacity ) : base( capacity ) { }
		public AccountFeatureCollection( IEnumerable<IAccountFeature> collection ) : base( collection ) { }

		/// <summary>
		/// Returns the first feature that is a TValue, including subclasses, or default(TValue)
		/// when none matches.
		/// </summary>
		public TValue Find<TValue>() where TValue : IAccountFeature
		{
			var index = IndexOf<TValue>();
			return index < 0 ? default( TValue ) : (TValue)base[index];
		}
		/// <summary>
		/// A lazy iterator that yields every TValue in list order; the loop re-reads Count on each
		/// pass, so it sees items added before it reaches them.
		/// </summary>
		public IEnumerable<TValue> FindAll<TValue>() where TValue : IAccountFeature
		{
			for ( var i = 0; i < Count; i++ )
				if ( base[ i ] != null && base[ i ] is TValue )
					yield return (TValue)base[ i ];
		}

		/// <summary>
		/// A null element never matches, because the is test is false for null.
		/// </summary>
		public int IndexOf<TValue>() where TValue : IAccountFeature
		{
			for ( var i = 0; i < Count; i++ ) if ( base[ i ] is TValue ) return i;
			return -1;
		}

		public bool Contains<TValue>() where TValue : IAccountFeature { return IndexOf<TValue>() >= 0; }

		/// <summary>
		/// Adds to the left collection in place and returns that same instance, so both c + f and c
		/// += f change c. A null feature returns left unchanged, which can be null. A null left is
		/// replaced by a new one-item collection.
		/// </summary>
		public static AccountFeatureCollection operator +( AccountFeatureCollection left, IAccountFeature right )
		{
			if ( right == null ) return left;
			if ( left == null ) left = new AccountFeatureCollection();
			left.Add( right );
			return left;
		}
	}

	[DataRoot( "response" ),
	 System.Runtime.Serialization.DataContract( Name = "AccountResponse", Namespace = "urn:bank:online:acounts" )]
	public class AccountResponse : Ack
	{
		[System.Runtime.Serialization.DataMember,
		 DataProperty( "account", DataSetType.Optional, DataSetType.None )]
		public BankAccount Account { get; protected internal set; }
		/// <summary>
		/// Lets a service method return a BankAccount directly; a null account is turned into a
		/// NotFound response.
		/// </summary>
		public static implicit operator AccountResponse( BankAccount right ) { return right == null ? Responses.NotFound<AccountResponse>() : new AccountResponse() { Account = right }; }
	}

	[DataRoot( "response" ),
	 System.Runtime.Serialization.DataContract( Name = "AccountActivityResponse", Namespace = "http://schemas.sytador.com/bank/online/account" )]
	public class AccountActivityResponse : Ack
	{
		[System.Runtime.Serialization.DataMember,
		 DataProperty( "criteria", DataSetType.Optional, DataSetType.None )]
		public TransactionSearchCriteria Criteria { get; set; }

		[System.Runtime.Serialization.DataMember,
		 DataProperty( "account", DataSetType.Optional, DataSetType.None )]
		public BankAccountReference Account { get; set; }

		[System.Runtime.Serialization.DataMember,
		 DataProperty( "transactions", DataSetType.Optional, DataSetType.None )]
		public TransactionCollection Transactions { get; set; }
	}

	[DataRoot( "response" ),
	 System.Runtime.Serialization.DataContract( Name = "AccountSummaryResponse", Namespace = "urn:bank:online:acounts" )]
	public class AccountSummaryResponse : Ack
	{
		[System.Runtime.Serialization.DataMember,
		 DataProperty( "accounts", DataSetType.Optional, DataSetType.None )]
		public BankAccountCollection Accounts { get; protected internal set; }
		public static implicit operator AccountSummaryResponse( BankAccountCollection right ) { return right == null ? Responses.NotFound<AccountSummaryResponse>() : new AccountSummaryResponse() { Accounts = right }; }
	}
}
