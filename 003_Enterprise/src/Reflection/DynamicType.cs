/*
 * Holds per-type helpers for the dynamic layer: a collection helper, a casting handler and an
 * operation handler, each built lazily on first access. Get hands out one shared instance per Type
 * from a static cache. The casting and operation properties pick a type-specific PrimitiveCast for
 * enums, the numeric and text primitives, DateTime, and the extra types in _additionalPrimitives.
 * For any other type they fall back to the general DynamicCast or DynamicOperation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Enterprise.Reflection
{
    public class DynamicType
    {

        #region Properties


        /// <summary>
        /// InitPrimitiveHandler reads this by fixed index: 0 Guid, 1 DateTimeOffset, 2 TimeSpan, 3
        /// byte array. Reordering the array changes which primitive each type gets.
        /// </summary>
        private static Type[] _additionalPrimitives = { typeof(Guid), typeof(DateTimeOffset), typeof(TimeSpan), typeof(byte[]) };


        public Type TypeBase { get; private set; }

        public TypeInfo TypeDetail { get; private set; }



        private DynamicCollection _collection;
        public DynamicCollection Collection
        {
            get
            {
                // Double-checked: the unlocked test keeps later reads lock-free, and the second
                // test inside the lock stops two threads that both saw null from building two
                // collections.
                if (_collection == null)
                {
                    lock (this)
                    {
                        if (_collection == null)
                            _collection = new DynamicCollection(TypeBase);
                    }
                }
                return _collection;
            }
        }

        private IDynamicCast _casting;
        public IDynamicCast Casting
        {
            get
            {
                if (_casting == null)
                {
                    lock (this)
                    {
                        if (_casting == null)
                        {
                            // Each getter calls InitPrimitiveHandler on its own, so for a
                            // primitive type Casting and Operations hold two separate
                            // PrimitiveCast objects.
                            _casting = InitPrimitiveHandler() ?? (IDynamicCast)new DynamicCast(TypeBase);
                        }
                    }
                }
                return _casting;
            }
        }

        private IDynamicOperation _operations;
        public IDynamicOperation Operations
        {
            get
            {
                if (_operations == null)
                {
                    lock (this)
                    {
                        if (_operations == null)
                        {
                            _operations = InitPrimitiveHandler() ?? (IDynamicOperation)new DynamicOperation(TypeBase);
                        }
                    }
                }
                return _operations;
            }
        }

        /// <summary>
        /// Returns null for any type it does not recognise, which makes the callers use the general
        /// handlers.
        /// </summary>
        private PrimitiveCast InitPrimitiveHandler()
        {
            // Tested before the switch so that enum types always get EnumPrimitive and never reach
            // the identifier-code cases.
            if (TypeDetail.IsEnum)
                return new EnumPrimitive(TypeBase);
            switch (OpenIdentifier.GetIdentifierCode(TypeBase))
            {
                case IdentifierType.SByte: return new SBytePrimitive();
                case IdentifierType.Int16: return new Int16Primitive();
                case IdentifierType.Int32: return new Int32Primitive();
                case IdentifierType.Int64: return new Int64Primitive();
                case IdentifierType.Byte: return new BytePrimitive();
                case IdentifierType.UInt16: return new UInt16Primitive();
                case IdentifierType.UInt32: return new UInt32Primitive();
                case IdentifierType.UInt64: return new UInt64Primitive();
                case IdentifierType.Decimal: return new DecimalPrimitive();
                case IdentifierType.Single: return new SinglePrimitive();
                case IdentifierType.Double: return new DoublePrimitive();
                case IdentifierType.Boolean: return new BoolPrimitive();
                case IdentifierType.String: return new StringPrimitive();
                case IdentifierType.DateTime:
                    // DateTimeOffset shares the DateTime code but keeps its offset in a primitive
                    // of its own.
                    if (TypeBase == _additionalPrimitives[1])
                        return new DateTimeOffsetPrimitive();
                    return new DateTimePrimitive();
                default:
                    if (TypeBase == _additionalPrimitives[0])
                        return new GuidPrimitive();
                    if (TypeBase == _additionalPrimitives[1])
                        return new DateTimeOffsetPrimitive();
                    if (TypeBase == _additionalPrimitives[2])
                        return new TimeSpanPrimitive();
                    if (TypeBase == _additionalPrimitives[3])
                        return new ByteArrayPrimitive();
                    break;
            }
            return null;
        }



        #endregion

        #region Methods

        private static Dictionary<Type, DynamicType> _cache = new Dictionary<Type, DynamicType>();
        public static DynamicType Get(Type type)
        {
            // A null type raises ArgumentException, not ArgumentNullException.
            if (type == null)
                throw new ArgumentException("Provide the type to get the dynamic helper for.");
            DynamicType cacheObject = null;
            // The first lookup also takes the lock, since Dictionary does not guard a read running
            // while another thread adds.
            lock (_cache)
                if (_cache.TryGetValue(type, out cacheObject))
                    return cacheObject;
            // On a miss, the cache is locked again with a limit of 1000 passed to Lock.TryEnter;
            // if that fails, the caller gets ArgumentException.
            if (!Lock.TryEnter(_cache, 1000))
                throw new ArgumentException("Cannot get a lock on the dynamic type handler.");
            try
            {
                // Checked again because another thread may have added the type between the two
                // locks; without this check, Add would throw on the duplicate key.
                if (!_cache.TryGetValue(type, out cacheObject))
                {
                    cacheObject = new DynamicType(type);
                    _cache.Add(type, cacheObject);
                }
            }
            finally
            {
                // Released in finally so the lock is freed even when construction throws.
                Lock.Exit(_cache);
            }
            return cacheObject;
        }



        /// <summary>
        /// Internal, so callers outside the assembly go through Get and share the cached instance.
        /// </summary>
        internal DynamicType(Type info)
        {
            TypeBase = info;
            TypeDetail = info.GetTypeInfo();
        }

        #endregion


    }
}
