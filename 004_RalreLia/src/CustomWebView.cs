/*
 * Extends WebView with a bindable string Uri that binds two-way by default, so changes flow back
 * to the bound source.
 */
using System;
using Xamarin.Forms;
namespace RalreLia
{
	public class CustomWebView: WebView
	{
		public static readonly BindableProperty UriProperty = BindableProperty.Create(propertyName: "Uri", returnType: typeof(string), declaringType: typeof(CustomWebView), defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

		public string Uri
		{
			get { return (string)GetValue(UriProperty); }
			set
			{
				// Ordinal comparison counts two nulls as equal, so setting the same value again
				// raises nothing.
				if (string.Equals(Uri, value, StringComparison.Ordinal)) // Can be null or empty
					return;

				SetValue(UriProperty, value);
				OnPropertyChanged("Uri");
			}
		}
	}
}
