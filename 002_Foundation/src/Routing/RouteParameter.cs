/*
 * Decides whether one action parameter can be bound from a request, then produces its value.
 * ReviewRequest scores a route candidate: dependency parameters count as a hit with zero counters.
 * Otherwise it looks for property sets under the parameter's name, enforces constraints and counts
 * matched properties of the type map through the recursive CountPropertyHits. GetValue later
 * resolves the argument in a similar precedence order and passes raw values to Deserialize, which
 * either casts simple values or runs the map deserializer.
 */
using Foundation.Discovery;
using Foundation.Reflection;
using Foundation.Serialization;
using Foundation.Serialization.Json;
using System;
using System.Reflection;

namespace Foundation.Routing
{
    public class RouteParameter : IRouteParameter
    {
        protected internal RouteParameter() { }

        /// <summary>
        /// Compared by exact type equality with the declared parameter type, so only a parameter
        /// declared as this interface gets a context built from the request.
        /// </summary>
        private static readonly Type _loadContext = typeof(IDependencyLoadContext);

        public string Name { get; protected internal set; }
        public ParameterInfo ParameterInfo { get; protected internal set; }

        private bool? _required;
        /// <summary>
        /// An explicit assignment wins; otherwise the parameter is required only when it has no
        /// default value and is not optional, so int id is required while int id = 0 is not.
        /// </summary>
        public bool Required
        {
            get => _required ?? (!ParameterInfo.HasDefaultValue && !ParameterInfo.IsOptional);
            set => _required = value;
        }

        public IRouteParameterConstraintCollection Constraints { get; protected internal set; }

        public IRouteAttributes Attributes { get; protected internal set; }

        public ITypeMap ParameterType { get; protected internal set; }


        /// <summary>
        /// Reviews the request against the this parameter definition to determine if this
        /// parameter will be routable or not.  If this returns <c>IsRoutable=false</c> the 
        /// parameter was not found or there was insufficient data to route it.
        /// </summary>
        /// <param name="context">The review context holding the request data.</param>
        /// <param name="behavior">The behavior being reviewed.</param>
        /// <param name="routeProperties">(Optional) The route properties defined on the route themselves.</param>
        /// <returns><c>RouteParameterReview</c>.</returns>
        public virtual IRouteParameterReview ReviewRequest(IRouteReviewContext context, IRouteBehavior behavior, IRequestProperties routeProperties)
        {
            // Dependency parameters never come from request data, so they report routable with all
            // counters at zero.
            if (ParameterInfo.ParameterType == _loadContext)
            {
                return RouteParameterReview.DepedencyHit;
            }

            if (DependencyManager.IsAvailable(ParameterInfo.ParameterType, Name, true, context.Dependencies))
            {
                return RouteParameterReview.DepedencyHit;
            }

            IRequestProperties requestProperties = null;
            // Nested property sets under the parameter name, from the request body and from the
            // route's own properties; either may stay null.
            context.Request.Content.TryGetProperties(Name, out requestProperties);

            IRequestProperties propertyProperties = null;
            if (routeProperties != null) routeProperties.TryGetProperties(Name, out propertyProperties);

            bool hasProperties = requestProperties != null || propertyProperties != null;

            if (!hasProperties)
            {  
                // we may still have a constraint at work that uses a specified value withe the intent to map a request property.
                if (_required == true || Constraints.Count > 0)
                {
                    // Only an explicit Required=true counts here; a parameter that is merely
                    // derived as required is rejected later, after flattened properties have had a
                    // chance to match.
                    return RouteParameterReview.NotRoutable;
                }
            }

            if (hasProperties && Constraints.Count > 0)
            {
                object constraintValue = null;
                // A value defined on the route takes precedence over the request body; if neither
                // holds one, the constraints see null.
                if (!(routeProperties?.TryGetValue(Name, out constraintValue) ?? false))
                {
                    context.Request.Content.TryGetValue(Name, out constraintValue);
                }

                if (!Constraints.EnforceConstraints(constraintValue, this))
                {
                    return RouteParameterReview.NotRoutable;
                }
            }

            var result = new RouteParameterReview
            {
                IsRoutable = true,
                ParametersHit = 0,
                PropertiesReviewed = 0,
                PropertiesHit = 0,
            };

            if (ParameterType != null)
            {
                if (hasProperties)
                {
                    result.ParametersHit = 1;
                    // The parameter arrived as a named object, so the type's properties are looked
                    // up inside it, and the parameter counts as hit even if none of them match.
                    CountPropertyHits(result, ParameterType, requestProperties, propertyProperties);
                }
                else
                {
                    // Otherwise the type's properties are tried against the top-level content: a
                    // map with Name and Age against content holding Name and Age gives
                    // PropertiesReviewed 2 and PropertiesHit 2, and only then ParametersHit 1.
                    CountPropertyHits(result, ParameterType, context.Request.Content, routeProperties);
                    if (result.PropertiesHit > 0) result.ParametersHit = 1;
                }
            }
            else if (hasProperties)
            {
                result.ParametersHit = 1;
                result.PropertiesReviewed = 1;
                result.PropertiesHit = 1;
            }

            // Nothing matched by name or by flattened properties, so a required parameter makes
            // the route unroutable.
            if (result.IsRoutable && !hasProperties && result.PropertiesHit == 0 
                && Required)
            {
                result.IsRoutable = false;
            }

            return result;
        }

