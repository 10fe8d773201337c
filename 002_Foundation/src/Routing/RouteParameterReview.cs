/*
 * Result of reviewing one parameter: whether it can route, and how many parameters and properties
 * matched.
 */
namespace Foundation.Routing
{

    public class RouteParameterReview : IRouteParameterReview
    {
        /// <summary>
        /// Both presets build a new instance on each read, so a caller may change the returned
        /// object without affecting others.
        /// </summary>
        public static RouteParameterReview NotRoutable { get => new RouteParameterReview() { IsRoutable = false }; }
        public static RouteParameterReview DepedencyHit { get => new RouteParameterReview() { IsRoutable = true, ParametersHit = 0, PropertiesReviewed = 0, PropertiesHit = 0 }; }

        public bool IsRoutable { get; set; }
        public int ParametersHit { get; set; }
        public int PropertiesReviewed { get; set; }
        public int PropertiesHit { get; set; }
    }
}
