/*
 * Builds a list cell showing one centered, non-wrapping message that no branches were found. The
 * label goes through ScheduleTransferHelpers.BuildVariableStack with an empty first argument and
 * is wrapped in a stack padded by 10.
 */
using RalreLia.CustomRenderers;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Locations
{
    public class NoLocationViewCell : ViewCell
    {
        public NoLocationViewCell()
        {
            AppLabel label = new AppLabel
            {
                Text = LocationsResources.NoBranchesFound,
                LineBreakMode = LineBreakMode.NoWrap,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = StyleHelper.TransactionDetailSubText,
            };

            StackLayout variableStack = ScheduleTransferHelpers.BuildVariableStack("", new View[] { label });

            StackLayout baseStack = new StackLayout
            {
                Padding = 10,
                Orientation = StackOrientation.Vertical,
                Children = { variableStack }
            };

            View = baseStack;
        }
    }
}
