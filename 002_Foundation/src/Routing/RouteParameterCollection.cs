/*
 * Read-only list of route parameters with a lookup by name.
 */
using System.Collections.Generic;

namespace Foundation.Routing
{
    public class RouteParameterCollection : System.Collections.ObjectModel.ReadOnlyCollection<IRouteParameter>, IRouteParameterCollection
    {
        public RouteParameterCollection(IList<IRouteParameter> list) : base(list) { }

        /// <summary>
        /// Trims the name and returns the first parameter matching it case-insensitively; a blank
        /// or unmatched name gives null.
        /// </summary>
        public IRouteParameter Find(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;

            name = name.Trim();

            for (int i = 0; i < Items.Count; i++)
            {
                var parameter = Items[i];
                if (string.Equals(parameter.Name, name, System.StringComparison.OrdinalIgnoreCase)) return parameter;
            }

            return null;
        }
    }
}
