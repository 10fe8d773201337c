/*
 * Displays an advertisement card with a title, body text and a link button, whose labels come from
 * bindable properties or from built-in fallback text. Each property setter ignores an
 * ordinal-equal value, stores the new one through SetValue and raises a change notification. The
 * OnPropertyChanged override then copies that value into the matching child control. By default
 * the link button opens LinkUrl in a SytadorWebPage, unless LinkButtonCommand supplies another
 * command. While AllowDismiss is true the icon area is shown, and tapping it hides the card.
 */
using System;
using RalreLia.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AdsView : ContentView
	{
		/// <summary>
		/// All seven properties bind one way, from source to this view; the string ones default to
		/// null and AllowDismiss defaults to false.
		/// </summary>
		public static readonly BindableProperty AdTitleProperty = BindableProperty.Create(nameof(AdTitle), typeof(string), typeof(AdsView), default(string), BindingMode.OneWay);
		public static readonly BindableProperty AdTextProperty = BindableProperty.Create(nameof(AdText), typeof(string), typeof(AdsView), default(string), BindingMode.OneWay);
		public static readonly BindableProperty LinkTextProperty = BindableProperty.Create(nameof(LinkText), typeof(string), typeof(AdsView), default(string), BindingMode.OneWay);
		public static readonly BindableProperty LinkUrlProperty = BindableProperty.Create(nameof(LinkUrl), typeof(string), typeof(AdsView), default(string), BindingMode.OneWay);
		public static readonly BindableProperty AllowDismissProperty = BindableProperty.Create(nameof(AllowDismiss), typeof(bool), typeof(AdsView), false, BindingMode.OneWay);
		public static readonly BindableProperty LinkButtonCommandProperty = BindableProperty.Create(nameof(LinkButtonCommand), typeof(System.Windows.Input.ICommand), typeof(AdsView), default(System.Windows.Input.ICommand), BindingMode.OneWay);
		public static readonly BindableProperty AdvertiseIdProperty = BindableProperty.Create(nameof(AdvertiseId), typeof(string), typeof(AdsView), default(string), BindingMode.OneWay);

		public string AdTitle
		{
			get { return (string)GetValue(AdTitleProperty); }
			set
			{
				// Ordinal comparison means a value that differs only in letter case still counts
				// as a change and is stored.
				if (string.Equals(AdTitle, value, StringComparison.Ordinal))
					return;
				SetValue(AdTitleProperty, value);
				OnPropertyChanged(nameof(AdTitle));
			}
		}

		public string AdText
		{
			get { return (string)GetValue(AdTextProperty); }
			set
			{
				if (string.Equals(AdText, value, StringComparison.Ordinal))
					return;
				SetValue(AdTextProperty, value);
				OnPropertyChanged(nameof(AdText));
			}
		}

		public string LinkText
		{
			get { return (string)GetValue(LinkTextProperty); }
			set
			{
				if (string.Equals(LinkText, value, StringComparison.Ordinal))
					return;
				SetValue(LinkTextProperty, value);
				OnPropertyChanged(nameof(LinkText));
			}
		}

		public string LinkUrl
		{
			get { return (string)GetValue(LinkUrlProperty); }
			set
			{
				if (string.Equals(LinkUrl, value, StringComparison.Ordinal))
					return;
				SetValue(LinkUrlProperty, value);
				OnPropertyChanged(nameof(LinkUrl));
			}
		}

		public bool AllowDismiss
		{
			get { return (bool)GetValue(AllowDismissProperty); }
			set
			{
				if (AllowDismiss == value)
					return;
				SetValue(AllowDismissProperty, value);
				OnPropertyChanged(nameof(AllowDismiss));
			}
		}

		public AsyncCommand LinkButtonCommand
		{
			// The stored value is typed as ICommand; the as cast yields null when it is not an
			// AsyncCommand.
			get { return GetValue(LinkButtonCommandProperty) as AsyncCommand; }
			set
			{
				if (object.Equals(LinkButtonCommand, value))
					return;
				SetValue(LinkButtonCommandProperty, value);
				OnPropertyChanged(nameof(LinkButtonCommand));
			}
		}

		public string AdvertiseId
		{
			get { return (string)GetValue(AdvertiseIdProperty); }
			set
			{
				if (string.Equals(AdvertiseId, value, StringComparison.Ordinal))
					return;
				SetValue(AdvertiseIdProperty, value);
				OnPropertyChanged(nameof(AdvertiseId));
			}
		}

		public AdsView()
		{
			InitializeComponent();

			// At construction no property has been set yet, so these fallbacks show until the
			// matching property changes and OnPropertyChanged overwrites the control.
			this.adTitle.Text = string.IsNullOrWhiteSpace(AdTitle) ? "Update Online Services Agreement" : AdTitle;
			this.adText.Text = string.IsNullOrWhiteSpace(AdText) ? "Effective Date: January 00, 2019\n\nWe have recently updated our Online Services Agreement...." : AdText;
			this.adLinkButton.Text = string.IsNullOrWhiteSpace(LinkText) ? "VIEW ONLINE SERVICES AGREEMENT" : LinkText;
			// The default link action does nothing when LinkUrl is empty or whitespace; otherwise
			// it sets the back-button title for the next page and pushes a web page titled with
			// AdTitle, with animation off.
			this.adLinkButton.Command = new AsyncCommand(async () => 
			{
				if (!string.IsNullOrWhiteSpace(LinkUrl))
				{
					NavigationPage.SetBackButtonTitle(this, AppResources.StandardBackButtonText);
					SytadorWebPage webPage = new SytadorWebPage(AdTitle, LinkUrl, false);
					await this.Navigation.PushAsyncSingle(webPage, false);
				}
			});

			// This replaces the default command only if one is already stored; a later assignment
			// is handled in OnPropertyChanged.
			if (LinkButtonCommand != null)
			{
				adLinkButton.Command = LinkButtonCommand;
			}

			TapGestureRecognizer tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			// The card is dismissed only while AllowDismiss is true; an empty AdvertiseId still
			// hides the card but passes nothing to AddDismissed.
			tap.Command = new Command(() => {
				if (AllowDismiss)
				{
					this.IsVisible = false;

					if (!string.IsNullOrWhiteSpace(AdvertiseId))
						new AdvViews().AddDismissed(AdvertiseId);
				}
			});
			iconArea.GestureRecognizers.Add(tap);
			// The icon area stays hidden until AllowDismiss changes, which then sets its
			// visibility to match.
			iconArea.IsVisible = false;
		}

		/// <summary>
		/// Maps a changed property name to its control; other names pass through after the base
		/// call. LinkText is shown upper-cased here, so "View terms" becomes "VIEW TERMS", and a
		/// null LinkText gives null text.
		/// </summary>
		protected override void OnPropertyChanged(string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			if (propertyName == AdTitleProperty.PropertyName)
			{
				this.adTitle.Text = AdTitle;
			}
			else if(propertyName == AdTextProperty.PropertyName)
			{
				this.adText.Text = AdText;
			}
			else if(propertyName == LinkTextProperty.PropertyName)
			{
				this.adLinkButton.Text = LinkText?.ToUpper();
			}
			else if(propertyName == AllowDismissProperty.PropertyName)
			{
				this.iconArea.IsVisible = AllowDismiss;
			}
			else if(propertyName == LinkButtonCommandProperty.PropertyName)
			{
				// This reads the raw stored ICommand rather than the LinkButtonCommand getter, so
				// a command of any type, or null, is assigned to the button.
				adLinkButton.Command = (System.Windows.Input.ICommand)GetValue(LinkButtonCommandProperty);
			}
		}
	}
}
