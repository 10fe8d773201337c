/*
 * Finds the route for a reviewed request asynchronously, and lists controllers with or without a
 * uri filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Foundation.Routing.Tables
{
    public interface IRouteTable
    {
        Task<IRouteTableResponse> FindRouteAsync(IRouteReviewContext context);
        IEnumerable<IRouteController> ListControllers();
        IEnumerable<IRouteController> FindControllers(IRouteUri uri);
    }
}
