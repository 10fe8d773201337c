/*
 * Creates instances of one concrete type, either directly with arguments the caller gives or by
 * injection from a load context. The constructor reads DependencyBehaviorAttribute to pick the
 * instancing mode, with PerCall as the default. It also precomputes a DependencyConstructor and
 * the list of attributed members to inject. InjectInstance builds through that constructor, runs
 * the optional setup callback and fills attributed members through MapDeserializer. For PerContext
 * it keeps the result on this object and returns it on later calls that allow sharing.
 */
using Foundation.Reflection;
using Foundation.Serialization;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Foundation.Discovery
{
    public class DependencyType : IDependencyType
    {
        private readonly NewObjectDelegate _init;
        private readonly Action<object> _setup;
        private readonly DependencyConstructor _injectConstructor;
        private readonly IDependencyMapCollection _injectMembers;
        /// <summary>
        /// Holds the PerContext instance for this object. It is set by the first injected build
        /// that allows sharing and is never cleared here.
        /// </summary>
        private object _shared;

        public DependencyType(Type loading, Action<object> setup = null)
        {
            Type = loading;
            _setup = setup;
            _init = DynamicConstructor.Get(loading).DefaultConstructor;
            Instancing = DetermineInstanceBehavior(loading) ?? DependencyInstancing.PerCall;
            _injectConstructor = new DependencyConstructor(loading);
            _injectMembers = MapMemberInjection(loading);
        }

        public Type Type { get; private set; }

        public DependencyInstancing Instancing { get; private set; }

        /// <summary>
        /// Uses only the given arguments and the setup callback: no constructor selection, member
        /// injection or shared instance.
        /// </summary>
        public object CreateInstance(params object[] args)
        {
            var instance = Activator.CreateInstance(Type, args);
            _setup?.Invoke(instance);
            return instance;
        }

        public object InjectInstance(IDependencyLoadContext dependencies, bool allowContextSharing = true)
        {
            if (allowContextSharing && Instancing == DependencyInstancing.PerContext && _shared != null)
                return _shared;

            // Throws rather than returning null when no constructor group can be satisfied.
            if (!_injectConstructor.CreateInstance(dependencies, out var instance))
                throw new InvalidOperationException($"Unable to create an instance of type: {Type}");

            // Setup runs before member injection, so the callback sees attributed members still
            // unset.
            _setup?.Invoke(instance);

            if (_injectMembers != null && _injectMembers.Count > 0)
                MapDeserializer.LoadDependencies(_injectMembers, dependencies, instance);

            // A call with allowContextSharing false neither reads nor replaces the shared
            // instance.
            if (allowContextSharing && Instancing == DependencyInstancing.PerContext)
                _shared = instance;

            return instance;
        }

        public TInstance CreateInstance<TInstance>(params object[] args)
        {
            var instance = (TInstance)Activator.CreateInstance(Type, args);
            _setup?.Invoke(instance);
            return instance;
        }

        public TInstance InjectInstance<TInstance>(IDependencyLoadContext dependencies, bool allowContextSharing = true)
        {
            if (allowContextSharing && Instancing == DependencyInstancing.PerContext && _shared != null)
                return (TInstance)_shared;

            // Also throws when the built object is not a TInstance, so the type parameter must be
            // compatible with Type.
            if (!_injectConstructor.CreateInstance(dependencies, out var sequence) || !(sequence is TInstance instance))
                throw new InvalidOperationException($"Unable to create an instance of type: {Type}");

            _setup?.Invoke(instance);

            if (_injectMembers != null && _injectMembers.Count > 0)
                MapDeserializer.LoadDependencies(_injectMembers, dependencies, instance);

            if (allowContextSharing && Instancing == DependencyInstancing.PerContext)
                _shared = instance;

            return instance;
        }

        public static IDependencyMapCollection MapMemberInjection(Type type)
        {
            var hold = new DependencyMapCollection();
            var indexed = new HashSet<string>();

            LoadDependencyMappings(hold, type, indexed);

            return hold;
        }

        public static DependencyInstancing? DetermineInstanceBehavior(Type type)
        {
            var atts = type.GetCustomAttributes(false);

            for (var i = 0; i < atts.Length; i++)
            {
                if (atts[i] is DependencyBehaviorAttribute)
                    return ((DependencyBehaviorAttribute)atts[i]).Instancing;
            }

            return null;
        }

        private static void LoadDependencyMappings(DependencyMapCollection list, Type type, HashSet<string> indexed)
        {
            // The walk stops at object or ValueType, so members of those root types are never
            // inspected.
            if (type == null || type == typeof(object) || type == typeof(ValueType))
                return;

            var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            var props = type.GetProperties(flags);
            for (var i = 0; i < props.Length; i++)
                ReviewMemberDependencies(list, props[i], indexed);

            var fields = type.GetFields(flags);
            for (var i = 0; i < fields.Length; i++)
                ReviewMemberDependencies(list, fields[i], indexed);

            // Base types are walked after the derived type. Because the set of member names is
            // shared, a base member whose name was already seen is skipped. A field named like a
            // property of the same type is skipped as well. Private members of base types are
            // reached only through this recursion, since reflection on the derived type omits
            // them.
            LoadDependencyMappings(list, type.BaseType, indexed);
        }

        private static void ReviewMemberDependencies(DependencyMapCollection list, MemberInfo member, HashSet<string> indexed)
        {
            if (indexed.Contains(member.Name))
                return;
            // The name is recorded even when the member has no dependency attribute, so it still
            // hides same-named members further up.
            indexed.Add(member.Name);

            var atts = member.GetCustomAttributes(false);
            for (var i = 0; i < atts.Length; i++)
            {
                // Every IDataDependencyAttribute on a member is appended, so one member can carry
                // several maps.
                if (atts[i] is IDataDependencyAttribute hold)
                    TypeMap.AppendDependencyMap(list, member, hold);
            }
        }
    }
}
