using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Foundation.Routing.Tables
{
    /// <summary>
    /// Provides a routing table to load routes and controllers for responding to
    /// incoming <see cref="IRouteRequest"/>.
    /// </summary>
    public class RouteTable : IRouteTable
    {
        /// <summary>
        /// Guards only the lazy creation of the lock manager; the token issue and the entry locking
        /// run outside this lock.
        /// </summary>
        private readonly object _syncRoot = new object();
        private LockRemovalManager _lockManager;
        private List<ILockRemovalToken> _locks = new List<ILockRemovalToken>();
        private List<IRouteController> _controllers = new List<IRouteController>();

        public RouteTable(
            IRouteEnvironment environment)
        {
            this.Environment = environment;
        }

        /// <summary>
        /// Gets or sets the hosts registered with this route table.
        /// </summary>
        public RouteUriCollection Hosts { get; protected internal set; } = new RouteUriCollection();

        /// <summary>
        /// Gets or sets the table for routes without a scheme.
        /// </summary>
        internal RouteSchemeTable Unspecified { get; set; } = new RouteSchemeTable(null);

        /// <summary>
        /// Gets or sets the tables for each scheme.
        /// </summary>
        internal Dictionary<string, RouteSchemeTable> Schemes { get; set; } = new Dictionary<string, RouteSchemeTable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// False until Lock has been called at least once, because the lock manager is created
        /// lazily.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return (_lockManager?.IsLocked).GetValueOrDefault(false);
            }
        }

        /// <summary>
        /// Gets or sets the environment host for this route table.
        /// </summary>
        public IRouteEnvironment Environment { get; protected internal set; }

        /// <summary>
        /// Locks the route table returning a lock object used to unlock the table.
        /// </summary>
        /// <returns>A <see cref="ILockRemovalToken"/> to unlock the table.</returns>
        public ILockRemovalToken Lock()
        {
            // Two callers locking at once must share one manager, otherwise each would hold tokens
            // against a different manager.
            lock (_syncRoot)
            {
                if (_lockManager == null)
                {
                    _lockManager = new LockRemovalManager(this.Unlock);
                }
            }

            // A null token is returned as is and no entries are locked, so callers must check for
            // null.
            var token = _lockManager.IssueToken(false);

            if (token == null)
            {
                return null;
            }

            // Host entries are locked after the token exists, so Unlock, which the manager calls
            // back, can release what was taken here.
            this.LockEntries();

            return token;
        }

        /// <summary>
        /// Locks each route entry and the route table for modification.
        /// </summary>
        private void LockEntries()
        {
            // Hosts may be null, in which case the table is locked without any entry tokens.
            ILockRemovalToken token = this.Hosts?.Lock();

            if (token != null)
            {
                _locks.Add(token);
            }
        }

        /// <summary>
        /// Release each route entry and the route table for modification.
        /// </summary>
        private void Unlock()
        {
            // Runs as the manager's release callback and releases every entry token taken by
            // LockEntries, then forgets them so a later Lock starts empty.
            foreach (ILockRemovalToken token in _locks)
            {
                token.Release();
            }

            _locks.Clear();
        }

        public IRouteRegistration GetRegistration()
        {
            // Registration is refused while any lock token is outstanding, so routes are only
            // added before the table is locked.
            if (this.IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            return new RouteRegistration(this.RegisterRoute, this.RegisterController)
            {
                Hosts = this.Hosts,
                Environment = this.Environment,
            };
        }

        /// <summary>
        /// A controller with no hosts is skipped entirely and never appears in ListControllers;
        /// null host entries are skipped one by one.
        /// </summary>
        private void RegisterController(IRouteController controller)
        {
            if (this.IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            if (controller?.Hosts == null)
            {
                return;
            }

            _controllers.Add(controller);

            foreach (IRouteUri uri in controller.Hosts)
            {
                if (uri == null)
                {
                    continue;
                }

                RouteSchemeTable table = this.GetRouteTable(uri);

                table.RegisterController(uri, controller);
            }
        }

        /// <summary>
        /// Routes are not kept in a flat list; they live only in the scheme tables for their hosts.
        /// </summary>
        private void RegisterRoute(IRouteBehavior route)
        {
            if (this.IsLocked)
            {
                throw LockRemovalManager.BuildLockedException();
            }

            if (route?.Hosts == null)
            {
                return;
            }

            foreach (IRouteBehaviorUri uri in route.Hosts)
            {
                if (uri == null)
                {
                    continue;
                }

                RouteSchemeTable table = this.GetRouteTable(uri);

                table.RegisterRoute(uri, route);
            }
        }

        /// <summary>
        /// Retreived the definitive <see cref="RouteSchemeTable"/> for the associated
        /// <see cref="IRouteUri"/>.
        /// </summary>
        /// <param name="uri">The <see cref="IRouteUri"/> to review for the <see cref="RouteSchemeTable"/>.</param>
        /// <returns>A <see cref="RouteSchemeTable"/> where the <see cref="IRouteUri"/> <see cref="IRouteUri.Scheme"/> falls.</returns>
        /// <remarks>
        /// If the scheme is empty or null, the default <see cref="Unspecified"/> scheme is returned.
        /// </remarks>
        internal RouteSchemeTable GetRouteTable(IRouteUri uri)
        {
            // Null, empty or whitespace schemes all share the Unspecified table; other schemes are
            // trimmed and matched case-insensitively, so " HTTP" and "http" map to one table.
            if (string.IsNullOrWhiteSpace(uri.Scheme))
            {
                return this.Unspecified;
            }

            string scheme = uri.Scheme.Trim();

            // Creates a scheme table on first use, so looking up a scheme during registration also
            // adds it.
            if (!this.Schemes.TryGetValue(scheme, out RouteSchemeTable table))
            {
                table = new RouteSchemeTable(scheme);

                this.Schemes.Add(scheme, table);
            }

            return table;
        }

        public IEnumerable<IRouteController> ListControllers()
        {
            // Wraps the live list, so controllers registered later show through; callers cannot
            // modify it.
            return new ReadOnlyCollection<IRouteController>(_controllers);
        }

        /// <summary>
        /// Controllers without a scheme always come first, followed by those of the request's
        /// scheme; unlike GetRouteTable this never creates a scheme table.
        /// </summary>
        public IEnumerable<IRouteController> FindControllers(IRouteUri uri)
        {
            foreach (IRouteController controller in this.Unspecified.FindControllers(uri))
            {
                yield return controller;
            }

            if (string.IsNullOrWhiteSpace(uri.Scheme))
            {
                yield break;
            }

            string scheme = uri.Scheme.Trim();

            if (this.Schemes.TryGetValue(scheme, out RouteSchemeTable table))
            {
                foreach (IRouteController controller in table.FindControllers(uri))
                {
                    yield return controller;
                }
            }
        }

        /// <summary>
        /// Returns null when nothing matches or when the best candidates cannot be told apart;
        /// callers treat both the same way.
        /// </summary>
        public async Task<IRouteTableResponse> FindRouteAsync(IRouteReviewContext context)
        {
            List<PendingRoute> entries = this.FindRoutes(context);

            if (entries.Count == 0)
            {
                return null;
            }

            // Content is loaded only once there are candidates, because parameter reviews may read
            // the body.
            if (!context.Request.Content.HasLoaded)
            {
                await context.Request.Content.LoadAsync();
            }

            PendingRoute route = null;
            RouteParameterReview routeReview = null;
            bool hasTie = false;

            foreach (PendingRoute entry in entries)
            {
                RouteParameterReview entryRouteReview = ReviewRequest(context, entry.Behavior, entry.AdditionalContent);

                if (!entryRouteReview.IsRoutable)
                {
                    continue;
                }

                // The most parameter hits wins outright. Ties on hits fall back to priority, then
                // more property hits, then fewer properties reviewed for the same hits.
                if (routeReview == null || entryRouteReview.ParametersHit > routeReview.ParametersHit)
                {
                    routeReview = entryRouteReview;
                    route = entry;
                    hasTie = false;
                }
                else if (entryRouteReview.ParametersHit == routeReview.ParametersHit)
                {
                    // Priority treats null as 0. Note this condition is checked before the
                    // property comparisons, so a higher priority wins even with fewer property
                    // hits.
                    if (entry.Priority.GetValueOrDefault() > route.Priority.GetValueOrDefault() ||
                        (entry.Priority.GetValueOrDefault() == route.Priority.GetValueOrDefault() &&
                        (entryRouteReview.PropertiesHit > routeReview.PropertiesHit ||
                        (entryRouteReview.PropertiesHit == routeReview.PropertiesHit && entryRouteReview.PropertiesReviewed < routeReview.PropertiesReviewed))))
                    {
                        routeReview = entryRouteReview;
                        route = entry;
                        hasTie = false;
                    }
                    else if (entry.Priority.GetValueOrDefault() == route.Priority.GetValueOrDefault() &&
                        entryRouteReview.PropertiesHit == routeReview.PropertiesHit && entryRouteReview.PropertiesReviewed == routeReview.PropertiesReviewed)
                    {
                        // Marks an unresolved tie; any later candidate that beats the current best
                        // clears it again.
                        hasTie = true;
                    }
                }
            }

            // If there is no tie, return a response; otherwise the system will generate an internal server error
            // for having no match. In case of a tie, the client might want to define a higher priority for that
            // specific resource.
            return (hasTie || route == null) ? null : new RouteTableResponse()
            {
                Behavior = route.Behavior,
                AdditionalContent = route.AdditionalContent,
            };
        }

        /// <summary>
        /// Unspecified routes come first, so on an exact tie the earlier entry is kept as the
        /// current best.
        /// </summary>
        internal List<PendingRoute> FindRoutes(IRouteReviewContext context)
        {
            List<PendingRoute> entries = new List<PendingRoute>();

            foreach (PendingRoute entry in this.Unspecified.FindRoutes(context))
            {
                entries.Add(entry);
            }

            if (string.IsNullOrWhiteSpace(context.Request.Uri.Scheme))
            {
                return entries;
            }

            string scheme = context.Request.Uri.Scheme.Trim();

            if (this.Schemes.TryGetValue(scheme, out RouteSchemeTable table))
            {
                foreach (PendingRoute entry in table.FindRoutes(context))
                {
                    entries.Add(entry);
                }
            }

            return entries;
        }

        /// <summary>
        /// Either entry condition returning false rejects the route; a null condition set counts as
        /// met.
        /// </summary>
        internal static RouteParameterReview ReviewRequest(IRouteReviewContext context, IRouteBehavior behavior, IRequestProperties routeProperties)
        {
            // Review all additional entrance conditions.
            bool? conditionsMet = behavior.EntryCondtions?.MeetsConditions(context, behavior);

            if (conditionsMet == false)
            {
                return RouteParameterReview.NotRoutable;
            }

            conditionsMet = behavior?.Controller.EntryCondtions?.MeetsConditions(context, behavior);

            if (conditionsMet == false)
            {
                return RouteParameterReview.NotRoutable;
            }

            RouteParameterReview review = new RouteParameterReview()
            {
                IsRoutable = true,
                ParametersHit = 0,
                PropertiesReviewed = 0,
                PropertiesHit = 0,
            };

            // A route with no parameters is routable with a score of zero, so any route with
            // parameter hits outranks it.
            if (behavior.Parameters == null || behavior.Parameters.Count == 0)
            {
                return review;
            }

            // Each matched parameter contributes towards a total score, the higher the score
            // the more relevant the route is.
            foreach (IRouteParameter parameter in behavior.Parameters)
            {
                IRouteParameterReview parameterReview = parameter.ReviewRequest(context, behavior, routeProperties);

                // One failing or null parameter review makes the whole route unroutable; scores
                // gathered so far are discarded.
                if (parameterReview == null || parameterReview.IsRoutable == false)
                {
                    review.IsRoutable = false;

                    return review;
                }

                // Example: reviews of (1,2,1) and (1,3,2) sum to ParametersHit 2,
                // PropertiesReviewed 5, PropertiesHit 3.
                review.ParametersHit += parameterReview.ParametersHit;
                review.PropertiesReviewed += parameterReview.PropertiesReviewed;
                review.PropertiesHit += parameterReview.PropertiesHit;
            }

            return review;
        }
    }
}
