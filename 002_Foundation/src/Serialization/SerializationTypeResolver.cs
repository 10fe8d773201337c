/*
 * Caches type maps for types marked with DataObjectAttribute and builds them one whole assembly at
 * a time when a lookup first misses. An AutoResetEvent acts as a gate, so only one caller at a
 * time reads or fills the mapping dictionary, and each gated step throws
 * SynchronizationLockException after WaitTimeout. Loading an assembly walks its types, and each
 * new TypeMap resolves the types it references through LoadMapInternal. That callback runs while
 * the gate is already held and does not wait on it again. Once the lock manager created by Lock
 * reports locked, LoadAssembly and LoadAssemblies return null without loading anything.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Foundation.Serialization
{
    public class SerializationTypeResolver : ISerializationTypeResolver
    {
		public static ISerializationTypeResolver Default {get;set;} = new SerializationTypeResolver();
		private HashSet<Assembly> _assemblies = new HashSet<Assembly>();
		/// <summary>
		/// Starts signalled so the first WaitOne passes; each gated section sets it again in
		/// finally, so a load that throws does not leave the gate closed.
		/// </summary>
		private AutoResetEvent _gate = new AutoResetEvent(true);
		private Dictionary<Type, ITypeMap> _mappings = new Dictionary<Type, ITypeMap>();
		/// <summary>
		/// Created lazily by Lock under _syncRoot; while it is null, IsLocked is false.
		/// </summary>
		private LockRemovalManager _lockManager = null;
		private static Type _optionalType = typeof(Optional<>);

        public TimeSpan WaitTimeout{get;set;} = TimeSpan.FromSeconds(5);
        public bool IsLocked{get{return _lockManager?.IsLocked ?? false;}}
		public int Count{get{return _mappings.Count;}}

		private object _syncRoot = new object();

		/// <summary>
		/// Reads the map under the gate; a miss loads the whole declaring assembly and
		/// then looks again.
		/// </summary>
		public ITypeMap GetTypeMap(Type type)
		{
			// object is never mapped, so it returns null without taking the gate.
			if (type == typeof(object))
			{
				return null;
			}
			ITypeMap typeMap;
			if (TryGetMapGated(type, out typeMap))
			{
				return typeMap;
			}
			// The gate is released between the two reads because LoadAssembly takes it itself. If
			// the resolver is locked, or the assembly was already scanned without producing this
			// type, the second read also misses and null is returned.
			LoadAssembly(type.Assembly);
			if (!TryGetMapGated(type, out typeMap))
			{
				return null;
			}
			return typeMap;
		}

		private bool TryGetMapGated(Type type, out ITypeMap typeMap)
		{
			if (!_gate.WaitOne(this.WaitTimeout))
			{
				throw new SynchronizationLockException("Timeout occurred while attempting to read serialization type resolver");
			}
			try
			{
				return _mappings.TryGetValue(type, out typeMap);
			}
			finally
			{
				_gate.Set();
			}
		}

		public virtual ILockRemovalToken Lock()
		{
			lock (_syncRoot)
			{
				if (_lockManager == null)
				{
					_lockManager = new LockRemovalManager();
				}
			}
			return _lockManager.IssueToken(false);
		}

		public ILockRemovalToken LoadAssemblies(IEnumerable<Assembly> assemblies, bool lockDomain = false)
		{
			ILockRemovalToken token = null;
			// When locked, nothing is loaded and no token is returned, even if lockDomain was
			// asked for.
			if (IsLocked || assemblies == null)
			{
				return null;
			}
			if (lockDomain)
			{
				// The token is issued before loading, so this call still finishes its own loads
				// while later load requests are refused once the manager reports locked.
				token = Lock();
			}
			if (!_gate.WaitOne(this.WaitTimeout))
			{
				throw new SynchronizationLockException("Timeout occurred while attempting to load serialization type resolver");
			}
			try
			{
				foreach (var assembly in assemblies)
				{
					LoadAssemblyInternal(assembly);
				}
			}
			finally
			{
				_gate.Set();
			}
			return token;
		}

		public ILockRemovalToken LoadAssembly(Assembly assembly, bool lockDomain = false)
		{
			ILockRemovalToken token = null;
			if (IsLocked || assembly == null)
			{
				return null;
			}
			if (lockDomain)
			{
				token = Lock();
			}
			if (!_gate.WaitOne(this.WaitTimeout))
			{
				throw new SynchronizationLockException("Timeout occurred while attempting to load serialization type resolver for " + assembly.FullName);
			}
			try
			{
				LoadAssemblyInternal(assembly);
			}
			finally
			{
				_gate.Set();
			}
			return token;
		}

		protected virtual bool LoadAssemblyInternal(Assembly assembly)
		{
			// Each assembly is scanned at most once. A false result tells LoadMapInternal that it
			// must append the single type itself.
			if (_assemblies.Contains(assembly))
			{
				return false;
			}
			_assemblies.Add(assembly);
			// The assembly is recorded before GetTypes runs, so if GetTypes throws, the assembly
			// counts as scanned and is not tried again.
			foreach (var type in assembly.GetTypes())
			{
				AppendMapInternal(type);
			}
			return true;
		}

		protected virtual void AppendMapInternal(Type include)
		{
			// Skipping types that are already present also ends recursion when Setup resolves a
			// type that refers back to one being built.
			if (_mappings.ContainsKey(include))
			{
				return;
			}
			// A closed Optional<T> struct is stored as a wrapper around the map of T, not as a map
			// of its own.
			var optional = IsOptionalMapping(include);
			if (optional != null)
			{
				SetupOptionalMapping(include, optional);
				return;
			}
			if (!CanSerialize(include))
			{
				return;
			}
			DataObjectAttribute attribute = GetTypeAttribute(include);
			if (attribute == null)
			{
				return;
			}
			// The map is added before Setup runs, so a self-referencing member or a base type that
			// leads back here finds this partly built map instead of recursing without end.
			var map = new TypeMap(include);
			_mappings.Add(include, map);
			map.Setup(LoadMapInternal, attribute);
		}

		/// <summary>
		/// Reuses an existing map for the inner type or builds one. If the inner type cannot be
		/// serialized or has no attribute, neither type gets an entry. Both entries are added
		/// before Setup, for the same cycle reason as in AppendMapInternal.
		/// </summary>
		private void SetupOptionalMapping(Type original, Type optional)
		{
			bool nonOptionalInsert = false;
			ITypeMap typeMap;
			if (!_mappings.TryGetValue(optional, out typeMap))
			{
				nonOptionalInsert = true;
			}
			DataObjectAttribute attribute = null;
			if (nonOptionalInsert)
			{
				attribute = GetTypeAttribute(optional);
				if (!CanSerialize(optional) || attribute == null)
				{
					return;
				}
				typeMap = new TypeMap(optional);
				_mappings.Add(optional, typeMap);
			}
			_mappings.Add(original, new OptionalTypeMap(typeMap));
			if (nonOptionalInsert)
			{
				(typeMap as TypeMap).Setup(LoadMapInternal, attribute);
			}
		}

		/// <summary>
		/// This is the callback handed to TypeMap.Setup. It reads and fills _mappings directly
		/// because its callers already hold the gate. A type from an unscanned assembly triggers a
		/// full scan; a type from a scanned assembly, such as a constructed generic that GetTypes
		/// does not list, is appended on its own.
		/// </summary>
		protected virtual ITypeMap LoadMapInternal(Type type)
		{
			if (type == null || type == typeof(object))
			{
				return null;
			}
			ITypeMap typeMap;
			if (_mappings.TryGetValue(type, out typeMap))
			{
				return typeMap;
			}
			if (!LoadAssemblyInternal(type.Assembly))
			{
				AppendMapInternal(type);
			}
			if (!_mappings.TryGetValue(type, out typeMap))
			{
				return null;
			}
			return typeMap;
		}

		public static Type IsOptionalMapping(Type baseType)
		{
			if (baseType.IsValueType && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == _optionalType)
			{
				var arguments = baseType.GetGenericArguments();
				if (arguments.Length == 1)
				{
					return arguments[0];
				}
			}
			return null;
		}

		protected virtual bool CanSerialize(Type context)
		{
			// Rejects open generic definitions and any type that is neither a class, a value type
			// nor an interface.
			return (context.IsClass || context.IsValueType || context.IsInterface) && (!context.IsGenericTypeDefinition);
		}
 
		protected virtual DataObjectAttribute GetTypeAttribute(Type context)
		{
			// With inherit set to false, the attribute must sit on the type itself, so a subclass
			// is mapped only if it carries its own DataObjectAttribute.
			foreach(var attr in context.GetCustomAttributes(typeof(DataObjectAttribute), false))
			{
				if (attr != null && attr is DataObjectAttribute)
				{
					return (DataObjectAttribute)attr;
				}
			}
			return null;
		}
    }
}
