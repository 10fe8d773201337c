using System;
using System.Collections.Generic;
using Foundation.Serialization;

namespace Foundation.Routing
{
    /// <summary>
    /// Defaults applied to every route a controller registers: hosts, a base uri and a priority.
    /// </summary>
    [DataObject("route_controller_scope")]
    public class RouteControllerScope
    {
        /// <summary>
        /// Hosts that will be answered by default for controller routes.
        /// </summary>
        [DataProperty("hosts")]
        public RouteUriCollection Hosts { get; set; } = new RouteUriCollection();

        /// <summary>
        /// A base absolute uri, under which all controller routes will be mapped.
        /// </summary>
        [DataProperty("uri")]
        public string Uri { get; set; }

        /// <summary>
        /// A priority to give all controller routes.
        /// </summary>
        [DataProperty("priority")]
        public int? Priority { get; set; }

        /// <summary>
        /// Filters itself by the specified hosts, setting controller's default hosts to the supplied overlapping hosts.
        /// </summary>
        /// <param name="hosts">Hosts to filter by.</param>
        /// <param name="result">The new configured scope.</param>
        /// <returns>True if there were overlapping hosts, false if there were not.</returns>
        public virtual bool ConfigureHosts( RouteUriCollection hosts, out RouteControllerScope result )
        {
            // Computes the overlap of this scope's hosts with the supplied ones; the result is
            // returned even when there is no overlap.
            var canContinue = RouteUriCollection.DetermineHosts( this.Hosts, hosts, out RouteUriCollection newHosts );

            // Hosts are left out of the copy because the overlap replaces them next.
            result = this.Copy( false );
            result.Hosts = newHosts;
            return canContinue;
        }

        /// <summary>
        /// Copies this scope to a new instance.
        /// </summary>
        /// <param name="includeHosts">Set to false to exclude the hosts parameter.</param>
        /// <returns>A new RouteControllerScope with the configured properties.</returns>
        public virtual RouteControllerScope Copy( bool includeHosts = true )
        {
            RouteControllerScope newScope = new RouteControllerScope();
            this.CopyTo( newScope, includeHosts );
            return newScope;
        }

        /// <summary>
        /// Copies this scope to the specified scope.
        /// </summary>    
        /// <param name="destination">Desintation to copy properties to.</param>
        /// <param name="includeHosts">Set to false to exclude the hosts parameter.</param>
        public virtual void CopyTo( RouteControllerScope destination, bool includeHosts = true )
        {
            // The host list is copied into a new collection, so changes to the destination do not
            // alter this scope.
            if ( includeHosts )
                destination.Hosts = new RouteUriCollection( this.Hosts );

            destination.Uri = this.Uri;
            destination.Priority = this.Priority;
        }
    }
}
