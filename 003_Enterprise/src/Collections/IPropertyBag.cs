namespace Enterprise.Collections
{
  /// <summary>
  /// A string-keyed dictionary with typed reads, where each requested type must derive from
  /// TObject.
  /// </summary>
  public interface IPropertyBag<TObject>
    : System.Collections.Generic.IDictionary<string, TObject>
  {
    /// <summary>
    /// GetOrDefault and TryGet are the non-failing ways to read a missing key or a value of the
    /// wrong type.
    /// </summary>
    TValue Get<TValue>( string key ) where TValue : TObject;

    TValue GetOrDefault<TValue>( string key, TValue defaultValue = default(TValue) ) where TValue : TObject;

    bool TryGet<TValue>( string key, out TValue value ) where TValue : TObject;
  }

  /// <summary>
  /// A property bag holding values of any type.
  /// </summary>
  public interface IPropertyBag : IPropertyBag<object>
  {
  }
}
