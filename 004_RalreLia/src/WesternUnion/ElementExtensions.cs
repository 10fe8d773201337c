using System;
using Xamarin.Forms;

namespace RalreLia.WesternUnion
{
    /// <summary>
    /// Lets a view be set up inside an object initializer chain: each call does its work on the
    /// element and hands the same element back.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>
        /// Runs action on the element, then returns the element.
        /// </summary>
        public static T Apply<T>(this T element, Action<T> action) where T : BindableObject
        {
            action(element);
            return element;
        }

        /// <summary>
        /// Binds property to path on the element's BindingContext, then returns the element.
        /// </summary>
        public static T Bind<T>(this T element, BindableProperty property, string path) where T : BindableObject
        {
            element.SetBinding(property, path);
            return element;
        }
    }
}
