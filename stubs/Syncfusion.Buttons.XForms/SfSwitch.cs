// Stand-in for the vendor's switch (see README): a Xamarin.Forms view whose IsOn the user turns,
// raising StateChanged and moving to the "On" or "Off" visual state.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum VisualType
    {
        Default
    }

    public sealed class OnState
    {
    }

    public sealed class OffState
    {
    }

    /// <summary>
    /// Colours of the switch for the state named by TState (OnState or OffState).
    /// </summary>
    public class DefaultSwitchSettings<TState>
    {
        public Color ThumbColor { get; set; } = Color.Default;

        public Color ThumbBorderColor { get; set; } = Color.Default;

        public Color TrackColor { get; set; } = Color.Default;

        public Color TrackBorderColor { get; set; } = Color.Default;
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        public SwitchStateChangedEventArgs(bool? newValue)
        {
            NewValue = newValue;
        }

        /// <summary>
        /// Null is the indeterminate state.
        /// </summary>
        public bool? NewValue { get; }
    }

    public class SfSwitch : View
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSwitch)b).OnStateChanged((bool?)n),
                coerceValue: (b, v) => v == null && !((SfSwitch)b).AllowIndeterminateState ? false : v);

        public static readonly BindableProperty AllowIndeterminateStateProperty =
            BindableProperty.Create(nameof(AllowIndeterminateState), typeof(bool), typeof(SfSwitch), false);

        public static readonly BindableProperty VisualTypeProperty =
            BindableProperty.Create(nameof(VisualType), typeof(VisualType), typeof(SfSwitch), VisualType.Default);

        /// <summary>
        /// Set by the "On" and "Off" visual states: the colours the switch is drawn in.
        /// </summary>
        public static readonly BindableProperty SwitchSettingsProperty =
            BindableProperty.Create("SwitchSettings", typeof(object), typeof(SfSwitch), null);

        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Null (indeterminate) only where AllowIndeterminateState lets it.
        /// </summary>
        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public bool AllowIndeterminateState
        {
            get => (bool)GetValue(AllowIndeterminateStateProperty);
            set => SetValue(AllowIndeterminateStateProperty, value);
        }

        public VisualType VisualType
        {
            get => (VisualType)GetValue(VisualTypeProperty);
            set => SetValue(VisualTypeProperty, value);
        }

        protected override void ChangeVisualState()
        {
            base.ChangeVisualState();
            VisualStateManager.GoToState(this, StateName(IsOn));
        }

        void OnStateChanged(bool? newValue)
        {
            VisualStateManager.GoToState(this, StateName(newValue));
            StateChanged?.Invoke(this, new SwitchStateChangedEventArgs(newValue));
        }

        static string StateName(bool? value)
        {
            return value == null ? "Indeterminate" : value.Value ? "On" : "Off";
        }
    }
}
