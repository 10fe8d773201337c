using System.Runtime.Serialization;

namespace Enterprise.ContentManagement
{
	/// <summary>
	/// Defines the type of content of a description-format or a declared content-formatting
	/// syntax allowed per subset of properties within a template
	/// </summary>
  [DataContract( Name = "RichContentAllowance", Namespace = "urn:enterprise:content" )]
  public enum RichContentAllowance
  {
		/// <summary>
		/// Special values that are not to be formatted or transformed beyond a plain string
		/// </summary>
	  [EnumMember]
	  PlainText = 0,

		/// <summary>
		/// An HTML-like syntax that formats text to appear within a certain constant size tabs of text
		/// </summary>
	  [EnumMember]
	  Low = 1,

		/// <summary>
		/// An HTML-like syntax allowing content to appear more complex and rich by allowing the subscriber
		/// to format with more options in discrete amounts within constant multiples of tab-like structures
		/// </summary>
	  [EnumMember]
	  Medium = 2,

		/// <summary>
		/// An HTML-like syntax allowing content to appear highly rich, complex, and discrete
		/// </summary>
	  [EnumMember]
	  High = 3,

		/// <summary>
		/// Unrestricted inner-content, including JavaScript, script, unknown blocks and mixed mode content like
		/// form or layers
		/// </summary>
	  [EnumMember]
	  Unrestricted = 16
  }
}
