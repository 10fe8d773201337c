/*
 * Base page for accepting terms: a web view with the terms fills the page, and a gray panel
 * holding the text and an agree button is pinned to the bottom. An optional header label can sit
 * above both. Subclasses call BuildPage to build the layout and override the two empty virtual
 * handlers to react to Close and Agree. On iOS, BuildPage sets App.NoPrivacyScreenApp and
 * OnDisappearing clears it again.
 */
using System;
using Xamarin.Forms;
using ContentPage = Xamarin.Forms.ContentPage;
using NavigationPage = Xamarin.Forms.NavigationPage;
using ToolbarItem = Xamarin.Forms.ToolbarItem;
using RalreLia.CustomRenderers;

namespace RalreLia.Helpers
{
	public class BaseTermsAcceptPage : ContentPage
	{
		string _Nonce;
		public string Nonce
		{
			get => _Nonce;
			set
			{
				// An ordinal comparison means that equal values, including two nulls, raise no
				// PropertyChanged.
				if (string.Equals(_Nonce, value, StringComparison.Ordinal))
				{
					return;
				}
				_Nonce = value;
				OnPropertyChanged(nameof(Nonce));
			}
		}

		string _ServerURL;
		public string ServerURL
		{
			get => _ServerURL;
			set
			{
				if (string.Equals(_ServerURL, value, StringComparison.Ordinal))
				{
					return;
				}
				_ServerURL = value;
				OnPropertyChanged(nameof(ServerURL));
			}
		}

		public BaseTermsAcceptPage() : base()
		{ 
			// The navigation back button is hidden, and the hardware back button is routed to the
			// close handler in OnBackButtonPressed.
			NavigationPage.SetHasBackButton(this, false);
		}

		/// <summary>
		/// Empty agree, close and header texts fall back to resource strings or are left out.
		/// BottomPlusHeightRequest is both the bottom panel's height and its offset from the bottom
		/// edge: with 200 in an 800-high parent, the panel's top is at 600.
		/// </summary>
		public void BuildPage(string VerbageText, string TermsWebPageUri, Xamarin.Forms.Thickness BottomPlusShadowThickness, double BottomPlusHeightRequest, string AgreeButtonText = "", string CloseToolbarText = "", string HeaderText = "")
        {
            AppToolbarItem CloseToolbarItem = new AppToolbarItem
			{
				Text = string.IsNullOrWhiteSpace(CloseToolbarText) ? AppResources.Close : CloseToolbarText,
				Order = ToolbarItemOrder.Secondary,
				StyleId = "TermsAcceptClose"
			};
			// The close item and the back button both end in the same virtual
			// Toolbar_BlockingClickedAsync.
			CloseToolbarItem.BlockingClicked += Toolbar_BlockingClickedAsync;
			ToolbarItems.Add(CloseToolbarItem);

			//This is the layout for the entire thing
			var AbsoluteStack = new RelativeLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = 0
			};

			//This is the absolute top.  StackLayout layers Top/bottom of content
			var ChildrenStack = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = BottomPlusShadowThickness,
				Spacing = 0,
				HeightRequest = BottomPlusHeightRequest
			};

			//Base for the bottom of the screen
			var StackBottom = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				Padding = 15,
				BackgroundColor = Color.FromHex("f5f5f5"),
				Spacing = 10
			};

			//image to be placed over top of bottom region
			var TopGradientImage = new Image
			{
				Source = Constants.GradientTermsImage,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.AspectFill
			};

			//The verbage text
			var ReadTerms = new AppLabel
			{
				Text = VerbageText,
				Style = StyleHelper.CardDetailsContent 
			};

			//Assemble the bottom of the screen
			ChildrenStack.Children.Add(TopGradientImage);
			// The gradient image is added first so that it sits directly above the gray panel.
			ChildrenStack.Children.Add(StackBottom);
			StackBottom.Children.Add(ReadTerms);

			//Full width button. blocking ui...
			var screenWidth = App.ScreenSize.Width;
			if (string.IsNullOrWhiteSpace(AgreeButtonText))
			{
				AgreeButtonText = DepositsResources.Agree;
			}
			var AgreeButton = StyleHelper.GreenButtonRoundedBorder(AgreeButtonText, "AgreeTermsButton",StyleHelper.ButtonLabel);
			AgreeButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
			// The button spans the screen width less 32, so 375 gives 343.
			AgreeButton.WidthRequest = screenWidth - 32;
			AgreeButton.BlockingClicked += Next_BlockingClickedAsync;
			StackBottom.Children.Add(AgreeButton);

			//Create/Layout the webview with the terms of service
			if (string.IsNullOrEmpty(ServerURL))
			{
				// A ServerURL assigned before BuildPage is kept, and TermsWebPageUri is used only
				// when none was set.
				ServerURL = TermsWebPageUri;
			}

			// When both URLs are empty, no web view is added and only the bottom panel appears.
			if (!string.IsNullOrEmpty(ServerURL))
			{
                var WebView = new CustomWebView
                {
                    Uri = ServerURL,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                if (string.IsNullOrWhiteSpace(HeaderText))
                {
                    AbsoluteStack.Children.Add(WebView,
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Height; }));
                }
                else
                {
                    // With a header, the web view is 100 shorter than the layout (60+20+20), so a
                    // 700-high parent gives 600.
                    AbsoluteStack.Children.Add(WebView,
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Width; }),
                        Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Height- (60 + 20 + 20); }));
                }
            }

            // The panel gets only x and y constraints, so its size comes from its own requests. It
            // is added after the web view and is therefore drawn over the web view's lower part.
            AbsoluteStack.Children.Add(ChildrenStack,
				Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return 0; }),
				Xamarin.Forms.Constraint.RelativeToParent((RelativeLayout parent) => { return parent.Height - BottomPlusHeightRequest; })
			);

            // Add HeaderText if needed
            if (!string.IsNullOrWhiteSpace(HeaderText))
            {
                // The header label and the whole layout are stacked vertically, so the header
                // takes space above the web view instead of overlapping it.
                var mainStackLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Padding = new Thickness(10d, 20d, 0d, 0d),
                    Spacing = 20,
                };
                mainStackLayout.Children.Add(new AppLabel()
                {
                    Text = HeaderText,
                    Style = StyleHelper.CardDetailsContent
                });
                mainStackLayout.Children.Add(AbsoluteStack);
                Content = mainStackLayout;
            }
            else
            {
                Content = AbsoluteStack;
            }

            // This flag stays set while the page is shown and is cleared in OnDisappearing.
            if (Device.RuntimePlatform == Device.iOS)
			{
				App.NoPrivacyScreenApp = true;
			}
		}

		protected override void OnDisappearing()
		{
            base.OnDisappearing();

			if (Device.RuntimePlatform == Device.iOS)
			{
				App.NoPrivacyScreenApp = false;
			}
		}

        /// <summary>
        /// Returning true consumes the back press. The close handler runs later on the main thread
        /// with null sender and args, so overrides must accept nulls.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            Device.BeginInvokeOnMainThread(() => {
                Toolbar_BlockingClickedAsync(null, null);
            });
            return true;
        }

        /// <summary>
        /// Empty hook that subclasses override; it is invoked by the Close toolbar item and by a
        /// back press.
        /// </summary>
        public virtual void Toolbar_BlockingClickedAsync(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Empty hook that subclasses override; it is invoked by the agree button.
        /// </summary>
        public virtual void Next_BlockingClickedAsync(object sender, EventArgs e)
        {
        }
    }
}