        /// <summary>
        /// Adds to the counters for every property of the map and recurses into each matched
        /// property's return map with the nested sets, either of which may be null. A string under
        /// the type field is parsed as a full name and may switch to a registered implementation,
        /// keeping the declared map when none is found.
        /// </summary>
        protected virtual void CountPropertyHits(RouteParameterReview review, ITypeMap map, IRequestProperties content, IRequestProperties routeProperties)
        {
            string typeField = map.TypeField?.Trim();
            if (string.IsNullOrEmpty(typeField)) typeField = MapDeserializer.DefaultTypeField;

            object typeValue = null;
            if(content?.TryGetValue(typeField, out typeValue) == true)
            {
                if (typeValue is string fullName)
                {
                    SerializationName typeName = SerializationName.ParseFullName(fullName);
                    map = map.ImplementedBy.Get(typeName) ?? map;
                }
            }

            if (map?.Properties == null || map.Properties.Count == 0) return;

            foreach (var property in map.Properties)
            {
                IRequestProperties requestProperties = null;
                IRequestProperties routeProperties2 = null;
                bool contentHit = content?.TryGetProperties(property.Name, out requestProperties) == true;
                bool routePropertyHit = routeProperties?.TryGetProperties(property.Name, out routeProperties2) == true;

                review.PropertiesReviewed++;

                if (contentHit || routePropertyHit)
                {
                    review.PropertiesHit++;
                    CountPropertyHits(review, property.ReturnValue, requestProperties, routeProperties2);
                }
            }
        }

        public virtual object GetValue(IRouteProcessorContext context)
        {
            if (ParameterInfo.ParameterType == _loadContext)
            {
                return new DependencyLoadContext()
                {
                    Container = context.Dependencies,
                    Discovery = context.Environment.Discovery
                };
            }

            if (DependencyManager.TryGet(ParameterInfo.ParameterType, Name, true, out object val, context.Dependencies))
            {
                return val;
            }

            if (context.Request.Content.TryGetValue(Name, out object explicitValue))
            {
                // A value stored directly under the parameter name wins over binding the whole
                // content.
                return Deserialize(context, explicitValue);
            }

            if (ParameterType == null)
            {
                if (ParameterInfo.HasDefaultValue) return ParameterInfo.DefaultValue;
                // With no type map and no named value, value types get their default, for example
                // 0 for int, and reference types get null.
                if (ParameterInfo.ParameterType.IsValueType) return Activator.CreateInstance(ParameterInfo.ParameterType);
                return null;
            }

            // With a type map the entire request content is deserialized as this parameter,
            // matching the flattened binding the review counted; a declared default applies only
            // when the result is null.
            object value = context.Request.Content.GetValue();
            object result = Deserialize(context, value);

            if (result == null && ParameterInfo.HasDefaultValue) result = ParameterInfo.DefaultValue;

            return result;
        }

        protected virtual object Deserialize(IRouteProcessorContext context, object value)
        {
            if(ParameterType == null)
            {
               // Simple values are converted only when their runtime type needs it: strings are
               // parsed first when the target supports parsing, and anything else goes through an
               // open cast.
               if(value != null && DynamicCast.RequiresCasting(ParameterInfo.ParameterType, value.GetType()))
                {
                    var cast = DynamicCast.Get(ParameterInfo.ParameterType);
                    if(cast.IsParsable && value is string text && cast.TryParse(text, out object casted)) return casted;

                    return DynamicCast.OpenCast(value, ParameterInfo.ParameterType);
                }

                return value;
            }

            DependencyLoadContext loadContext = new DependencyLoadContext()
            {
                Container = context.Dependencies,
                Discovery = context.Environment.Discovery
            };

            // The load context gives the deserializer this request's container; derived types are
            // permitted and unknown members are set to throw.
            MapDeserializationOptions serOptions = new MapDeserializationOptions()
            {
                TypeResolver = context.Environment.Serialization,
                Dependencies = loadContext,
                AllowDerivedTypes = true,
                ThrowOnUnknown = true
            };

            return MapDeserializer.Deserialize(ParameterType, value, null, serOptions);
        }

    }

}
