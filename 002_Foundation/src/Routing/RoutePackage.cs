/*
 * Registers routes from one loaded service package. It loads the package by name and version,
 * narrows the hosts with the package's controller defaults, and registers each listed controller
 * with its own settings. It can then sweep every type in the package's assemblies, and
 * AttributeRouteRegistration.Default does the actual registration.
 */
using System;
using System.Collections.Generic;
using Foundation.Serialization;
using Foundation.Discovery;
using System.Reflection;
using System.Linq;
using Foundation.Routing.Tables;
using Foundation.Packaging;

namespace Foundation.Routing
{
    [DataObject("route_package")]
    public class RoutePackage
    {
        [DataProperty("package")]
        public string Package { get; set; }

        [DataProperty("package_version")]
        public string PackageVersion { get; set; }

        [DataProperty("controller_defaults")]
        public RouteControllerScope ControllerDefaults { get; set; } = new RouteControllerScope();

        [DataProperty("include_undefined")]
        public bool? IncludeUndefinedControllers { get; set; }

        [DataProperty("controllers")]
        public RoutePackageControllerCollection Controllers { get; set; } = new RoutePackageControllerCollection();

        public virtual void RegisterTo( IRouteRegistration registration ) => this.RegisterTo( registration, null );

        public virtual void RegisterTo( IRouteRegistration registration, RouteUriCollection hosts )
        {
            // Throws instead of skipping when there is no package context or the package cannot be
            // loaded.
            if ( registration.Environment.Packages == null )
                throw new ArgumentNullException( "packages", "Must provide the package manager to retrieve the routable assemblies from." );

            if ( !registration.Environment.Packages.TryLoadPackage( this.Package, this.PackageVersion, out IServicePackage package ) )
                throw new ArgumentException( $"Unable to load assemblies for package: {this.Package} {this.PackageVersion}" );

            IEnumerable<Assembly> assemblies = package.ListIncludedAssemblies();

            // The hosts come from the argument or, if it is null, from the registration. With
            // controller defaults, a false ConfigureHosts result stops registration; without them,
            // a scope holding those hosts is built and the check always passes.
            if ( !( this.ControllerDefaults != null ? this.ControllerDefaults.ConfigureHosts( hosts ?? registration.Hosts, out RouteControllerScope packageScope ) : (packageScope = new RouteControllerScope() { Hosts = hosts ?? registration.Hosts }) != null ) )
                return;

            HashSet<Type> resolvedTypes = new HashSet<Type>();

            foreach ( RoutePackageController controller in this.Controllers )
            {
                // Resolves each listed controller's dependency string within the package and
                // records the type so the later sweep skips it.
                Type crtl = package.GetType( controller.Dependency ).Type;
                this.RegisterRoutes( registration, crtl, packageScope, controller );
                resolvedTypes.Add( crtl );
            }

            // The sweep defaults to on only when no controllers are listed: with
            // IncludeUndefinedControllers null, an empty list sweeps but a list of one controller
            // does not.
            if ( !( this.IncludeUndefinedControllers ?? this.Controllers.Count == 0 ) )
                return;

            foreach ( Assembly asm in assemblies )
            {
                foreach ( Type type in asm.GetTypes() )
                {
                    if ( !resolvedTypes.Contains( type ) )
                    {
                        this.RegisterRoutes( registration, type, packageScope );
                    }
                }
            }
        }

        protected virtual void RegisterRoutes( IRouteRegistration registration, Type type, RouteControllerScope packageScope, RouteControllerScope localScope = null )
        {
            AttributeRouteRegistration.Default.RegisterRoutes( registration, type, packageScope, localScope );
        }

        /// <summary>
        /// Lets a bare package-name string stand for a package, trimming surrounding whitespace.
        /// </summary>
        public static implicit operator RoutePackage( string right ) => new RoutePackage()
        {
            Package = right?.Trim()
        };
    }
}
