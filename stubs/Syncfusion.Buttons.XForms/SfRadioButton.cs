// Stand-in for the vendor's radio buttons (see README): Xamarin.Forms views where checking one
// button of a group unchecks the others, each change raising StateChanged.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(bool? isChecked)
        {
            IsChecked = isChecked;
        }

        public bool? IsChecked { get; }
    }

    public class SfRadioButton : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfRadioButton), null);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfRadioButton), Color.Default);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfRadioButton), -1d);

        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(SfRadioButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfRadioButton)b).OnCheckedChanged((bool?)n));

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        void OnCheckedChanged(bool? isChecked)
        {
            // The other buttons of the group go off first, so by the time this button reports,
            // the group holds one checked button.
            if (isChecked == true && Parent is SfRadioGroup group)
            {
                foreach (var sibling in group.Children)
                {
                    if (sibling != this && sibling is SfRadioButton button && button.IsChecked == true)
                        button.IsChecked = false;
                }
            }
            StateChanged?.Invoke(this, new StateChangedEventArgs(isChecked));
        }
    }

    /// <summary>
    /// The buttons laid out inside one group are mutually exclusive.
    /// </summary>
    public class SfRadioGroup : StackLayout
    {
    }
}
