/*
 * Shapes a credit-score history reply: a response holding a list of dated scores, where each score
 * names its bureau and lists positive and negative factors with codes, descriptions and tips. The
 * constructors create every list empty, so code can add to a fresh object's lists without a null
 * check.
 */
using Bank.Online;
using Bank.Online.Security;
using Enterprise.Serialization;
using Enterprise.ServiceModel;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Bank.Vendors.CSID.Score
{

	/// <summary>
	/// Its contract name is CreditScoreSummaryResponse and its root is "credit_scores", both
	/// differing from the class name; none of the properties declared here carry DataMember.
	/// </summary>
	[DataRoot("credit_scores")]
	[DataContract(Name = "CreditScoreSummaryResponse", Namespace = "urn:bank:online:creditscore")]
	public class CreditScoreResponse : ProtectedSystemResponse
	{

		// PROPERTIES

		[DataAttribute("error_data", DataSetType.Out)]
		public bool ErrorGettingData { get; set; }

		[DataAttribute("code", DataSetType.Out)]
		public string Code { get; set; }

		[DataList("history", DataSetType.Out, DataSetType.In)]
		public List<CreditScore> ScoreHistory { get; set; }

        public CreditScoreResponse() {

            ScoreHistory = new List<CreditScore>();
        }

	}

	[DataRoot("score")]
	[DataContract(Name = "CreditScore", Namespace = "urn:bank:online:creditscore")]
	public class CreditScore
	{

        public CreditScore() {

            PositiveFactors = new List<ScoreFactor>();

            NegativeFactors = new List<ScoreFactor>();
        }

        [DataAttribute("date", DataSetType.Out)]
        public DateTime Date { get; set; }

        [DataAttribute("score", DataSetType.Out)]
		public int Score { get; set; }

		[DataAttribute("bureau", DataSetType.Out)]
		public string Bureau { get; set; }

		[DataList("positive_factors", DataSetType.Out, DataSetType.In)]
		public List<ScoreFactor> PositiveFactors { get; set; }

		[DataList("negative_factors", DataSetType.Out, DataSetType.In)]
		public List<ScoreFactor> NegativeFactors { get; set; }

	}

	[DataRoot("factor")]
	[DataContract(Name = "ScoreFactor", Namespace = "urn:bank:online:creditscore")]
	public class ScoreFactor
	{

		// PROPERTIES

		[DataAttribute("code", DataSetType.Out)]
		public int Code { get; set; }

		/// <summary>
		/// ShortDescription, DetailedDescription and ScoreTip map to "description", "details" and
		/// "tip", so the wire names differ from the property names.
		/// </summary>
		[DataAttribute("description", DataSetType.Out)]
		public string ShortDescription { get; set; }

		[DataAttribute("details", DataSetType.Out)]
		public string DetailedDescription { get; set; }

		[DataAttribute("tip", DataSetType.Out)]
		public string ScoreTip { get; set; }

	}

}
