/*
 * Builds a horizontal row that pairs a text label with a switch and passes each switch state
 * change to the injected selector. The row holds an outer vertical container, which holds a
 * horizontal stack with two parts: the label-and-switch column and a column holding a hidden red
 * validation label. A single tap anywhere on that horizontal stack moves focus to the switch, and
 * a flag stops a nested tap from re-entering while focus is being set.
 */
using System;
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace RalreLia.SelectionRows
{
    public class ToggleSelectionCell : StackLayout
    {

		/// <summary>
		/// True only while the tap handler is calling Focus on the switch.
		/// </summary>
		bool _userTapped;
		SfSwitch memo;
		FontAwesome5Label validation;
		IToggleSelector selector;
		public ToggleSelectionCell(string labelText, IToggleSelector selector, string automationId = null)
		{
			this.selector = selector;

			StackLayout MainContentContainer = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical

			};

			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.Orientation = StackOrientation.Horizontal;
			this.MinimumHeightRequest = Constants.MinHeight;
			this.Padding = new Thickness(5, 10, 5, 10);
			this.Spacing = 0;

			StackLayout mainContent = new StackLayout();
			mainContent.HorizontalOptions = LayoutOptions.FillAndExpand;
			mainContent.Orientation = StackOrientation.Horizontal;

			StackLayout labelMemoContainer = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(10, 0, 15, 0)
			};

			var label = new AppLabel()
			{
				Text = labelText,
				HorizontalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.InputScreenLabel,
			};

			memo = new SfSwitch()
			{
				HorizontalOptions = LayoutOptions.EndAndExpand
			};

			// A null id leaves the switch's AutomationId at its default.
			if (automationId != null)
			{
				memo.AutomationId = automationId;
			} 
			memo.StateChanged += Memo_StateChanged;

			labelMemoContainer.Children.Add(label);
			labelMemoContainer.Children.Add(memo);

			StackLayout validationContainer = new StackLayout()
			{
				HorizontalOptions = LayoutOptions.Start,
				Orientation = StackOrientation.Vertical,
				Padding = new Thickness(10, 0, 15, 0)
			};

			mainContent.Children.Add(labelMemoContainer);
			mainContent.Children.Add(validationContainer);

			// The outer container is attached while still empty and only receives its content
			// later in the constructor.
			this.Children.Add(MainContentContainer);


			TapGestureRecognizer labelTapSelection = new TapGestureRecognizer();
			labelTapSelection.NumberOfTapsRequired = 1;
			labelTapSelection.Tapped += (object sender, EventArgs e) =>
			{
				// Ignores a Tapped raised while a Focus call from an earlier tap is still running.
				if (_userTapped)
					return;
				_userTapped = true;
				memo.Focus();
				_userTapped = false;

			};
			mainContent.GestureRecognizers.Add(labelTapSelection);

			validation = new FontAwesome5Label()
			{
				IsVisible = false,
				TextColor = Color.Red,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				FontSize = 10
			};

			MainContentContainer.Children.Add(mainContent);
			validationContainer.Children.Add(validation);
          
		}

		void Memo_StateChanged(object sender, SwitchStateChangedEventArgs e)
		{
			// Comparing to true passes any value other than true as false.
			selector.SetSelection(e.NewValue == true);
		}
    }
}
