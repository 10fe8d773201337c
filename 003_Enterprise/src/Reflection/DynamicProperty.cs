using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Represents a dynamic property.
	/// </summary>
	public class DynamicProperty
	{
		private static Dictionary<MemberInfo, DynamicProperty> _cache
			= new Dictionary<MemberInfo, DynamicProperty>();

		/// <summary>
		/// Attempts to get a DynamicProperty type.
		/// </summary>
		/// <param name="type">To retrieve the DynamicProperty from.</param>
		/// <param name="name">Name of the property within the type provided.</param>
		/// <param name="result">Result of the DynamicProperty from the type.</param>
		/// <returns>True if the type could be retrieved; otherwise, false.</returns>
		public static bool TryGet( Type type, string name, out DynamicProperty result )
		{
			if ( type == null )
			{
				throw new ArgumentNullException( "type" );
			}

			if ( string.IsNullOrEmpty( name ) )
			{
				throw new ArgumentNullException( "name" );
			}

			TypeInfo typeInfo = type.GetTypeInfo();
			// Properties are preferred over fields of the same name; only public instance or
			// static members are found by these lookups.
			MemberInfo property = typeInfo.GetProperty( name );

			if ( property == null )
			{
				property = typeInfo.GetField( name );
			}

			if ( property == null )
			{
				result = null;
				return false;
			}

			result = DynamicProperty.Get( property );
			return true;
		}

		/// <summary>
		/// Gets the property by the specified type or its name.
		/// </summary>
		/// <param name="type">To retrieve the DynamicProperty from.</param>
		/// <param name="name">Name of the property within the type provided.</param>
		/// <returns>The DynamicProperty retrieved from the type and named property.</returns>
		public static DynamicProperty Get( Type type, string name )
		{
			DynamicProperty result;

			if ( !TryGet( type, name, out result ) )
			{
				throw new ArgumentException(
					string.Format( "No member with the name [{0}] exists on the type [{1}].", name, type.Name ) );
			}

			return result;
		}

		/// <summary>
		/// Gets the property by the specified information.
		/// </summary>
		/// <param name="member">Property information or [FieldInfo]</param>
		/// <returns>The DynamicProperty retrieved from the type and named property.</returns>
		public static DynamicProperty Get( MemberInfo member )
		{

			if ( member == null )
			{
				throw new ArgumentException( "The member information provided must be of type [System.Reflection.PropertyInfo] or [System.Reflection.FieldInfo]." );
			}

			DynamicProperty result = null;
			// Cached instances are shared per MemberInfo, so all callers for one member see the
			// same object. The lookup takes the lock, since Dictionary does not guard a read
			// running while another thread adds.
			lock ( _cache )
			{
				if ( _cache.TryGetValue( member, out result ) )
				{
					return result;
				}
			}

			// Waits at most 1000 ms for the cache lock and reports a timeout as an
			// ArgumentException instead of blocking.
			if ( !Lock.TryEnter( _cache, 1000 ) )
			{
				throw new ArgumentException( "Unable to gain a lock on the dynamic property." );
			}

			try
			{
				// Rechecked inside the lock so two threads that both missed the first lookup do
				// not both Add the same key.
				if ( !_cache.TryGetValue( member, out result ) )
				{
					result = new DynamicProperty( member );
					_cache.Add( member, result );
				}
			}
			finally
			{
				Lock.Exit( _cache );
			}

			return result;

		}

		internal DynamicProperty( MemberInfo info )
		{
			this.MemberInfo = info;
			PropertyInfo prop = info as PropertyInfo;
			FieldInfo field = info as FieldInfo;
			if ( prop != null )
			{
				this.ArgumentType = prop.PropertyType;
				this.CanRead = prop.GetGetMethod( true ) != null;
				this.CanWrite = prop.GetSetMethod( true ) != null;
			}
			else
			{
				this.CanRead = true;
				this.CanWrite = !field.IsInitOnly;
				// Any member that is neither a property nor a field makes field null here and
				// throws NullReferenceException.
				this.ArgumentType = field.FieldType;
			}
		}

		/// <summary>
		/// The property or field information retrieved.
		/// </summary>
		public MemberInfo MemberInfo { get; private set; }

		/// <summary>
		/// The return type of the property.
		/// </summary>
		public Type ArgumentType { get; private set; }

		/// <summary>
		/// Gets determines if the property can be read.
		/// </summary>
		public bool CanRead { get; private set; }

		/// <summary>
		/// Gets determines if the property can be written to.
		/// </summary>
		public bool CanWrite { get; private set; }

		/// <summary>
		/// Gets the value of this property / field from the object 
		/// graph provided.
		/// </summary>
		/// <param name="graph">Graph containing an instance of this
		/// property to retrieve.</param>
		/// <returns>The value retrieved from the member, or null.</returns>
		public object GetValue( object graph, bool nonPublic = false )
		{
			PropertyInfo prop = this.MemberInfo as PropertyInfo;
			object value = null;

			if ( prop != null )
			{
				// A null graph works only for static members; the nonPublic flag is not used.
				value = prop.GetValue( graph, null );
			}
			else
			{
				FieldInfo field = this.MemberInfo as FieldInfo;
				if ( field != null )
				{
					value = field.GetValue( graph );
				}
			}

			return value;
		}

		/// <summary>
		/// Sets the value of this property / field onto the 
		/// object graph provided.
		/// </summary>
		/// <param name="graph">Object instance to set the member on.</param>
		/// <param name="value">Value to set for this member on the instance.</param>
		public void SetValue( object graph, object value, bool nonPublic = false )
		{
			PropertyInfo prop = this.MemberInfo as PropertyInfo;

			if ( prop != null )
			{
				// Value is not converted first, so it must already be assignable to ArgumentType.
				prop.SetValue( graph, value, null );
			}
			else
			{
				FieldInfo field = this.MemberInfo as FieldInfo;
				if ( field != null )
				{
					field.SetValue( graph, value );
				}
			}
		}
	}
}
