/*
 * A read-only list of attribute objects searched by type. Instance methods scan in order and
 * return the first item of type T, optionally filtered by a predicate, or lazily stream every
 * match. The static overloads apply the same search across several IRouteAttributes sources in the
 * given order, so a match in an earlier source wins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Foundation.Routing
{
	public class RouteAttributes : ReadOnlyCollection<object>, IRouteAttributes
	{
		/// <summary>
		/// The list is wrapped, not copied, so changes made to it through other references show
		/// here.
		/// </summary>
		public RouteAttributes(IList<object> collection) : base(collection)
		{
		}

		/// <summary>
		/// No match returns default(T), which for value types looks like a real match; TryFind
		/// tells the two apart.
		/// </summary>
		public virtual T Find<T>()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T instance)
					return instance;
			}

			return default;
		}

		public virtual T Find<T>(Func<T, bool> predicate)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T instance && predicate(instance))
					return instance;
			}

			return default;
		}

		public bool TryFind<T>(out T instance)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T t)
				{
					instance = t;
					return true;
				}
			}

			instance = default;
			return false;
		}

		public bool TryFind<T>(Func<T, bool> predicate, out T instance)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T t && predicate(t))
				{
					instance = t;
					return true;
				}
			}

			instance = default;
			return false;
		}

		/// <summary>
		/// Lazy: items and the predicate are checked only as the result is enumerated.
		/// </summary>
		public virtual IEnumerable<T> FindAll<T>()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T instance)
					yield return instance;
			}
		}

		public virtual IEnumerable<T> FindAll<T>(Func<T, bool> predicate)
		{
			for (int i = 0; i < Items.Count; i++)
			{
				if (Items[i] is T instance && predicate(instance))
					yield return instance;
			}
		}

		/// <summary>
		/// Stops at the first source with a match; later sources are not asked.
		/// </summary>
		public static bool TryFind<T>(IEnumerable<IRouteAttributes> managers, out T instance)
		{
			foreach (var am in managers)
			{
				if (am.TryFind(out instance))
				{
					return true;
				}
			}

			instance = default;
			return false;
		}

		public static bool TryFind<T>(IEnumerable<IRouteAttributes> managers, Func<T, bool> predicate, out T instance)
		{
			foreach (var am in managers)
			{
				if (am.TryFind(predicate, out instance))
				{
					return true;
				}
			}

			instance = default;
			return false;
		}

		/// <summary>
		/// Matches are concatenated source by source, keeping each source's order.
		/// </summary>
		public static IEnumerable<T> FindAll<T>(IEnumerable<IRouteAttributes> managers)
		{
			foreach (var am in managers)
			{
				foreach (var info in am.FindAll<T>())
				{
					yield return info;
				}
			}
		}

		public static IEnumerable<T> FindAll<T>(IEnumerable<IRouteAttributes> managers, Func<T, bool> predicate)
		{
			foreach (var am in managers)
			{
				foreach (var info in am.FindAll(predicate))
				{
					yield return info;
				}
			}
		}

		/// <summary>
		/// The params overloads behave like the IEnumerable ones above.
		/// </summary>
		public static bool TryFind<T>(out T instance, params IRouteAttributes[] managers)
		{
			foreach (var am in managers)
			{
				if (am.TryFind(out instance))
				{
					return true;
				}
			}

			instance = default;
			return false;
		}

		public static bool TryFind<T>(Func<T, bool> predicate, out T instance, params IRouteAttributes[] managers)
		{
			foreach (var am in managers)
			{
				if (am.TryFind(predicate, out instance))
				{
					return true;
				}
			}

			instance = default;
			return false;
		}

		public static IEnumerable<T> FindAll<T>(params IRouteAttributes[] managers)
		{
			foreach (var am in managers)
			{
				foreach (var info in am.FindAll<T>())
				{
					yield return info;
				}
			}
		}

		public static IEnumerable<T> FindAll<T>(Func<T, bool> predicate, params IRouteAttributes[] managers)
		{
			foreach (var am in managers)
			{
				foreach (var info in am.FindAll(predicate))
				{
					yield return info;
				}
			}
		}
	}
}
