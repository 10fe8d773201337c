using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using Foundation.Reflection.Primitives;

namespace Foundation.Reflection
{
	/// <summary>
	/// Represents a thread-safe cache of that provides the means to dynamically traverse object structures.
	/// </summary>
	public class DynamicType
	{
		/// <summary>
		/// Emitted methods are attached to this assembly's module, which gives them access to its
		/// types.
		/// </summary>
		internal static Module Module { get; private set; } = typeof(DynamicProperty).Module;

		/// <summary>
		/// The order matters because InitPrimitiveHandler picks each entry by its index.
		/// </summary>
		private static Type[] _additionalPrimitives = new Type[]
		{
			typeof(Guid),
			typeof(DateTimeOffset),
			typeof(TimeSpan),
			typeof(System.Net.IPAddress),
			typeof(byte[]),
			typeof(System.Security.Principal.SecurityIdentifier),
			typeof(Uri),
		};

		/// <summary>
		/// A locked read, then a locked double-checked insert.
		/// </summary>
		private static Dictionary<Type, DynamicType> _cache = new Dictionary<Type, DynamicType>();

		public static DynamicType Get(Type type)
		{
			if (type == null)
				throw new ArgumentException("Provide the type to get the dynamic helper for.");

			DynamicType result;
			lock (_cache)
			{
				if (_cache.TryGetValue(type, out result))
					return result;
			}

			// If it's not in the cache, we lock.  Then check again just in case the cache was updated while we waited for the lock.  
			// If it's still not there, add it.
			if (!Monitor.TryEnter(_cache, 1000))
				throw new SynchronizationLockException();
			try
			{
				if (!_cache.TryGetValue(type, out result))
				{
					result = new DynamicType(type);
					_cache.Add(type, result);
				}
				return result;
			}
			finally
			{
				Monitor.Exit(_cache);
			}
		}

		internal DynamicType(Type info)
		{
			this.TypeInfo = info;
			// Activator.CreateInstance on a value type returns a boxed default; reference types
			// keep a null DefaultValue.
			if (this.TypeInfo.IsValueType)
				this.DefaultValue = Activator.CreateInstance(info);
		}

		/// <summary>
		/// Gets the type represented by this dynamic helper instance.
		/// </summary>
		public Type TypeInfo { get; private set; }

		/// <summary>
		/// Gets a dynamic version of the default value for this type.
		/// </summary>
		public object DefaultValue { get; private set; }

		private DynamicCollection _collection;
		/// <summary>
		/// Gets a helper class for dynamically accessing collections for the type represented by this dynamic helper instance.
		/// </summary>
		public DynamicCollection Collection
		{
			get
			{
				if (_collection == null)
				{
					// Locks on this per-type instance, so lazy helpers for different types never
					// block each other.
					lock (this)
					{
						if (_collection == null)
						{
							_collection = new DynamicCollection(this.TypeInfo);
						}
					}
				}
				return _collection;
			}
		}

		private DynamicConstructor _constructor;
		/// <summary>
		/// Gets a helper class for dynamically invoking the default constructor for a given type.
		/// </summary>
		public DynamicConstructor Constructor
		{
			get
			{
				if (_constructor == null)
				{
					lock (this)
					{
						if (_constructor == null)
						{
							_constructor = new DynamicConstructor(this.TypeInfo);
						}
					}
				}
				return _constructor;
			}
		}

		private IDynamicCast _casting;
		/// <summary>
		/// Gets a helper class for dynamically casting objects.
		/// </summary>
		public IDynamicCast Casting
		{
			get
			{
				if (_casting == null)
				{
					lock (this)
					{
						if (_casting == null)
						{
							// Primitive types get a PrimitiveCast, which is also used as the
							// operation handler; other types fall back to DynamicCast.
							_casting = (IDynamicCast)InitPrimitiveHandler(this.TypeInfo) ?? new DynamicCast(this.TypeInfo);
						}
					}
				}
				return _casting;
			}
		}

		private IDynamicOperation _operations;
		/// <summary>
		/// Gets a helper class for dynamically performing operations against objects.
		/// </summary>
		public IDynamicOperation Operations
		{
			get
			{
				if (_operations == null)
				{
					lock (this)
					{
						if (_operations == null)
						{
							// A new primitive handler is created here, separate from the one in
							// Casting, so the two properties do not share an instance.
							_operations = (IDynamicOperation)InitPrimitiveHandler(this.TypeInfo) ?? new DynamicOperation(this.TypeInfo);
						}
					}
				}
				return _operations;
			}
		}

		internal static PrimitiveCast InitPrimitiveHandler(Type info)
		{
			// Enums are checked before the TypeCode switch, because an enum reports its underlying
			// integral TypeCode.
			if (info.IsEnum)
				return new EnumPrimitive(info);

			switch (Type.GetTypeCode(info))
			{
				case TypeCode.SByte: return new SBytePrimitive();
				case TypeCode.Int16: return new Int16Primitive();
				case TypeCode.Int32: return new Int32Primitive();
				case TypeCode.Int64: return new Int64Primitive();
				case TypeCode.Byte: return new BytePrimitive();
				case TypeCode.UInt16: return new UInt16Primitive();
				case TypeCode.UInt32: return new UInt32Primitive();
				case TypeCode.UInt64: return new UInt64Primitive();
				case TypeCode.Decimal: return new DecimalPrimitive();
				case TypeCode.Single: return new SinglePrimitive();
				case TypeCode.Double: return new DoublePrimitive();
				case TypeCode.Boolean: return new BoolPrimitive();
				case TypeCode.String: return new StringPrimitive();
				case TypeCode.DateTime: return new DateTimePrimitive();

				// Char, DBNull and other non-listed types get no primitive handler unless they
				// match the extra types.
				case TypeCode.Object:
				case TypeCode.Char:
				case TypeCode.DBNull:
				case TypeCode.Empty:
				default:
					if (info == _additionalPrimitives[0]) return new GuidPrimitive(); // Guid
					if (info == _additionalPrimitives[1]) return new DateTimeOffsetPrimitive(); // DateTimeOffset
					if (info == _additionalPrimitives[2]) return new TimeSpanPrimitive(); // TimeSpan
					if (info == _additionalPrimitives[3]) return new IPAddressPrimitive(); // System.Net.IPAddress
					if (info == _additionalPrimitives[4]) return new ByteArrayPrimitive(); // byte[]
					if (info == _additionalPrimitives[5]) return new SecurityIdentifierPrimitive(); // SecurityIdentifier
					if (info == _additionalPrimitives[6]) return new UriPrimitive(); // Uri
					return null;
			}
		}
	}
}
