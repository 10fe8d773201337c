using System;
using Xamarin.Forms;
using RalreLia.Authentication;
using RalreLia.CustomRenderers;
using Color = Xamarin.Forms.Color;

namespace RalreLia
{
    public class CopyrightStackLayout : StackLayout
    {
        public CopyrightStackLayout()
        {
            BackgroundColor = Color.White;
            Padding = new Thickness(0,15);
            Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, HeightRequest = 20 });
            // The notice resource is a format string, and the current year fills its first slot
            // each time a footer is built.
            var copyrightLabelNotice = new AppLabel { TextColor = Color.Black, Text = string.Format(AuthResource.CopyrightNotice, DateTime.Now.Year), HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            Children.Add(copyrightLabelNotice);
            var copyrightLabelLegalNotice = new AppLabel { TextColor = Color.Black, Text = AuthResource.CopyrightLegalNotice, HorizontalOptions = LayoutOptions.CenterAndExpand, FontSize = 12 };
            Children.Add(copyrightLabelLegalNotice); 
        }

    }
}
