using System;

namespace Enterprise.Serialization
{
    /// <summary>
    /// This attribute identifies the associated property or field as a key to the defining type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class LocalKeyAttribute : DataKeyAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LocalKeyAttribute"/> class.
        /// </summary>
        public LocalKeyAttribute() : base(DataKeyType.Local) { }
    }

    /// <summary>
    /// This attribute identifies the associated property or field as a key to the defining type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class NamedKeyAttribute : DataKeyAttribute
    {
        /// <summary>
        /// Intializes a new instance of the <see cref="NamedKeyAttribute"/> class.
        /// </summary>
        /// <param name="name">The unique key name of the key reference.</param>
        public NamedKeyAttribute(string name)
            : base(DataKeyType.Named)
        {
            // Each named key attribute sets a name. Because several are allowed on one member, a
            // member can be part of more than one named key.
            Name = name;
        }
    }

    /// <summary>
    /// This attribute identifies the primary key value for the type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false)]
    public class PrimaryKeyAttribute : Attribute, IDataKeyReference
    {
        /// <summary>
        /// Instantiates a new instance of the <see cref="PrimaryKeyAttribute"/> class.
        /// </summary>
        /// <param name="value">The primary key value to use.</param>
        public PrimaryKeyAttribute(DataValue value) { Value = value; }

        #region IDataKeyReference Members

        /// <summary>
        /// Gets or sets the data value to use as a primary key.
        /// </summary>
        public DataValue Value { get; set; }

        /// <summary>
        /// Gets or sets the target serialized field to use as a primary key.
        /// </summary>
        public string TargetName { get; set; }

        /// <summary>
        /// Gets or sets the format used to compose the value retrieved from the properties marked.
        /// </summary>
        public string Format { get; set; }

        #endregion
    }
}
