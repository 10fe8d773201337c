/*
 * Builds a horizontal strip of caption-and-value boxes from a list of AdditionalInfoElement items,
 * with thin light-gray vertical lines between the boxes. Process is the entry point: it resets the
 * layout, picks one of four box builders for each element, and gives every box the same minimum
 * width. It then interleaves the boxes with separators in Children. All builders share the static
 * label factories, so captions and values get consistent styles.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using RalreLia.CustomRenderers;
//AdditionalInfoLayout
namespace RalreLia
{
	public class AdditionalInfoLayout:StackLayout
	{
		/// <summary>
		/// Padding above and below the strip; the setter ignores unchanged values, so no change
		/// notification fires for them.
		/// </summary>
		public double VerticalPadding
		{
			get { return mVerticalPadding; }
			set
			{
				if (mVerticalPadding == value)
					return;
				mVerticalPadding = value;
				OnPropertyChanged("VerticalPadding");

			}
		}
		public double HorizontalPadding
		{
			get { return mHorizontalPadding; }
			set
			{
				if (mHorizontalPadding == value)
					return;
				mHorizontalPadding = value;
				OnPropertyChanged("HorizontalPadding");

			}
		}

		/// <summary>
		/// Boxes built by the last Process call, in element order; each call replaces the list
		/// rather than appending to it.
		/// </summary>
		List<StackLayout> boxes;
		double mHorizontalPadding = 10;
		double mVerticalPadding = 10;

		public AdditionalInfoLayout ()
		{
				
		}

        /// <summary>
        /// Rebuilds the row from iElements. Every element adds exactly one box, so boxes[i] and
        /// iElements[i] stay aligned for the separator loop below. Calling it again rebuilds the
        /// box list and clears Children, so earlier views are removed.
        /// </summary>
        public void Process(double parentWidth, List<AdditionalInfoElement> iElements)
        {
            boxes = new List<StackLayout>();
            Children.Clear();
            // Padding is read from the two properties only here, so changing them later shows no
            // effect until Process runs again.
            Padding = new Thickness(HorizontalPadding, VerticalPadding);
            Orientation = StackOrientation.Horizontal;
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            // The 30-unit reduction is the same one used for zoneWidth below, so the boxes are
            // sized against the same usable width.
            WidthRequest = parentWidth - 30;
            BackgroundColor = Color.FromHex(ColorResources.VeryVeryLightGray);

            // Branch order matters: a non-empty ValueStrings list wins over Value2, and an empty
            // Value2 selects the one-value box. UseBindingForValues then decides whether the
            // values are binding paths or literal text.
            foreach (var e in iElements)
            {
                if (e.ValueStrings.Count > 0)
                {
                    boxes.Add(BuildBoxList(e));
                }
                else if (string.IsNullOrEmpty(e.Value2))
                {
                    boxes.Add(BuildBox(e.Caption, e.Value, e.UseBindingForValues));
                }
                else
                {
                    if (e.UseBindingForValues == false)
                    {
                        boxes.Add(BuildBox2NoBind(e.Caption, e.Value, e.Value2));
                    }
                    else 
                    {
                        boxes.Add(BuildBox2(e.Caption, e.Value, e.Value2));
                    }
                }
            }

            var boxCount = boxes.Count;
            if (boxCount > 0)
            {
                // Each box gets an equal share of the usable width, minus one unit per separator;
                // for example, a parentWidth of 330 with 3 boxes gives (330 - 30) / 3 = 100, minus
                // 2 = 98.
                var zoneWidth = (parentWidth - 30) / boxCount;
                zoneWidth -= (boxCount - 1);
                //make 'em all the same size
                for (var i = 0; i < boxCount; i++)
                {
                    (boxes[i]).MinimumWidthRequest = zoneWidth;
                }
                // The first box goes in without a leading separator and gets no visibility binding
                // here; each later box is preceded by its own line.
                Children.Add(boxes[0]);
                for (var i = 1; i < boxCount; i++)
                {
                    var lg = GetLightGrayLine();

                    // The line and its box bind to the same path, so they hide and show together.
                    if (!string.IsNullOrWhiteSpace(iElements[i].VisibilityBinding))
                    {
                        lg.SetBinding(IsVisibleProperty, new Binding(iElements[i].VisibilityBinding));
                        boxes[i].SetBinding(IsVisibleProperty, new Binding(iElements[i].VisibilityBinding));
                    }

                    Children.Add(lg);
                    Children.Add(boxes[i]);
                }
            }
        }

		/// <summary>
		/// Single-value box; when bBindValue is true, sValueText is used as a binding path into the
		/// BindingContext instead of as the displayed text.
		/// </summary>
		StackLayout BuildBox( string sCaptionText, string sValueText, bool bBindValue=false)
		{
			var value = BuildValueLabel();
            if (bBindValue)
                value.SetBinding(AppLabel.TextProperty, new Binding(sValueText));
            else
                value.Text = sValueText;

			return BuildStack(sCaptionText, value);
		}

        /// <summary>
        /// Caption followed by one value label per ValueStrings entry, all in a vertical stack with
        /// 1-unit spacing. An entry with a blank ValueString still adds an empty label, and its
        /// VisibleBinding is applied only when the ValueString is not blank.
        /// </summary>
        StackLayout BuildBoxList(AdditionalInfoElement element)
        {


			var caption = BuildCaptionLabel(element.Caption);

            if (!string.IsNullOrWhiteSpace(element.VisibilityBinding))
            {
                caption.SetBinding(IsVisibleProperty, new Binding( element.VisibilityBinding));
            }
			var value = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Spacing = 1,
				Children = { caption }
			};
			for (var a = 0; a < element.ValueStrings.Count; a++)
			{
                var valueLabel = BuildValueLabel();
                if (!string.IsNullOrWhiteSpace(element.ValueStrings[a].ValueString))
                {
                    valueLabel.SetBinding(AppLabel.TextProperty, new Binding(element.ValueStrings[a].ValueString));
				
					if(!string.IsNullOrWhiteSpace(element.ValueStrings[a].VisibleBinding))
                    {
						valueLabel.SetBinding(IsVisibleProperty, new Binding(element.ValueStrings[a].VisibleBinding));
					}
                }
                    
                    value.Children.Add(valueLabel);
			}

            return value;
        }

		/// <summary>
		/// Both values are binding paths and sit side by side in a horizontal row beneath the
		/// caption.
		/// </summary>
		StackLayout BuildBox2(string sCaptionText, string sValueText, string sValueText2)
		{
			var value = BuildValueLabel();
			value.SetBinding(AppLabel.TextProperty, new Binding(sValueText));
			var value2 = BuildValueLabel();
			value2.SetBinding(AppLabel.TextProperty, new Binding(sValueText2));

			var valueStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Children = { value, value2 }
			};

			var valueStack2 = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Children = { BuildCaptionLabel(sCaptionText), valueStack }
			};

			return valueStack2;
		}

        /// <summary>
        /// Unlike BuildBox2, both values are literal text and are stacked vertically beneath the
        /// caption.
        /// </summary>
        StackLayout BuildBox2NoBind(string sCaptionText, string sValueText, string sValueText2)
        {
            var value = BuildValueLabel();
            value.Text = sValueText;
            var value2 = BuildValueLabel();
            value2.Text = sValueText2;

            var valueStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { value, value2 }
            };

            var valueStack2 = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Children = { BuildCaptionLabel(sCaptionText), valueStack }
            };

            return valueStack2;
        }

        /// <summary>
        /// NoWrap keeps each value on a single line instead of wrapping it within the box width.
        /// </summary>
        static AppLabel BuildValueLabel()
		{
			return new AppLabel
			{
				HorizontalTextAlignment = TextAlignment.Start,
				Style = StyleHelper.CardSubHeader,
				LineBreakMode = LineBreakMode.NoWrap
			};
		}

        static AppLabel BuildCaptionLabel(string sCaptionText)
		{
			return new AppLabel
			{
				Text = sCaptionText,
				HorizontalTextAlignment = TextAlignment.Start,
				Style = StyleHelper.CardDetailsLabel
			};
		}

		StackLayout BuildStack(string sCaptionText, AppLabel sValue)
		{
			return new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				Spacing = 1,
				Children = { BuildCaptionLabel(sCaptionText), sValue }
			};
		}

		/// <summary>
		/// Vertical separator 0.25 units wide that fills the strip's height between two boxes.
		/// </summary>
		static BoxView GetLightGrayLine()
		{
			return new BoxView
			{
				Color = Color.FromHex(ColorResources.VeryLightGray),
				WidthRequest = 0.25,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
		}
	}
} // end of file
