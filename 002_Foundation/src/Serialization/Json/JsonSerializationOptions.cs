using System;
using System.Linq;

namespace Foundation.Serialization.Json
{
	/// <summary>
	/// Defines serialization options for Json serializer and parser services.
	/// </summary>
	public class JsonSerializationOptions
	{
		/// <summary>
		/// Gets or sets an alternative type resolver to use for type serialization.
		/// </summary>
		public ISerializationTypeResolver TypeResolver {
			get { return _typeResolver; }
			set {
				_typeResolver = value;
				// The cached type map depends on the resolver, so it is cleared and rebuilt when
				// next read.
				_assignMap = null;
			}
		}
		private ISerializationTypeResolver _typeResolver;

		/// <summary>
		/// Gets or sets the type to which all serialized objects must be assignable.
		/// </summary>
		/// <value>The assign from.</value>
		public Type AssignableFrom {
			get { return _assignFrom; }
			set {
				_assignFrom = value;
				_assignMap = null;
			}
		}
		private Type _assignFrom;

		/// <summary>
		/// Gets or sets the type map of the type to which serialized objects must be assignable.
		/// </summary>
		/// <value>The type map.</value>
		public ITypeMap AssignableMap {
			get {
				// The map is resolved lazily and cached; it stays null until both a target type
				// and a resolver are set.
				if(_assignMap == null && _assignFrom != null && _typeResolver != null) {
					_assignMap = _typeResolver.GetTypeMap(_assignFrom);
				}

				return _assignMap;
			}
			set {
				_assignMap = value;
				if(value != null) {
					// Setting the map also sets the target type, so both stay consistent; setting
					// null clears only the map, and the getter can then rebuild it.
					_assignFrom = value.Type;
				}
			}
		}
		private ITypeMap _assignMap;

		/// <summary>
		/// Gets or sets a value indicating whether to treat data of unknown type as primitive.
		/// </summary>
		/// <value>The type of the primitive.</value>
		public DataPrimitiveType PrimitiveType { get; set; }

		/// <summary>
		/// Gets or sets the format to use for serialization.
		/// </summary>
		/// <value>The format.</value>
		public string Format { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether values pertinent to the serialization must be emitted.
		/// </summary>
		public bool MustEmit { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to emit <see langword="null"/> values.
		/// </summary>
		public EmitValue EmitNull { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to emit default values.
		/// </summary>
		public EmitValue EmitDefaultValue { get; set; }

		/// <summary>
		/// The maximum data size to accept.
		/// </summary>
		public long? MaximumSize { get; set; }

		private char[] _buffer;

		/// <summary>
		/// Gets the serialization buffer.
		/// </summary>
		/// <returns>The character buffer.</returns>
		internal char[] GetBuffer()
		{
			if(_buffer == null) {
				// 48 characters covers the longest fixed layout written here, a date, time with
				// seven fraction digits and offset, and the 20 characters of the widest long.
				_buffer = new char[48];
			}

			return _buffer;
		}

		/// <summary>
		/// Releases the serialization buffer.
		/// </summary>
		internal void ReturnBuffer()
		{
			_buffer = null;
		}

		/// <summary>
		/// Copies the basic options.
		/// </summary>
		/// <returns>A new serializer options instance.</returns>
		public JsonSerializationOptions CopyBasics()
		{
			// The buffer is shared with the copy, so the copy and the original must not write into
			// it at the same time.
			return new JsonSerializationOptions {
				TypeResolver = TypeResolver,
				EmitNull = EmitNull,
				EmitDefaultValue = EmitDefaultValue,
				_buffer = _buffer
			};
		}
	}
}
