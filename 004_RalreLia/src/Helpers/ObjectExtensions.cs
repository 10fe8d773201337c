namespace RalreLia.Helpers
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// True when the reference is null; reads as a call so it can end a member chain.
        /// </summary>
        public static bool IsNull(this object value)
        {
            return value == null;
        }
    }
}
