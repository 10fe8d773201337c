/*
 * Connects the compiled XAML page to a MainScoreTrackerViewModel through the page's own bindable
 * properties, so its values follow whatever object becomes its BindingContext. The constructor
 * builds the XAML tree first, then binds each page property to a view model member by name. These
 * cover the score display, history, two groups of four factor slots, and navigation commands.
 * Nothing here sets the BindingContext, so each binding leaves its property at the default until
 * one is assigned.
 */
using RalreLia.CreditScore.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MainScoreTrackerPage : ContentPage
{
	public MainScoreTrackerPage()
	{
		InitializeComponent();

		// nameof keeps the path in step with renames of the view model member, but the path is
		// still resolved as a string at run time, so a BindingContext of another type leaves the
		// property unset.
		SetBinding(DoneCommandProperty, nameof(MainScoreTrackerViewModel.DoneCommand));
    
        SetBinding(CreditScoreImageSourceProperty, nameof(MainScoreTrackerViewModel.CreditScoreImage));
        SetBinding(CreditScoreValueProperty, nameof(MainScoreTrackerViewModel.CreditScoreValue));
        SetBinding(CreditScoreUpdatedProperty2, nameof(MainScoreTrackerViewModel.CreditScoreUpdated));
        SetBinding(LearnAboutTapCommandProperty, nameof(MainScoreTrackerViewModel.LearnAboutTapCommand));

        // Two page properties follow the same IsHistoryVisible flag, so the history section and
        // the add-history button are always shown or hidden together.
        SetBinding(IsHistoryVisibleProperty, nameof(MainScoreTrackerViewModel.IsHistoryVisible));
        SetBinding(BtnVisibleAddHistoryProperty, nameof(MainScoreTrackerViewModel.IsHistoryVisible));

        SetBinding(CreditScoreHistoryImageProperty, nameof(MainScoreTrackerViewModel.CreditScoreHistoryImage));

        SetBinding(ScoreHistoryDataProperty, nameof(MainScoreTrackerViewModel.ScoreHistoryData));

        // Each factor group has one visibility flag and one tap command for the whole group, then
        // four slots that each bind a text and their own visibility flag, so a slot can be hidden
        // inside a visible group.
        SetBinding(VisiblePositiveFactorsProperty, nameof(MainScoreTrackerViewModel.IsVisiblePositiveFactors));
        SetBinding(PositiveFactorTapCommandProperty, nameof(MainScoreTrackerViewModel.PositiveFactorTapCommand));

        SetBinding(PositiveFactor1Property, nameof(MainScoreTrackerViewModel.PositiveFactor1));
        SetBinding(VisiblePositiveFactor1Property, nameof(MainScoreTrackerViewModel.IsVisiblePositiveFactor1));

        SetBinding(PositiveFactor2Property, nameof(MainScoreTrackerViewModel.PositiveFactor2));
        SetBinding(VisiblePositiveFactor2Property, nameof(MainScoreTrackerViewModel.IsVisiblePositiveFactor2));

        SetBinding(PositiveFactor3Property, nameof(MainScoreTrackerViewModel.PositiveFactor3));
        SetBinding(VisiblePositiveFactor3Property, nameof(MainScoreTrackerViewModel.IsVisiblePositiveFactor3));

        SetBinding(PositiveFactor4Property, nameof(MainScoreTrackerViewModel.PositiveFactor4));
        SetBinding(VisiblePositiveFactor4Property, nameof(MainScoreTrackerViewModel.IsVisiblePositiveFactor4));

        // The negative group mirrors the positive one, slot for slot.
        SetBinding(VisibleNegativeFactorsProperty, nameof(MainScoreTrackerViewModel.IsVisibleNegativeFactors));
        SetBinding(NegativeFactorTapCommandProperty, nameof(MainScoreTrackerViewModel.NegativeFactorTapCommand));

        SetBinding(NegativeFactor1Property, nameof(MainScoreTrackerViewModel.NegativeFactor1));
        SetBinding(VisibleNegativeFactor1Property, nameof(MainScoreTrackerViewModel.IsVisibleNegativeFactor1));

        SetBinding(NegativeFactor2Property, nameof(MainScoreTrackerViewModel.NegativeFactor2));
        SetBinding(VisibleNegativeFactor2Property, nameof(MainScoreTrackerViewModel.IsVisibleNegativeFactor2));

        SetBinding(NegativeFactor3Property, nameof(MainScoreTrackerViewModel.NegativeFactor3));
        SetBinding(VisibleNegativeFactor3Property, nameof(MainScoreTrackerViewModel.IsVisibleNegativeFactor3));

        SetBinding(NegativeFactor4Property, nameof(MainScoreTrackerViewModel.NegativeFactor4));
        SetBinding(VisibleNegativeFactor4Property, nameof(MainScoreTrackerViewModel.IsVisibleNegativeFactor4));

        // These last three bindings carry only commands, not display values.
        SetBinding(UnEnrollTapCommandProperty, nameof(MainScoreTrackerViewModel.UnEnrollTapCommand));
        SetBinding(FAQTapCommandProperty, nameof(MainScoreTrackerViewModel.FAQTapCommand));
        SetBinding(TermsTapCommandProperty, nameof(MainScoreTrackerViewModel.TermsTapCommand));
    }
}
