using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Specifies an interface that defines a strongly-typed wrapper around a generic cast object
	/// allowing for explicit or implicit casting to any other type unconditionally or through parse semantics
	/// </summary>
	public interface IDynamicCast
	{
		/// <summary>
		/// Gets the base type represented by this instance as a general purpose type-resolver
		/// </summary>
		Type TypeBase { get; }

		/// <summary>
		/// Gets the detailed type-information represented by this instance as a .NET reflection-based
		/// object
		/// </summary>
		TypeInfo TypeDetail { get; }

		/// <summary>
		/// Indicates whether this object is a primitive type
		/// </summary>
		bool IsPrimitive { get; }

		/// <summary>
		/// Indicates whether there is a generalized .NET parse/try-parse method defined for this type
		/// </summary>
		bool IsParsable { get; }

		/// <summary>
		/// Returns a typed object cast from a source-type and unconditionally converted to the requested value-type
		/// using any defined cast or an operation that defines typed or untyped casting through intermediaries
		/// (e.g. string.Trim or double.ToString could be used in cascading style to convert a double to a string)
		/// <strong>if and only if</strong> a cast operation has been defined between the source and destination object.
		/// 
		/// If no cast operation is defined an exception will be thrown in this method.
		/// </summary>
		/// <param name="value">
		/// The value object to cast to the destination-type.
		/// </param>
		/// <param name="resultType">
		/// The requested representation for the object to be returned in its destination-type.
		/// </param>
		/// <returns>
		/// The input object is returned as an object of the source-type. If no cast method is found an exception is thrown.
		/// </returns>
		object ExplicitCast( object value, Type resultType );

		/// <summary>
		/// Returns a typed object cast from a source-type and conditionally converted to the requested value-type
		/// using any defined cast or an operation that defines typed or untyped casting through intermediaries
		/// (e.g. string.Trim or double.ToString could be used in cascading style to convert a double to a string)
		/// only <strong>if</strong> a cast operation has been defined between the source and destination object
		/// </summary>
		/// <param name="value">
		/// The value object to cast to the destination-type.
		/// </param>
		/// <param name="resultType">
		/// The requested representation for the object to be returned in its destination-types.
		/// </param>
		/// <param name="result">
		/// The method-produced value that is returned if the cast has been applied (i.e, the <see cref="TryExplicitCast"/>)
		/// is true; otherwise, <strong>null</strong>.
		/// </param>
		/// <returns>
		/// True if a cast operation exists between the source and destination types.
		/// </returns>
		bool TryExplicitCast( object value, Type resultType, out object result );

		/// <summary>
		/// Returns a typed object cast from a source-type to the encapsulated destination-type.
		/// 
		/// If no cast operation is defined an exception will be thrown in this method.
		/// </summary>
		/// <param name="value">
		/// The value object to cast to the destination-types.
		/// </param>
		/// <returns>
		/// The input object is returned as a destination-typed object. If no cast method is found an exception is thrown.
		/// </returns>
		object ImplicitCast( object value );

		/// <summary>
		/// Returns a typed object cast from a source-type to the encapsulated destination-type using
		/// an specified cast if one exists in the cast-chain
		/// </summary>
		/// <param name="value">
		/// The object to be cast from source to destination type
		/// </param>
		/// <param name="result">
		/// The method-produced value that is returned if the cast has been applied (i.e, the <see cref="TryImplicitCast"/>)
		/// is true; otherwise, <strong>null</strong>.
		/// </param>
		/// <returns>
		/// True if a cast operation exists between the source and destination types.
		/// </returns>
		bool TryImplicitCast( object value, out object result );

		/// <summary>
		/// Parses text into the type this instance wraps. The format and provider overloads add a
		/// format string and culture handling.
		/// </summary>
		object Parse( string value );

		object Parse( string value, string format );

		object Parse( string value, System.IFormatProvider provider );

		object Parse( string value, string format, System.IFormatProvider provider );

		/// <summary>
		/// Returns a type resolved from the parsable form of a simple string
		/// 
		/// Results are undefined for types that are not parsable
		/// </summary>
		/// <returns>
		/// True if a parse method exists between the source and destination types and the operation was successful
		/// </returns>
		bool TryParse( string value, out object result );
		/// <summary>
		/// These overloads mirror Parse, but report failure through the return value instead of
		/// throwing.
		/// </summary>
		bool TryParse( string value, string format, out object result );
		bool TryParse( string value, System.IFormatProvider provider, out object result );
		bool TryParse( string value, string format, System.IFormatProvider provider, out object result );
	}

	/// <summary>
	/// Represents a method that casts the given value to another type
	/// </summary>
	public delegate object CastObjectDelegate( object value );

	/// <summary>
	/// How a type stores its elements. Generic and non-generic forms are separate values, so check
	/// both when matching.
	/// </summary>
	public enum CollectionStyle
	{
		/// <summary>
		/// Zero means the type is not treated as a collection.
		/// </summary>
		None = 0,
		Array,
		List,
		GenericList,
		Dictionary,
		GenericDictionary,
    /// <summary>
    /// GenericSet sits before GenericCollection, so the value order is not alphabetical.
    /// </summary>
    GenericSet,
		GenericCollection
	}
}
