using Foundation.Serialization;

namespace Foundation.Routing
{
    /// <summary>
    /// A listed controller; the scope settings it inherits override the package defaults for this
    /// type.
    /// </summary>
    [DataObject("route_package_controller")]
    public class RoutePackageController : RouteControllerScope
    {

        /// <summary>
        /// Defines the expected dependency loading path to construct the type.
        /// </summary>
        [DataProperty("dependency")]
        public string Dependency { get; set; }

        /// <summary>
        /// A bare string sets only the dependency path, and the inherited scope settings keep their
        /// defaults.
        /// </summary>
        public static implicit operator RoutePackageController( string right ) => new RoutePackageController()
        {
            Dependency = right
        };
    }
}
