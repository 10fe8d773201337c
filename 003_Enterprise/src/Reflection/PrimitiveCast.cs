using System;
using System.Reflection;
using System.Collections.Generic;

namespace Enterprise.Reflection
{
	/// <summary>
	/// Base for per-type primitive handlers: typed subclasses handle known conversions first and
	/// defer to these reflection-based lookups for everything else.
	/// </summary>
	public abstract class PrimitiveCast : IDynamicCast, IDynamicOperation
	{
		public abstract Type TypeBase
		{
			get;
		}

		public abstract TypeInfo TypeDetail
		{
			get;
		}

		public bool IsPrimitive
		{
			get { return true; }
		}

		public abstract bool IsParsable
		{
			get;
		}

		public abstract object Parse(string value);
		public abstract object Parse(string value, string format);
		public abstract object Parse(string value, IFormatProvider provider);
		public abstract object Parse(string value, string format, IFormatProvider provider);

		public abstract bool TryParse(string value, out object result);
		public abstract bool TryParse(string value, string format, out object result);
		public abstract bool TryParse(string value, IFormatProvider provider, out object result);
		public abstract bool TryParse(string value, string format, IFormatProvider provider, out object result);

		public object ExplicitCast(object value, Type resultType)
		{
			object result = null;

			// A null result is a valid success, so failure is signalled only through the return
			// value.
			if(!TryExplicitCast(value, resultType, out result))
				throw new InvalidCastException();

			return result;
		}

		public virtual bool TryExplicitCast(object value, Type resultType, out object result)
		{
			MethodInfo method = null;

			// Attempt to pull the conversion method from the cache
			if(!TryGetCached(_explicitCache, resultType, out method))
			{
				lock(_explicitCache)
				{
					// Attempt to pull the conversion method from the cache
					if(!_explicitCache.TryGetValue(resultType, out method))
					{
						// Generate the conversion method
						method = DynamicCast.GenerateExplicitCastMethod(resultType, TypeBase);

						// Add this conversion to the cache
						_explicitCache.Add(resultType, method);
					}
				}
			}

			// If there is not a method
			if(method == null)
			{
				result = null;
				return false;
			}

			// Invoke the explicit cast method
			result = method.Invoke(null, new object[] { value });

			return true;
		}

		public object ImplicitCast(object value)
		{
			object result = null;

			if(!TryImplicitCast(value, out result))
				throw new InvalidCastException();

			return result;
		}

		public virtual bool TryImplicitCast(object value, out object result)
		{
			// A null value throws NullReferenceException here, because the type is needed as the
			// cache key.
			Type valueType = value.GetType();
			MethodInfo method = null;

			// Attempt to pull the conversion method from the cache
			if(!TryGetCached(_implicitCache, valueType, out method))
			{
				lock(_implicitCache)
				{
					// Attempt to pull the conversion method from the cache
					if(!_implicitCache.TryGetValue(valueType, out method))
					{
						// Generate the conversion method
						method = DynamicCast.GenerateImplicitCastMethod(TypeBase, valueType);

						// Add this conversion to the cache
						_implicitCache.Add(valueType, method);
					}
				}
			}

			// If there is not a method
			if(method == null)
			{
				result = null;
				return false;
			}

			// Invoke the implicit cast method
			result = method.Invoke(null, new object[] { value });

			return true;
		}

		public abstract object PerformOperation(object left, BinaryOperationType operation, object right);

		#region Implementation

		private Dictionary<Type, MethodInfo> _explicitCache = new Dictionary<Type, MethodInfo>();
		private Dictionary<Type, MethodInfo> _implicitCache = new Dictionary<Type, MethodInfo>();

		private static bool TryGetCached(Dictionary<Type, MethodInfo> cache, Type key, out MethodInfo method)
		{
			lock(cache)
				return cache.TryGetValue(key, out method);
		}

		#endregion
	}
}
