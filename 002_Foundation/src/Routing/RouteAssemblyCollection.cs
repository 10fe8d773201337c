/*
 * Registers each RouteAssembly in list order against the same registration and hosts.
 */
using System.Collections.Generic;

namespace Foundation.Routing
{
	public class RouteAssemblyCollection : List<RouteAssembly>
	{
		public RouteAssemblyCollection()
		{
		}

		public RouteAssemblyCollection(int capacity) : base(capacity)
		{
		}

		public RouteAssemblyCollection(IEnumerable<RouteAssembly> collection) : base(collection)
		{
		}

		public virtual void RegisterTo(IRouteRegistration registration)
		{
			RegisterTo(registration, null);
		}

		public virtual void RegisterTo(IRouteRegistration registration, RouteUriCollection hosts)
		{
			foreach (var item in this)
			{
				item.RegisterTo(registration, hosts);
			}
		}

        /// <summary>
        /// Adds to left in place and returns it rather than a copy; a null right returns left
        /// unchanged, possibly null, and a null left starts a new collection.
        /// </summary>
        public static RouteAssemblyCollection operator +(RouteAssemblyCollection left, RouteAssembly right)
        {
            if (right == null)
			{
				return left;
			}

			if (left == null)
			{
				left = new RouteAssemblyCollection();
			}

			left.Add(right);
			return left;
        }
	}
}
