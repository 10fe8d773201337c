using System;

namespace Foundation.Routing.Attributes
{
    /// <summary>
    /// A method constraint that validates the method can only be engaged if
    /// the message is contained over a secure stream, such as HTTPS.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Class | 
        AttributeTargets.Method,
        AllowMultiple = false,
        Inherited = false)]
    public class SecureContentAttribute 
        : Attribute,
        IRouteEntryCondition
    {
        /// <summary>
        /// Gets or sets a value indicating whether or not secure content
        /// is required to reach the method for authorization.
        /// </summary>
        public bool IsSecure { get; set; } = true;
        
        /// <summary>
        /// Instantiate a new secure content requirement attribute.
        /// </summary>
        public SecureContentAttribute()
        { }

        /// <summary>
        /// Instantiate a new secure content requirement attribute.
        /// </summary>
        /// <param name="required">Determines whether or not the content must be
        /// secure.</param>
        public SecureContentAttribute(bool required)
        {
            IsSecure = required;
        }

        /// <summary>
        /// Determine if a condition has been met for a given entry.
        /// </summary>
        /// <param name="context">The context of the review.</param>
        /// <param name="behavior">The behavior that is being reviewed.</param>
        public bool MeetsCondition(IRouteReviewContext context, IRouteBehavior behavior)
        {
            // This is an equality test, so IsSecure = false rejects secure requests instead of
            // merely allowing insecure ones.
            return context.Request.IsSecureContent == this.IsSecure;
        }

        /// <summary>
        /// Create a new copy of this instance, retaining original configurations.
        /// </summary>
        /// <returns></returns>
        public IRouteEntryCondition Copy()
        {
            // The copy keeps the configured IsSecure flag, including false.
            return new SecureContentAttribute() { 
                IsSecure = this.IsSecure
            };
        }
    }
}
