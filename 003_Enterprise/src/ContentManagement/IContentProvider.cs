namespace Enterprise.ContentManagement
{
	/// <summary>
	/// Specifies an interface that must be applied to any class whom serves principle mechanism
	/// by which content is acquired, destructured, and indexed using various stored forms of 
	/// human-readable input
	/// </summary>
  public interface IContentProvider
  {
    /// <summary>
    /// Must run before Get or Search. The domain and the config section select the provider's
    /// settings.
    /// </summary>
    void Initialize( string domain, string configSection );

    ContentResponse Get( ContentRequest request );

		ContentSearchResponse Search( ContentSearchRequest criteria );
  }

	/// <summary>
	/// A content fragment with its layout, rich-content allowance, style and raw value.
	/// </summary>
	public interface IContentItem
	{
		ContentDisplay Display { get; set; }

		RichContentAllowance Allowance { get; set; }

		string Style { get; set; }

		string Value { get; set; }
	}
}
