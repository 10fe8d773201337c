/*
 * Picks and runs a constructor for one type by resolving each constructor parameter through a
 * DependencyLocator. MapConstructors runs once, from the constructor, and sorts the public
 * constructors into three groups: constructors with at least one parameter that has no default,
 * the first constructor whose parameters all have defaults, and the parameterless one.
 * CreateInstance tries these groups in that order. A constructor that needs real dependencies is
 * preferred, then one filled from defaults, then no arguments; it returns false only if none
 * applies.
 */
using Foundation.Reflection;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Discovery
{

    public class DependencyConstructor
    {

        /// <summary>
        /// Set only when the type has a public constructor with no parameters. It is taken from
        /// DynamicConstructor for the type, not from the reflected ConstructorInfo.
        /// </summary>
        private NewObjectDelegate _parameterless;
        private DependencyLocator[] _fullDefault;
        /// <summary>
        /// Constructors with at least one parameter that has no default, kept in GetConstructors
        /// order. TryConstructors uses the first one whose parameters all resolve.
        /// </summary>
        private List<DependencyLocator[]> _hasRequired = new List<DependencyLocator[]>();

        public DependencyConstructor(Type dependency)
        {
            DependencyType = dependency;
            MapConstructors();
        }

        public Type DependencyType { get; protected internal set; }

        public virtual bool CreateInstance(IDependencyLoadContext context, out object value)
        {
            if (_hasRequired.Count > 0 && TryConstructors(context, out value))
                return true;

            // Reached only when no required-parameter constructor could be satisfied. Every
            // locator in this group has a default value, so each lookup falls back to that value
            // when nothing else resolves it.
            if (_fullDefault != null && InitFullDefault(context, out value))
                return true;

            if (_parameterless != null)
            {
                value = _parameterless();
                return true;
            }

            value = null;
            return false;
        }

        protected virtual bool TryConstructors(IDependencyLoadContext context, out object value)
        {
            for (int i = 0, c = _hasRequired.Count; i < c; i++)
            {
                var dependencies = _hasRequired[i];
                var hold = new object[dependencies.Length];
                int n;

                // Stops at the first parameter that cannot be resolved. n then stays below the
                // length, which marks this constructor as unusable and moves on to the next one.
                // Example: for (ILogger, IStore) where IStore resolves to nothing, n ends at 1 of
                // 2.
                for (n = 0; n < hold.Length; n++)
                {
                    object item;
                    if (!dependencies[n].TryGetValue(context, out item, true))
                        break;

                    hold[n] = item;
                }

                if (n >= hold.Length)
                {
                    // Activator picks the constructor to call from the runtime types of the
                    // resolved arguments.
                    value = Activator.CreateInstance(DependencyType, hold);
                    return true;
                }
            }

            value = default;
            return false;
        }

        protected virtual bool InitFullDefault(IDependencyLoadContext context, out object value)
        {
            var hold = new object[_fullDefault.Length];
            int n;

            for (n = 0; n < hold.Length; n++)
            {
                object item;
                if (!_fullDefault[n].TryGetValue(context, out item, true))
                    break;

                hold[n] = item;
            }

            if (n >= hold.Length)
            {
                value = Activator.CreateInstance(DependencyType, hold);
                return true;
            }

            value = null;
            return false;
        }

        protected virtual void MapConstructors()
        {
            var constructors = DependencyType.GetConstructors();

            for (var i = 0; i < constructors.Length; i++)
            {
                var current = constructors[i];
                var parms = current.GetParameters();

                if (parms.Length == 0)
                {
                    _parameterless = DynamicConstructor.Get(DependencyType).DefaultConstructor;
                    continue;
                }

                var created = MapConstructor(current);
                // A null map drops this constructor from every group.
                if (created == null)
                    continue;

                // Example: (ILogger log, int retries = 3) counts as required because log has no
                // default. (int retries = 3, string name = null) becomes the all-default choice,
                // but only if no all-default constructor was recorded before it.
                if (HasRequiredParameters(created))
                    _hasRequired.Add(created);
                else if (null == _fullDefault)
                    _fullDefault = created;
            }
        }

        protected virtual bool HasRequiredParameters(DependencyLocator[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].HasDefaultValue)
                    return true;
            }

            return false;
        }

        protected virtual DependencyLocator[] MapConstructor(ConstructorInfo constructor)
        {
            var parameters = constructor.GetParameters();

            if (parameters.Length == 0)
                return new DependencyLocator[0];

            var arguments = new DependencyLocator[parameters.Length];
            for (var i = 0; i < parameters.Length; i++)
            {
                if (BuildArgument(parameters[i]) != null)
                    arguments[i] = BuildArgument(parameters[i]);
                else
                    return null;
            }

            return arguments;
        }

        protected virtual DependencyLocator BuildArgument(ParameterInfo parameter)
        {
            // A value-type parameter without a declared default yields null, so a constructor such
            // as (int port) is never chosen.
            if (parameter.ParameterType.IsValueType && !parameter.HasDefaultValue)
                return null;

            ServiceDiscoveryAttribute logicProps = null;
            // Discovery settings come from the first ServiceDiscoveryAttribute on the parameter's
            // type, not on the parameter itself.
            var atts = parameter.ParameterType.GetCustomAttributes(false);
            for (var i = 0; i < atts.Length; i++)
            {
                if (atts[i] is ServiceDiscoveryAttribute)
                {
                    logicProps = (ServiceDiscoveryAttribute)atts[i];
                    break;
                }
            }

            var hold = new DependencyLocator()
            {
                DependencyType = parameter.ParameterType,
                HasDefaultValue = parameter.HasDefaultValue,
                DefaultValue = parameter.DefaultValue,
            };

            if (logicProps != null)
            {
                hold.IsDiscoverable = true;
                hold.ServiceName = logicProps.Name;
                hold.ServiceVersion = logicProps.Version;
                hold.DefaultType = logicProps.DefaultType;
            }

            return hold;
        }
    }
}
