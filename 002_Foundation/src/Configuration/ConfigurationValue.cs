using Foundation.Serialization;
using System;

namespace Foundation.Configuration
{
    /// <inheritdoc />
    /// <summary>
    /// A configuration node that holds a single data value.
    /// </summary>
    [DataObject("configuration_section")]
    public class ConfigurationValue : ConfigurationSection
    {
        /// <summary>
        /// Constructs a new instance of the object, and allows the client
        /// to set the default value for the configuration.
        /// </summary>
        public ConfigurationValue()
        { }

        /// <summary>
        /// Constructs a new instance of the object, and allows the client
        /// to set a default value for the configuration.
        /// </summary>
        public ConfigurationValue(object value)
        {
            _content = value;
        }

        private object _content;

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override ConfigurationSectionType SectionType
            => ConfigurationSectionType.Value;

        /// <summary>
        /// IConfigurationSection interface. Returns the type of the value or [null] if not set.
        /// </summary>
        public override Type ValueType
            => _content?.GetType();

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override object GetLocalValue()
            => _content;

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override IConfigurationSection Copy()
        {
            return new ConfigurationValue(_content);
        }

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override void MakeReadOnly()
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Sets the value of this configuration section.
        /// </summary>
        public void SetValue(object value)
        {
            // SetValue is the only way to change the content; the tree-editing members below
            // always throw for a single value.
            if (IsReadOnly) { throw ThrowReadOnly(); }

            _content = value;
            LastModified = DateTime.UtcNow;
        }

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override bool TryLocalSection(string path, out IConfigurationSection section)
        {
            section = null;
            return false;
        }

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override void SetLocal(string path, IConfigurationSection value, PathExists exists = PathExists.Optional)
        {
            if (IsReadOnly) { throw ThrowReadOnly(); }
            // A value has no children, so it can never be set, inserted into or removed from by
            // path.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override void Insert(IConfigurationSection value, int? index = null)
        {
            if (IsReadOnly) { throw ThrowReadOnly(); }
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        /// <summary>
        /// IConfigurationSection interface.
        /// </summary>
        public override bool RemoveLocal(string path)
        {
            if (IsReadOnly) { throw ThrowReadOnly(); }
            throw new NotSupportedException();
        }
    }
}
