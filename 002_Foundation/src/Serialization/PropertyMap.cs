/*
 * Describes one serialized member: the reflected member, the type map of its value, accessor
 * delegates, naming, order, format, emission settings and limits. Limits default to a depth of 256
 * and an unbounded size, and access defaults to All. For members of type Optional<T>,
 * SetupForOptional must run before the optional accessors are used, because they depend on the
 * cached HasValue and Value getters and the closed Optional type it prepares.
 */
using System.Reflection;
using Foundation.Reflection;

namespace Foundation.Serialization
{
    public class PropertyMap : IPropertyMap
    {
        public MemberInfo Member { get; protected internal set; }
        
        public ITypeMap ReturnValue { get; protected internal set; }

        public DynamicProperty Accessor { get; protected internal set; }

        public TryGetPropertyFieldDelegate TryGetMethod { get; protected internal set; }
        public GetPropertyFieldDelegate GetMethod { get; protected internal set; }

        public SetPropertyFieldDelegate SetMethod { get; protected internal set; }


        public System.Collections.Generic.IEnumerable<System.Attribute> Attributes { get; protected internal set; }
        public string Name { get; protected internal set; }
        public DataPrimitiveType PrimitiveType { get; protected internal set; }
        public string Format { get; protected internal set; }
        public int Order { get; protected internal set; }

        public bool IsRequired { get; protected internal set; }

        public EmitValue EmitNull { get; set; }
        public EmitValue EmitDefaultValue { get; set; }
        public int MaximumDepth { get; protected internal set; } = 256;
        public long MaximumSize { get; protected internal set; } = long.MaxValue;
        public DataAccessMode Access { get; protected internal set; } = DataAccessMode.All;

        public override string ToString()
        {
            return Member?.ToString() ?? base.ToString();            
        }

        /// <summary>
        /// ReturnValue.Type is taken as the T in Optional&lt;T&gt;, so the cached getters read
        /// HasValue and Value of that closed type.
        /// </summary>
        internal void SetupForOptional()
        {
            _optionalType = typeof(Optional<>).MakeGenericType(ReturnValue.Type);
            {            
                var pm = DynamicProperty.Get(_optionalType, nameof(Optional<object>.HasValue));
                _optionalHas = pm.GetMethod;
            }
            {
                var pm = DynamicProperty.Get(_optionalType, nameof(Optional<object>.Value));
                _optionalGet = pm.GetMethod;
            }
        }

        private System.Type _optionalType;
        private GetPropertyFieldDelegate _optionalGet;
        private GetPropertyFieldDelegate _optionalHas;

        /// <summary>
        /// Reads the Optional wrapper through Accessor, then unwraps it. An Optional without a
        /// value gives false and null, so an absent value is told apart from a present null.
        /// </summary>
        internal bool TryGetOptionalValue(object obj, out object value)
        {
            // Get the property
            var val = Accessor.GetMethod(obj);
            if ((bool) _optionalHas(val))
            {
                value = _optionalGet(val);
                return true;
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Same unwrapping as TryGetOptionalValue, but an absent value and a stored null both come
        /// back as null.
        /// </summary>
        internal object GetOptionalValue(object obj)
        {
            object val = Accessor.GetMethod(obj);
            if ((bool)_optionalHas(val))
            {
                return _optionalGet(val);
            }
            return null;
        }

        internal void SetOptionalValue(object obj, object setTo)
        {
            // Builds a new Optional<T> through its one-argument constructor and stores it through
            // Accessor, replacing any previous wrapper.
            var val = System.Activator.CreateInstance(_optionalType, setTo);
            Accessor.SetMethod(obj, val);
        }
    }
}
