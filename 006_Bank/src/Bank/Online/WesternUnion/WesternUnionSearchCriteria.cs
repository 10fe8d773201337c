/*
 * Declares WesternUnionSearchCriteria with no members, so its instances hold no data.
 */
using Enterprise.Serialization;

namespace Bank.Online.WesternUnion
{
	public class WesternUnionSearchCriteria
	{
	}
}
