/*
 * Builds the tablet score tracker screen in code as one scrolling vertical stack, whose children
 * appear top to bottom in the order listed at the end. Each control binds by property name to the
 * inherited binding context, which these names expect to be a MainScoreTrackerTabletViewModel;
 * nameof only supplies strings and checks nothing at runtime. Text, images, commands, visibility
 * and chart data all come from that context. The method also assigns the CreditScore and History
 * members so the rest of the class can reach them. AddFactor appends one bound label per factor.
 */
using Syncfusion.SfChart.XForms;
using RalreLia.CreditScore.ViewModels;
using Xamarin.Forms;

namespace RalreLia.CreditScore.Views
{
	public partial class MainScoreTrackerTabletPage
	{
		/// <summary>
		/// Each call creates a new control tree and replaces the CreditScore and History members
		/// with fresh instances.
		/// </summary>
		private View BuildScoreTrackerLayout()
		{
			var doneButton = new Button { Text = "Done" };
			doneButton.SetBinding(Button.CommandProperty, nameof(MainScoreTrackerTabletViewModel.DoneCommand));

			// Stored in a class member rather than a local so it stays reachable after the layout
			// is returned.
			CreditScore = new Image();
			CreditScore.SetBinding(Image.SourceProperty, nameof(MainScoreTrackerTabletViewModel.CreditScoreImage));

			var scoreValueLabel = new Label();
			scoreValueLabel.SetBinding(Label.TextProperty, nameof(MainScoreTrackerTabletViewModel.CreditScoreValue));

			var scoreUpdatedLabel = new Label();
			scoreUpdatedLabel.SetBinding(Label.TextProperty, nameof(MainScoreTrackerTabletViewModel.CreditScoreUpdated));

			var learnAboutLabel = new Label { Text = "Learn about your credit score" };
			// Label has no Command property, so the tap is routed to the command through a gesture
			// recognizer.
			var learnAboutTap = new TapGestureRecognizer();
			learnAboutTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainScoreTrackerTabletViewModel.LearnAboutTapCommand));
			learnAboutLabel.GestureRecognizers.Add(learnAboutTap);

			var historyTitleLabel = new Label { Text = "Score History" };
			// The title and the chart share IsHistoryVisible, so one flag shows or hides both
			// together.
			historyTitleLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(MainScoreTrackerTabletViewModel.IsHistoryVisible));

			History = new LineSeries();
			var historyChart = new SfChart
			{
				PrimaryAxis = new CategoryAxis(),
				SecondaryAxis = new NumericalAxis()
			};
			historyChart.Series.Add(History);
			historyChart.SetBinding(VisualElement.IsVisibleProperty, nameof(MainScoreTrackerTabletViewModel.IsHistoryVisible));
			// ItemsSource is bound on the series, not the chart, because the series is what holds
			// the data points.
			History.SetBinding(ChartSeries.ItemsSourceProperty, nameof(MainScoreTrackerTabletViewModel.ScoreHistoryData));

			var positiveFactors = new StackLayout();
			positiveFactors.SetBinding(VisualElement.IsVisibleProperty, nameof(MainScoreTrackerTabletViewModel.IsVisiblePositiveFactors));
			// One recognizer covers the whole stack, so a tap on any factor label fires the same
			// command with no parameter saying which factor was tapped.
			var positiveFactorTap = new TapGestureRecognizer();
			positiveFactorTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainScoreTrackerTabletViewModel.PositiveFactorTapCommand));
			positiveFactors.GestureRecognizers.Add(positiveFactorTap);
			// Four fixed slots, each with its own visibility flag, let the view model show fewer
			// than four factors. The stack's own flag hides the whole group.
			AddFactor(positiveFactors, nameof(MainScoreTrackerTabletViewModel.PositiveFactor1), nameof(MainScoreTrackerTabletViewModel.IsVisiblePositiveFactor1));
			AddFactor(positiveFactors, nameof(MainScoreTrackerTabletViewModel.PositiveFactor2), nameof(MainScoreTrackerTabletViewModel.IsVisiblePositiveFactor2));
			AddFactor(positiveFactors, nameof(MainScoreTrackerTabletViewModel.PositiveFactor3), nameof(MainScoreTrackerTabletViewModel.IsVisiblePositiveFactor3));
			AddFactor(positiveFactors, nameof(MainScoreTrackerTabletViewModel.PositiveFactor4), nameof(MainScoreTrackerTabletViewModel.IsVisiblePositiveFactor4));

			var negativeFactors = new StackLayout();
			negativeFactors.SetBinding(VisualElement.IsVisibleProperty, nameof(MainScoreTrackerTabletViewModel.IsVisibleNegativeFactors));
			var negativeFactorTap = new TapGestureRecognizer();
			negativeFactorTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(MainScoreTrackerTabletViewModel.NegativeFactorTapCommand));
			negativeFactors.GestureRecognizers.Add(negativeFactorTap);
			AddFactor(negativeFactors, nameof(MainScoreTrackerTabletViewModel.NegativeFactor1), nameof(MainScoreTrackerTabletViewModel.IsVisibleNegativeFactor1));
			AddFactor(negativeFactors, nameof(MainScoreTrackerTabletViewModel.NegativeFactor2), nameof(MainScoreTrackerTabletViewModel.IsVisibleNegativeFactor2));
			AddFactor(negativeFactors, nameof(MainScoreTrackerTabletViewModel.NegativeFactor3), nameof(MainScoreTrackerTabletViewModel.IsVisibleNegativeFactor3));
			AddFactor(negativeFactors, nameof(MainScoreTrackerTabletViewModel.NegativeFactor4), nameof(MainScoreTrackerTabletViewModel.IsVisibleNegativeFactor4));

			var unEnrollButton = new Button { Text = "Unenroll" };
			unEnrollButton.SetBinding(Button.CommandProperty, nameof(MainScoreTrackerTabletViewModel.UnEnrollTapCommand));

			var faqButton = new Button { Text = "FAQ" };
			faqButton.SetBinding(Button.CommandProperty, nameof(MainScoreTrackerTabletViewModel.FAQTapCommand));

			var termsButton = new Button { Text = "Terms and Conditions" };
			termsButton.SetBinding(Button.CommandProperty, nameof(MainScoreTrackerTabletViewModel.TermsTapCommand));

			// The ScrollView lets the stack scroll when its content is taller than the screen.
			return new ScrollView
			{
				Content = new StackLayout
				{
					Children =
					{
						doneButton,
						CreditScore,
						scoreValueLabel,
						scoreUpdatedLabel,
						learnAboutLabel,
						historyTitleLabel,
						historyChart,
						positiveFactors,
						negativeFactors,
						unEnrollButton,
						faqButton,
						termsButton
					}
				}
			};
		}

		/// <summary>
		/// The label is appended at the end, so call order sets display order. A misspelt path
		/// throws nothing and leaves that label without a value.
		/// </summary>
		private static void AddFactor(StackLayout factors, string textPath, string visiblePath)
		{
			var factorLabel = new Label();
			factorLabel.SetBinding(Label.TextProperty, textPath);
			factorLabel.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			factors.Children.Add(factorLabel);
		}
	}
}
