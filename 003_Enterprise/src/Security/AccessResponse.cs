/*
 * Wraps an AccessLevel and lets callers test the outcome as a bool, with a null response counted
 * as failure.
 */
using Enterprise.Serialization;

namespace Enterprise.Security
{
	[
	DataRoot("access_response"),
	System.Runtime.Serialization.DataContract(Name = "AccessResponse", Namespace = "urn:enterprise:security")
	]
	public class AccessResponse
	{
		[
		System.Runtime.Serialization.DataMember,
		DataAttribute("level", DataSetType.Content)
		]
		public AccessLevel Level
		{
			get;
			set;
		}

		/// <summary>
		/// True only for Allowed and Granted. Any other level counts as unsuccessful, not just
		/// Denied, so Success and WasDenied can both be false.
		/// </summary>
		public bool Success
		{
			get
			{
				return this.Level == AccessLevel.Allowed || this.Level == AccessLevel.Granted;
			}
		}
		public bool WasDenied
		{
			get
			{
				return this.Level == AccessLevel.Denied;
			}
		}

		public static implicit operator AccessResponse(AccessLevel right)
		{
			return new AccessResponse()
			{
				Level = right
			};
		}

		public static implicit operator bool(AccessResponse right)
		{
			if (right == null)
			{
				return false;
			}
			return right.Success;
		}
		/// <summary>
		/// Returns true for null, matching the bool conversion, so testing !response rejects a
		/// missing response.
		/// </summary>
		public static bool operator !(AccessResponse unary)
		{
			if (unary == null)
			{
				return true;
			}
			return !unary.Success;
		}
	}
}
