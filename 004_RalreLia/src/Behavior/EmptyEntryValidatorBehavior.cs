/*
 * A Xamarin.Forms behavior that keeps an ExtendedEntry to numeric text within its
 * MaximumCharacters limit. Each non-empty change hides the error border, and any change that is
 * too long or fails int.TryParse is undone by restoring the previous text.
 */
using System.ComponentModel;
using Xamarin.Forms;
using RalreLia.CustomRenderers;

namespace RalreLia.Behavior
{
    public class EmptyEntryValidatorBehavior : Behavior<ExtendedEntry>
    {
        ExtendedEntry control;

        protected override void OnAttachedTo(ExtendedEntry bindable)
        {
            bindable.TextChanged += HandleTextChanged;
            bindable.PropertyChanged += OnPropertyChanged;

            control = bindable;
        }


        void HandleTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(e.NewTextValue))
            {
                ((ExtendedEntry)sender).IsBorderErrorVisible = false;
                int n;
                // int.TryParse also fails for values beyond the int range, so "3000000000" is
                // undone even when MaximumCharacters allows ten. A leading sign such as "-5"
                // passes.
                if (e.NewTextValue.Length > ((ExtendedEntry)sender).MaximumCharacters || !int.TryParse(e.NewTextValue, out n))
                {
                    ((ExtendedEntry)sender).Text = e.OldTextValue;
                }
            }
        }

        protected override void OnDetachingFrom(ExtendedEntry bindable)
        {
            bindable.TextChanged -= HandleTextChanged;
            bindable.PropertyChanged -= OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }
}
