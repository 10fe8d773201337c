/*
 * Builds the credit score tracker page entirely in code. InitializeComponent adds a close toolbar
 * item, gives the page a new MainScoreTrackerViewModel as binding context, and then stacks the
 * score gauge, the history chart, the positive and negative factor cards, the links and the
 * disclaimers inside a scroll view. Each dynamic text, image, visibility flag and tap command is a
 * string-path binding resolved against that view model. The section builders share the link-label
 * and tap-gesture helpers, and OnAndroid limits the card styling to Android.
 */
using RalreLia.Config;
using Syncfusion.SfChart.XForms;
using RalreLia.CreditScore.ViewModels;
using RalreLia.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalreLia.CreditScore.Views
{
    public partial class MainScoreTrackerPage : ContentPage
    {
        // The gauge image and the history series, kept as members like the named elements of the
        // tablet page.
        private Image CreditScore;
        /// <summary>
        /// Both fields stay null until InitializeComponent runs CreateScoreSection and
        /// CreateHistorySection, which assign them.
        /// </summary>
        private LineSeries History;

        /// <summary>
        /// Children are added in top-to-bottom screen order. The binding context is set on the page
        /// before the sections exist, and each section picks up that context when it is added to
        /// the tree, so every path below resolves against the same view model.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.White;
            Title = CreditScoreResources.ScoreTrackerNormalCaseTitleText;

            var doneItem = new ToolbarItem
            {
                AutomationId = "DoneCommand",
                Order = ToolbarItemOrder.Primary,
                Text = AppResources.Close
            };
            doneItem.SetBinding(MenuItem.CommandProperty, "DoneCommand");
            ToolbarItems.Add(doneItem);

            BindingContext = new MainScoreTrackerViewModel();

            var mainLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(20, 10),
                Spacing = 10
            };

            var headerLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start,
                Padding = new Thickness(0)
            };
            headerLayout.Children.Add(new AppLabel
            {
                Text = CreditScoreResources.VantageScoreUpdatedText,
                Style = StyleHelper.CardDetailsContent,
                HorizontalTextAlignment = TextAlignment.Start
            });
            headerLayout.Children.Add(new Image
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = Constants.IdNotifyExperian25PercentImage
            });
            mainLayout.Children.Add(headerLayout);

            mainLayout.Children.Add(CreateScoreSection());

            var historyTitleLayout = new StackLayout();
            historyTitleLayout.SetBinding(VisualElement.IsVisibleProperty, "IsHistoryVisible");
            historyTitleLayout.Children.Add(new AppLabel
            {
                Text = CreditScoreResources.ScoreHistoryText,
                Margin = new Thickness(10),
                Style = StyleHelper.CardAccountNumber
            });
            mainLayout.Children.Add(historyTitleLayout);

            mainLayout.Children.Add(CreateHistorySection());

            mainLayout.Children.Add(CreateFactorsSection("IsVisiblePositiveFactors", "PositiveFactorTapCommand",
                CreditScoreResources.CreditScorePositiveText, "PositiveFactor", "IsVisiblePositiveFactor"));
            mainLayout.Children.Add(CreateFactorsSection("IsVisibleNegativeFactors", "NegativeFactorTapCommand",
                CreditScoreResources.CreditScoreNegativeText, "NegativeFactor", "IsVisibleNegativeFactor"));

            var unEnrollLayout = CreateLinkLayout(CreditScoreResources.UnEnrollText,
                AutomationLabelResources.CreditScore_UnEnrollLink, "UnEnrollTapCommand");
            unEnrollLayout.Margin = new Thickness(0, 5);
            mainLayout.Children.Add(unEnrollLayout);

            var linksLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 5),
                Spacing = 25
            };
            linksLayout.Children.Add(CreateLinkLayout(CreditScoreResources.FAQText,
                AutomationLabelResources.CreditScore_FAQLink, "FAQTapCommand"));
            linksLayout.Children.Add(CreateLinkLayout(CreditScoreResources.TermOfUseText,
                AutomationLabelResources.CreditScore_TermOfUseLink, "TermsTapCommand"));
            mainLayout.Children.Add(linksLayout);

            mainLayout.Children.Add(new AppLabel
            {
                Text = CreditScoreResources.VantageScoreDisclaimerText,
                Style = StyleHelper.HeadlineTableSubText,
                AutomationId = AutomationLabelResources.CreditScore_Extended_DisclaimerText
            });
            mainLayout.Children.Add(new AppLabel
            {
                Text = CreditScoreResources.CreditScoreDisclaimerText,
                Style = StyleHelper.HeadlineTableSubText,
                AutomationId = AutomationLabelResources.CreditScore_DisclaimerText
            });

            Content = new ScrollView { Content = mainLayout };
        }

        /// <summary>
        /// All three children go into the single cell (0,0), so they overlap: the gauge image sits
        /// at the back, the score number is centred on it, and the overlay stack is drawn last, on
        /// top.
        /// </summary>
        private StackLayout CreateScoreSection()
        {
            var scoreGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };

            // Scaling to 0.8 around an anchor near the top shrinks the gauge toward its upper
            // edge, so it stays near the top of the 220-high band instead of shrinking toward the
            // middle.
            this.CreditScore = new Image
            {
                StyleId = "CreditScore",
                VerticalOptions = LayoutOptions.Start,
                Scale = 0.8,
                AnchorY = 0.1,
                AutomationId = AutomationLabelResources.ScoreTracker_CreditScoreHistoryImage
            };
            this.CreditScore.SetBinding(Image.SourceProperty, "CreditScoreImage");
            scoreGrid.Children.Add(this.CreditScore, 0, 0);

            var scoreLabel = new AppLabel
            {
                FontSize = 48,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center
            };
            scoreLabel.SetBinding(Label.TextProperty, "CreditScoreValue");
            // This sits in the same cell as the image, so the bound score number is drawn over the
            // gauge rather than below it.
            scoreGrid.Children.Add(scoreLabel, 0, 0);

            var overlayLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 10
            };
            // The empty 120-high stack is only a spacer that pushes the updated text and the link
            // below the centred score number.
            overlayLayout.Children.Add(new StackLayout { HeightRequest = 120 });

            var updatedLabel = new AppLabel { FontSize = 12 };
            updatedLabel.SetBinding(Label.TextProperty, "CreditScoreUpdated");
            overlayLayout.Children.Add(new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = new Thickness(0, 7, 0, 0),
                Children = { updatedLabel }
            });

            var learnAboutLabel = CreateLinkLabel(CreditScoreResources.LearnAboutCreditScoreText,
                AutomationLabelResources.CreditScore_LearnAboutVantage);
            learnAboutLabel.HorizontalOptions = LayoutOptions.Center;
            var learnAboutLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children = { learnAboutLabel }
            };
            // The recognizer is on the centred layout rather than on the label, so a tap anywhere
            // in that layout runs LearnAboutTapCommand.
            learnAboutLayout.GestureRecognizers.Add(CreateTapGesture("LearnAboutTapCommand"));
            overlayLayout.Children.Add(learnAboutLayout);

            scoreGrid.Children.Add(overlayLayout, 0, 0);

            // The fixed 220 height defines the gray band that the overlapping grid content is laid
            // out in.
            return new StackLayout
            {
                BackgroundColor = Constants.VeryVeryLightGray,
                HeightRequest = 220,
                Children = { scoreGrid }
            };
        }

        /// <summary>
        /// Returns a grid in which the transparent chart overlays a bound background image in the
        /// same cell, so the image shows through behind the plotted line.
        /// </summary>
        private Grid CreateHistorySection()
        {
            var historyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 270,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } },
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } }
            };
            // This uses the same IsHistoryVisible path as the title layout in InitializeComponent,
            // so the heading and the chart show or hide together.
            historyGrid.SetBinding(VisualElement.IsVisibleProperty, "IsHistoryVisible");

            var historyImage = new Image { VerticalOptions = LayoutOptions.Start };
            historyImage.SetBinding(Image.SourceProperty, "CreditScoreHistoryImage");
            historyGrid.Children.Add(historyImage, 0, 0);

            // The category axis shows only its month labels, because the axis line and ticks have
            // zero width and a transparent colour. The numeric axis is hidden but pinned to
            // 280–870, so a score's height depends only on its value and not on the other data
            // points. For example, 575 plots at (575−280)/(870−280) = 0.5, halfway up.
            var chart = new SfChart
            {
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(20, 5, 0, 25),
                PrimaryAxis = new CategoryAxis
                {
                    LabelPlacement = LabelPlacement.BetweenTicks,
                    TickPosition = AxisElementPosition.Inside,
                    ShowMajorGridLines = false,
                    AxisLineStyle = new ChartLineStyle
                    {
                        StrokeColor = Color.Transparent,
                        StrokeWidth = 0
                    },
                    MajorTickStyle = new ChartAxisTickStyle
                    {
                        TickSize = 0,
                        StrokeWidth = 0,
                        StrokeColor = Color.Transparent
                    },
                    LabelStyle = new ChartAxisLabelStyle
                    {
                        TextColor = Color.Black,
                        FontFamily = "Roboto-Bold",
                        FontSize = 12,
                        Margin = new Thickness(0),
                        LabelsPosition = AxisElementPosition.Outside
                    }
                },
                SecondaryAxis = new NumericalAxis
                {
                    IsVisible = false,
                    ShowMajorGridLines = false,
                    ShowMinorGridLines = false,
                    Maximum = 870,
                    Minimum = 280
                }
            };

            // Each item in ScoreHistoryData must expose a MonthName property for the x category
            // and a Value property for the y value, because these paths are read from every item.
            History = new LineSeries
            {
                StyleId = "History",
                Color = Color.Black,
                XBindingPath = "MonthName",
                YBindingPath = "Value",
                EnableTooltip = false,
                DataMarker = new ChartDataMarker
                {
                    ShowLabel = true,
                    ShowMarker = true,
                    MarkerWidth = 10,
                    MarkerHeight = 10,
                    MarkerColor = Color.Black,
                    MarkerBorderColor = Color.White,
                    MarkerBorderWidth = 2,
                    LabelStyle = new DataMarkerLabelStyle
                    {
                        BackgroundColor = Color.White,
                        TextColor = Color.Black,
                        LabelPadding = 10,
                        LabelPosition = DataMarkerLabelPosition.Auto
                    }
                }
            };
            History.SetBinding(ChartSeries.ItemsSourceProperty, "ScoreHistoryData");
            // The series is added after its ItemsSource binding is set, so the chart gets its data
            // from the view model once it joins the page.
            chart.Series.Add(History);

            historyGrid.Children.Add(chart, 0, 0);
            return historyGrid;
        }

        /// <summary>
        /// Builds one tappable card. Except for title, each argument is a binding path name, and
        /// the returned section is hidden or shown as a whole through isVisiblePath.
        /// </summary>
        private StackLayout CreateFactorsSection(string isVisiblePath, string tapCommandPath, string title, string factorPath, string isVisibleFactorPath)
        {
            var factorsLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = new Thickness(15)
            };
            factorsLayout.Children.Add(new AppLabel
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = StyleHelper.CardAccountNumber,
                Text = title
            });

            // There are always exactly four factor slots. The index is appended to the paths, so
            // "PositiveFactor" and "IsVisiblePositiveFactor" become PositiveFactor1..4 and
            // IsVisiblePositiveFactor1..4, and each slot can be hidden on its own.
            for (int i = 1; i <= 4; i++)
            {
                var factorLabel = new AppLabel { Style = StyleHelper.CardAccountNameandAmountMicro };
                factorLabel.SetBinding(Label.TextProperty, factorPath + i);
                factorLabel.SetBinding(VisualElement.IsVisibleProperty, isVisibleFactorPath + i);
                factorsLayout.Children.Add(factorLabel);
            }

            var contentLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children = { factorsLayout }
            };

            // This is a fixed 30-wide coloured column that holds a centred icon glyph on the right
            // of the card.
            var arrowLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 30,
                BackgroundColor = Constants.ActionItemsOnDark72AE56,
                Children =
                {
                    new FontAwesome5Label
                    {
                        Text = "\uF105",
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        TextColor = Color.White
                    }
                }
            };

            var cardLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                Children = { contentLayout, arrowLayout }
            };
            // The tap recognizer is on the whole horizontal row, so tapping either the text area
            // or the arrow column runs the same command.
            cardLayout.GestureRecognizers.Add(CreateTapGesture(tapCommandPath));

            // Each styling value goes through OnAndroid. On other platforms it becomes default(T):
            // zero thickness, no shadow, zero radius and a default Color.
            var card = new ShadowFrame
            {
                Padding = OnAndroid(new Thickness(2)),
                HasShadow = OnAndroid(true),
                Margin = OnAndroid(new Thickness(0.25)),
                CornerRadius = OnAndroid(1.0f),
                OutlineColor = OnAndroid(Color.FromHex("#CCCCCC")),
                Content = cardLayout
            };

            var section = new StackLayout { Children = { card } };
            // This outer flag hides the entire card no matter what the four per-label visibility
            // flags say.
            section.SetBinding(VisualElement.IsVisibleProperty, isVisiblePath);
            return section;
        }

        /// <summary>
        /// The tap recognizer goes on the wrapping layout, so the hit area is the layout around the
        /// label.
        /// </summary>
        private static StackLayout CreateLinkLayout(string text, string automationId, string tapCommandPath)
        {
            var linkLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { CreateLinkLabel(text, automationId) }
            };
            linkLayout.GestureRecognizers.Add(CreateTapGesture(tapCommandPath));
            return linkLayout;
        }

        /// <summary>
        /// Every link shares the ActionableLinkSmallMicro style, and only the text and the
        /// automation id differ.
        /// </summary>
        private static AppLabel CreateLinkLabel(string text, string automationId)
        {
            return new AppLabel
            {
                Text = text,
                Style = StyleHelper.ActionableLinkSmallMicro,
                AutomationId = automationId
            };
        }

        private static TapGestureRecognizer CreateTapGesture(string commandPath)
        {
            // The command comes from the inherited binding context through the given path, so the
            // recognizer works only once it is attached to an element inside the page.
            var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            return tapGesture;
        }

        /// <summary>
        /// Returns the value unchanged on Android and the type's default elsewhere. For example,
        /// OnAndroid(true) gives true on Android and false on any other platform.
        /// </summary>
        private static T OnAndroid<T>(T value)
        {
            return Device.RuntimePlatform == Device.Android ? value : default(T);
        }
    }
}
