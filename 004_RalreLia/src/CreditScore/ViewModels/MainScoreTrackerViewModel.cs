/*
 * Backs the main credit score tracker screen with bindable values drawn from
 * SessionCache.CreditScoreResponse. The constructor builds the tap commands and then runs
 * ShowScore once, which sends the newest history entry through SetCreditScore into the gauge
 * image, score text and updated label, fills eight factor strings and builds the chart series.
 * Each factor setter also raises change notices for the derived visibility flags, because those
 * flags have no fields of their own and cannot notify by themselves. The commands open factor
 * detail, FAQ and unenroll screens or external links. The cache must be filled before construction
 * because nothing in this class reads it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalreLia.Controls;
using RalreLia.CreditScore.Models;
using RalreLia.CreditScore.Views;
using RalreLia.Helpers;
using RalreLia.Pages.Faq;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    /// <summary>
    /// Every setter returns early when the new value equals the current one, so bindings are
    /// notified only on a real change.
    /// </summary>
    public class MainScoreTrackerViewModel : BaseCreditScoreViewModel
    {
        public MainScoreTrackerViewModel()
        {
            // ShowScore is called only here, so a view model built before the score reaches the
            // cache stays blank until a new instance is made.
            InitializeCommands();
            ShowScore();
        }

        /// <summary>
        /// The score that the client cached (its history sorted newest first): the newest score
        /// with its four positive and four negative factors, and the history oldest first.
        /// </summary>
        void ShowScore()
        {
            // Null-conditional access lets a missing response reach the same early return as an
            // empty history.
            var history = SessionCache.CreditScoreResponse?.ScoreHistory;
            if (history == null || history.Count == 0)
            {
                // With no data, every bound value keeps its default: null strings and image,
                // hidden factor groups, hidden history and no chart data.
                return;
            }

            // Only entry 0 feeds the gauge and the factor rows; later entries appear only in the
            // chart.
            var current = history[0];
            SetCreditScore(current.Score.ToString(), current.Date);
            // ElementAtOrDefault yields null past the end of the list. With two positive factors,
            // PositiveFactor3 and PositiveFactor4 become null and their rows hide, and factors
            // beyond the fourth are never shown.
            PositiveFactor1 = current.PositiveFactors?.ElementAtOrDefault(0)?.ShortDescription;
            PositiveFactor2 = current.PositiveFactors?.ElementAtOrDefault(1)?.ShortDescription;
            PositiveFactor3 = current.PositiveFactors?.ElementAtOrDefault(2)?.ShortDescription;
            PositiveFactor4 = current.PositiveFactors?.ElementAtOrDefault(3)?.ShortDescription;
            NegativeFactor1 = current.NegativeFactors?.ElementAtOrDefault(0)?.ShortDescription;
            NegativeFactor2 = current.NegativeFactors?.ElementAtOrDefault(1)?.ShortDescription;
            NegativeFactor3 = current.NegativeFactors?.ElementAtOrDefault(2)?.ShortDescription;
            NegativeFactor4 = current.NegativeFactors?.ElementAtOrDefault(3)?.ShortDescription;
            // A single entry hides the chart even though ScoreHistoryData is still filled with
            // that one point.
            IsHistoryVisible = history.Count > 1;
            // Example: entries for June, May and April at indexes 0 to 2 become chart points APR,
            // MAY, JUN. MMM gives the current culture's abbreviated month name, which is then
            // upper-cased invariantly.
            ScoreHistoryData = history.AsEnumerable().Reverse()
                .Select(s => new ScoreValue { MonthName = s.Date.ToString("MMM").ToUpperInvariant(), DateValue = s.Date, Value = s.Score })
                .ToList();
        }

        ImageSource creditScoreImage;
        /// <summary>
        /// Gauge image chosen by SetCreditScore, either from the file name GetImageSource supplies
        /// or from the gauge background image.
        /// </summary>
        public ImageSource CreditScoreImage
        {
            get
            {
                return creditScoreImage;
            }
            set
            {
                if (object.Equals(creditScoreImage, value))
                {
                    return;
                }

                creditScoreImage = value;
                OnPropertyChanged("CreditScoreImage");
            }
        }

        ImageSource creditScoreHistoryImage;
        public ImageSource CreditScoreHistoryImage
        {
            get
            {
                return creditScoreHistoryImage;
            }
            set
            {
                if (object.Equals(creditScoreHistoryImage, value))
                {
                    return;
                }

                creditScoreHistoryImage = value;
                OnPropertyChanged("CreditScoreHistoryImage");
            }
        }

        string creditScoreValue;
        /// <summary>
        /// Score as text, set from the integer score in ShowScore and read back by SetCreditScore
        /// to look up the gauge image.
        /// </summary>
        public string CreditScoreValue
        {
            get
            {
                return creditScoreValue;
            }
            set
            {
                // Ordinal comparison means only an exact text change raises the notice; assigning
                // null over null does nothing.
                if (string.Equals(creditScoreValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                creditScoreValue = value;
                OnPropertyChanged("CreditScoreValue");
            }
        }

        string creditScoreUpdated;
        /// <summary>
        /// Holds either the localized updated text followed by the date, or the string
        /// GetImageSource returned through its out parameter when it reported failure.
        /// </summary>
        public string CreditScoreUpdated
        {
            get
            {
                return creditScoreUpdated;
            }
            set
            {
                if (string.Equals(creditScoreUpdated, value, StringComparison.Ordinal))
                {
                    return;
                }

                creditScoreUpdated = value;
                OnPropertyChanged("CreditScoreUpdated");
            }
        }

        string positiveFactor1;
        public string PositiveFactor1
        {
            get
            {
                return positiveFactor1;
            }
            set
            {
                if (string.Equals(positiveFactor1, value, StringComparison.Ordinal))
                {
                    return;
                }

                positiveFactor1 = value;
                // The row flag and the group flag are computed properties with no field, so their
                // change notices must be raised here. Any new factor property needs the same pair
                // of notices.
                OnPropertyChanged("IsVisiblePositiveFactor1");
                OnPropertyChanged("IsVisiblePositiveFactors");
                OnPropertyChanged("PositiveFactor1");
            }
        }

        string positiveFactor2;
        public string PositiveFactor2
        {
            get
            {
                return positiveFactor2;
            }
            set
            {
                if (string.Equals(positiveFactor2, value, StringComparison.Ordinal))
                {
                    return;
                }

                positiveFactor2 = value;
                OnPropertyChanged("IsVisiblePositiveFactor2");
                OnPropertyChanged("IsVisiblePositiveFactors");
                OnPropertyChanged("PositiveFactor2");
            }
        }

        string positiveFactor3;
        public string PositiveFactor3
        {
            get
            {
                return positiveFactor3;
            }
            set
            {
                if (string.Equals(positiveFactor3, value, StringComparison.Ordinal))
                {
                    return;
                }

                positiveFactor3 = value;
                OnPropertyChanged("IsVisiblePositiveFactor3");
                OnPropertyChanged("IsVisiblePositiveFactors");
                OnPropertyChanged("PositiveFactor3");
            }
        }

        string positiveFactor4;
        public string PositiveFactor4
        {
            get
            {
                return positiveFactor4;
            }
            set
            {
                if (string.Equals(positiveFactor4, value, StringComparison.Ordinal))
                {
                    return;
                }

                positiveFactor4 = value;
                OnPropertyChanged("IsVisiblePositiveFactor4");
                OnPropertyChanged("IsVisiblePositiveFactors");
                OnPropertyChanged("PositiveFactor4");
            }
        }

        string negativeFactor1;
        public string NegativeFactor1
        {
            get
            {
                return negativeFactor1;
            }
            set
            {
                if (string.Equals(negativeFactor1, value, StringComparison.Ordinal))
                {
                    return;
                }

                negativeFactor1 = value;
                // Same notice pattern as the positive factors, feeding the negative row flag and
                // group flag.
                OnPropertyChanged("IsVisibleNegativeFactor1");
                OnPropertyChanged("IsVisibleNegativeFactors");
                OnPropertyChanged("NegativeFactor1");
            }
        }

        string negativeFactor2;
        public string NegativeFactor2
        {
            get
            {
                return negativeFactor2;
            }
            set
            {
                if (string.Equals(negativeFactor2, value, StringComparison.Ordinal))
                {
                    return;
                }

                negativeFactor2 = value;
                OnPropertyChanged("IsVisibleNegativeFactor2");
                OnPropertyChanged("IsVisibleNegativeFactors");
                OnPropertyChanged("NegativeFactor2");
            }
        }

        string negativeFactor3;
        public string NegativeFactor3
        {
            get
            {
                return negativeFactor3;
            }
            set
            {
                if (string.Equals(negativeFactor3, value, StringComparison.Ordinal))
                {
                    return;
                }

                negativeFactor3 = value;
                OnPropertyChanged("IsVisibleNegativeFactor3");
                OnPropertyChanged("IsVisibleNegativeFactors");
                OnPropertyChanged("NegativeFactor3");
            }
        }

        string negativeFactor4;
        public string NegativeFactor4
        {
            get
            {
                return negativeFactor4;
            }
            set
            {
                if (string.Equals(negativeFactor4, value, StringComparison.Ordinal))
                {
                    return;
                }

                negativeFactor4 = value;
                OnPropertyChanged("IsVisibleNegativeFactor4");
                OnPropertyChanged("IsVisibleNegativeFactors");
                OnPropertyChanged("NegativeFactor4");
            }
        }

        /// <summary>
        /// Whitespace-only text counts as absent, so a factor made of spaces hides its row just as
        /// null does.
        /// </summary>
        public bool IsVisiblePositiveFactor1
        {
            get
            {
                return !string.IsNullOrWhiteSpace(PositiveFactor1);
            }
        }

        public bool IsVisiblePositiveFactor2
        {
            get
            {
                return !string.IsNullOrWhiteSpace(PositiveFactor2);
            }
        }

        public bool IsVisiblePositiveFactor3
        {
            get
            {
                return !string.IsNullOrWhiteSpace(PositiveFactor3);
            }
        }

        public bool IsVisiblePositiveFactor4
        {
            get
            {
                return !string.IsNullOrWhiteSpace(PositiveFactor4);
            }
        }

        public bool IsVisibleNegativeFactor1
        {
            get
            {
                return !string.IsNullOrWhiteSpace(NegativeFactor1);
            }
        }

        public bool IsVisibleNegativeFactor2
        {
            get
            {
                return !string.IsNullOrWhiteSpace(NegativeFactor2);
            }
        }

        public bool IsVisibleNegativeFactor3
        {
            get
            {
                return !string.IsNullOrWhiteSpace(NegativeFactor3);
            }
        }

        public bool IsVisibleNegativeFactor4
        {
            get
            {
                return !string.IsNullOrWhiteSpace(NegativeFactor4);
            }
        }

        public bool IsVisiblePositiveFactors
        {
            get
            {
                // True when any positive factor has text. The group hides only when all four are
                // blank.
                return IsVisiblePositiveFactor1 || IsVisiblePositiveFactor2 || IsVisiblePositiveFactor3 || IsVisiblePositiveFactor4;
            }
        }

        public bool IsVisibleNegativeFactors
        {
            get
            {
                // Same any-factor rule as the positive group.
                return IsVisibleNegativeFactor1 || IsVisibleNegativeFactor2 || IsVisibleNegativeFactor3 || IsVisibleNegativeFactor4;
            }
        }

        AsyncCommand positiveFactorTapCommand;
        /// <summary>
        /// Command properties are filled once by InitializeCommands; the setters still notify so
        /// that a replaced command is picked up by its binding.
        /// </summary>
        public AsyncCommand PositiveFactorTapCommand
        {
            get
            {
                return positiveFactorTapCommand;
            }
            set
            {
                if (object.Equals(positiveFactorTapCommand, value))
                {
                    return;
                }

                positiveFactorTapCommand = value;
                OnPropertyChanged("PositiveFactorTapCommand");
            }
        }

        AsyncCommand negativeFactorTapCommand;
        public AsyncCommand NegativeFactorTapCommand
        {
            get
            {
                return negativeFactorTapCommand;
            }
            set
            {
                if (object.Equals(negativeFactorTapCommand, value))
                {
                    return;
                }

                negativeFactorTapCommand = value;
                OnPropertyChanged("NegativeFactorTapCommand");
            }
        }

        AsyncCommand learnAboutTapCommand;
        public AsyncCommand LearnAboutTapCommand
        {
            get
            {
                return learnAboutTapCommand;
            }
            set
            {
                if (object.Equals(learnAboutTapCommand, value))
                {
                    return;
                }

                learnAboutTapCommand = value;
                OnPropertyChanged("LearnAboutTapCommand");
            }
        }

        AsyncCommand unEnrollTapCommand;
        public AsyncCommand UnEnrollTapCommand
        {
            get
            {
                return unEnrollTapCommand;
            }
            set
            {
                if (object.Equals(unEnrollTapCommand, value))
                {
                    return;
                }

                unEnrollTapCommand = value;
                OnPropertyChanged("UnEnrollTapCommand");
            }
        }

        AsyncCommand faqTapCommand;
        public AsyncCommand FAQTapCommand
        {
            get
            {
                return faqTapCommand;
            }
            set
            {
                if (object.Equals(faqTapCommand, value))
                {
                    return;
                }

                faqTapCommand = value;
                OnPropertyChanged("FAQTapCommand");
            }
        }

        AsyncCommand termsTapCommand;
        public AsyncCommand TermsTapCommand
        {
            get
            {
                return termsTapCommand;
            }
            set
            {
                if (object.Equals(termsTapCommand, value))
                {
                    return;
                }

                termsTapCommand = value;
                OnPropertyChanged("TermsTapCommand");
            }
        }

        /// <summary>
        /// Starts false so the chart stays hidden until ShowScore finds more than one entry.
        /// </summary>
        bool isHistoryVisible = false;
        public bool IsHistoryVisible
        {
            get
            {
                return isHistoryVisible;
            }
            set
            {
                if (isHistoryVisible == value)
                {
                    return;
                }

                isHistoryVisible = value;
                OnPropertyChanged("IsHistoryVisible");
            }
        }

        List<ScoreValue> scoreHistoryData;
        /// <summary>
        /// Chart series with the oldest point first. Each assignment in this class builds a new
        /// list, so the reference check in the setter always lets it through and raises the notice.
        /// </summary>
        public List<ScoreValue> ScoreHistoryData
        {
            get
            {
                return scoreHistoryData;
            }
            set
            {
                if (object.Equals(ScoreHistoryData, value))
                {
                    return;
                }

                scoreHistoryData = value;
                OnPropertyChanged("ScoreHistoryData");
            }
        }

        Page parentPage;
        public Page ParentPage
        {
            get
            {
                return parentPage;
            }
            set
            {
                if (object.Equals(parentPage, value))
                {
                    return;
                }

                parentPage = value;
                OnPropertyChanged("ParentPage");
            }
        }

        void GenerateScoreHistory()
        {
            var source = new List<ScoreValue>
                                {
                                    new ScoreValue()
                                    {
                                       MonthName = "FEB",
                                       Value = 300,
                                    },
                                    new ScoreValue()
                                    {
                                       MonthName = "MAR",
                                       Value = 850,
                                    },
                                    new ScoreValue()
                                    {
                                       MonthName = "APR",
                                       Value = 550,
                                    },
                                    new ScoreValue()
                                    {
                                       MonthName = "MAY",
                                       Value = 450,
                                    },
                                    new ScoreValue()
                                    {
                                       MonthName = "JUN",
                                       Value = 575,
                                    }
                                };

            ScoreHistoryData = new List<ScoreValue>(source);
        }

        /// <summary>
        /// Takes the score already formatted as text, and GetImageSource decides the outcome. On
        /// true, its out string is an image file for the gauge and the label shows the date. On
        /// false, the plain gauge background is shown and the out string itself becomes the label.
        /// </summary>
        public void SetCreditScore(string sValue, DateTime date)
        {
            var model = new CreditScoreModel();
            // Assigned before the lookup, which reads the property back, so the score text updates
            // even when no image is found.
            CreditScoreValue = sValue;
            if (model.GetImageSource(CreditScoreValue, out string source))
            {
                CreditScoreImage = ImageSource.FromFile(source);
                // MM/dd/yyyy puts the month first, and the slash is replaced by the current
                // culture's date separator.
                CreditScoreUpdated = CreditScoreResources.UpdatedText + " " + date.ToString("MM/dd/yyyy");
            } 
            else
            {
                CreditScoreImage = ImageSource.FromFile(Constants.ScoreGaugeBGImage);
                CreditScoreUpdated = source;
            }
        }

        /// <summary>
        /// Each command wraps one of the tap handlers below.
        /// </summary>
        void InitializeCommands()
        {
            PositiveFactorTapCommand = new AsyncCommand(PositiveFactorTapExecutedAsync);
            NegativeFactorTapCommand = new AsyncCommand(NegativeFactorTapExecutedAsync);
            LearnAboutTapCommand = new AsyncCommand(LearnAboutTapExecutedAsync);
            UnEnrollTapCommand = new AsyncCommand(UnEnrollTapExecutedAsync);
            FAQTapCommand = new AsyncCommand(FAQTapExecutedAsync);
            TermsTapCommand = new AsyncCommand(TermsTapExecutedAsync);
        }

        async Task PositiveFactorTapExecutedAsync()
        {
            // Passes the same resource text that GetDetails in ScoreFactorsViewModel compares
            // against to choose the positive factors.
            await _nav.PushAsyncSingle(new ScoreFactorsPage(CreditScoreResources.CreditScorePositiveText), true);
        }

        async Task NegativeFactorTapExecutedAsync()
        {
            // Any title other than the positive text makes GetDetails use the negative factors, so
            // this text selects that list.
            await _nav.PushAsyncSingle(new ScoreFactorsPage(CreditScoreResources.CreditScoreNegativeText), true);
        }

        async Task LearnAboutTapExecutedAsync()
        {
            // Opens the learn-about link through URLLabelHelper with the same arguments the terms
            // link uses.
            await URLLabelHelper.ProcessUrl(Constants.LearnAboutCreditScoreURL, "", false, false, false);
        }

        async Task UnEnrollTapExecutedAsync()
        {
            var page = new UnEnrollPage();
            // The handler runs only if the dialog raises Accepted; otherwise this method changes
            // neither the cache nor any subscriber.
            page.Accepted += (object o, SytadorDialogEventArgs ex) =>
            {
                // The toast text is stored in the session cache before the message goes out, so
                // subscribers that read it on receipt already see it. This view model is the
                // sender, and DoneCommandMethod runs last.
                SessionCache.CreditScoreUnenrolMessage = CreditScoreResources.UnEnrollToastText;
                MessagingCenter.Send<object>(this, Constants.CreditScoreUnEnrollMesage);
                DoneCommandMethod();
            };
            await PushPopupSYMEREX.PushPopupAsyncSYMEREX(page);
        }

        async Task FAQTapExecutedAsync()
        {
            // Wrapped in a NavigationPage and pushed modally, so the FAQ page gets its own
            // navigation bar and stack.
            await _nav.PushModalAsyncSingle(new NavigationPage(new CreditScorePage(true)), true);
        }

        async Task TermsTapExecutedAsync()
        {
            await URLLabelHelper.ProcessUrl(Constants.CreditScoreTerms, "", false, false, false);
        }
    }
}
