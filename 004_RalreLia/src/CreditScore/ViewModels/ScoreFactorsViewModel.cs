/*
 * Holds the title and four pairs of short and detailed factor texts for a score factor detail
 * screen. The fields start with fixed English text, which stays on screen unless GetDetails finds
 * a cached score. GetDetails sets the title and then, when SessionCache holds a non-empty history,
 * copies the first four factors of the newest entry into the four slots. Whether those factors
 * come from the positive or the negative list depends on whether the title matches the positive
 * resource text. The main tracker passes one of those two resource texts when it opens the factor
 * screen.
 */
using System;
using RalreLia.Services;
using Xamarin.Forms;

namespace RalreLia.CreditScore.ViewModels
{
    public class ScoreFactorsViewModel : BaseCreditScoreViewModel
    {
        /// <summary>
        /// Initial title shown until GetDetails replaces it.
        /// </summary>
        string scoreFactorTitle = "Positive Score Factors";
        public string ScoreFactorTitle
        {
            get
            {
                return scoreFactorTitle;
            }
            set
            {
                if (string.Equals(scoreFactorTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactorTitle = value;
                OnPropertyChanged("ScoreFactorTitle");
            }
        }

        /// <summary>
        /// The short and detailed texts start with fixed content that remains whenever GetDetails
        /// is not called or finds no cached score.
        /// </summary>
        string scoreFactor1 = "Amount owed on revolving credit is low";
        public string ScoreFactor1
        {
            get
            {
                return scoreFactor1;
            }
            set
            {
                if (string.Equals(scoreFactor1, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactor1 = value;
                OnPropertyChanged("ScoreFactor1");
            }
        }

        string scoreFactor2 = "No missed payments";
        public string ScoreFactor2
        {
            get
            {
                return scoreFactor2;
            }
            set
            {
                if (string.Equals(scoreFactor2, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactor2 = value;
                OnPropertyChanged("ScoreFactor2");
            }
        }

        string scoreFactor3 = "You have a long credit history";
        public string ScoreFactor3
        {
            get
            {
                return scoreFactor3;
            }
            set
            {
                if (string.Equals(scoreFactor3, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactor3 = value;
                OnPropertyChanged("ScoreFactor3");
            }
        }

        string scoreFactor4 = "Ratio of balance to limit on bank revolving or other revolving is low";
        public string ScoreFactor4
        {
            get
            {
                return scoreFactor4;
            }
            set
            {
                if (string.Equals(scoreFactor4, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactor4 = value;
                OnPropertyChanged("ScoreFactor4");
            }
        }

        string scoreFactorDetails1 = "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Curabitur iaculis arcu id urna cursus, non dapibus lorem egestas. \n\nMauris aliquam tempus est, vel congue sem volutpat ac. Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas.";
        public string ScoreFactorDetails1
        {
            get
            {
                return scoreFactorDetails1;
            }
            set
            {
                if (string.Equals(scoreFactorDetails1, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactorDetails1 = value;
                OnPropertyChanged("ScoreFactorDetails1");
            }
        }

        string scoreFactorDetails2 = "Praesent condimentum elementum lectus, non fermentum sapien hendrerit ac.Phasellus id scelerisque turpis.Donec sed nulla sit amet ipsum interdum consequat nec non enim.";
        public string ScoreFactorDetails2
        {
            get
            {
                return scoreFactorDetails2;
            }
            set
            {
                if (string.Equals(scoreFactorDetails2, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactorDetails2 = value;
                OnPropertyChanged("ScoreFactorDetails2");
            }
        }

        string scoreFactorDetails3 = "Score Factor Details # 3";
        public string ScoreFactorDetails3
        {
            get
            {
                return scoreFactorDetails3;
            }
            set
            {
                if (string.Equals(scoreFactorDetails3, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactorDetails3 = value;
                OnPropertyChanged("ScoreFactorDetails3");
            }
        }

        string scoreFactorDetails4 = "Score Factor Details # 4";
        public string ScoreFactorDetails4
        {
            get
            {
                return scoreFactorDetails4;
            }
            set
            {
                if (string.Equals(scoreFactorDetails4, value, StringComparison.Ordinal))
                {
                    return;
                }

                scoreFactorDetails4 = value;
                OnPropertyChanged("ScoreFactorDetails4");
            }
        }

        /// <summary>
        /// Leaves every text at its initial value; GetDetails loads the cached factors.
        /// </summary>
        public ScoreFactorsViewModel()
        {
        }

        /// <summary>
        /// sTitle both labels the screen and picks the list: a value equal to
        /// CreditScorePositiveText selects positive factors, and any other value selects negative
        /// ones. Example: passing CreditScoreNegativeText makes it the title and fills slots 1 to 4
        /// from NegativeFactors[0] to NegativeFactors[3].
        /// </summary>
        public void GetDetails(string sTitle)
        {
            // The title changes even when no score is cached, in which case the factor texts keep
            // their earlier values.
            ScoreFactorTitle = sTitle;
            // Same guard as the main tracker: a null response, a null history or an empty history
            // skips the copy.
            if (SessionCache.CreditScoreResponse != null
                && SessionCache.CreditScoreResponse.ScoreHistory != null
                && SessionCache.CreditScoreResponse.ScoreHistory.Count > 0)
            {
                // string.Equals here is ordinal and case-sensitive; a null sTitle would throw at
                // this point once a score is cached.
                if (sTitle.Equals(CreditScoreResources.CreditScorePositiveText))
                {
                    // Indexes 0 to 3 are read directly, so this branch needs a non-null list with
                    // at least four positive factors, or an exception is thrown. The main tracker
                    // reads the same list with ElementAtOrDefault and tolerates fewer.
                    ScoreFactor1 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[0].ShortDescription;
                    ScoreFactor2 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[1].ShortDescription;
                    ScoreFactor3 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[2].ShortDescription;
                    ScoreFactor4 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[3].ShortDescription;

                    // Detail texts use the same indexes as the short texts, so slot n pairs the
                    // ShortDescription and DetailedDescription of the same factor.
                    ScoreFactorDetails1 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[0].DetailedDescription;
                    ScoreFactorDetails2 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[1].DetailedDescription;
                    ScoreFactorDetails3 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[2].DetailedDescription;
                    ScoreFactorDetails4 = SessionCache.CreditScoreResponse.ScoreHistory[0].PositiveFactors[3].DetailedDescription;
                }
                else
                {
                    // Same four-factor precondition, applied to NegativeFactors.
                    ScoreFactor1 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[0].ShortDescription;
                    ScoreFactor2 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[1].ShortDescription;
                    ScoreFactor3 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[2].ShortDescription;
                    ScoreFactor4 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[3].ShortDescription;

                    ScoreFactorDetails1 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[0].DetailedDescription;
                    ScoreFactorDetails2 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[1].DetailedDescription;
                    ScoreFactorDetails3 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[2].DetailedDescription;
                    ScoreFactorDetails4 = SessionCache.CreditScoreResponse.ScoreHistory[0].NegativeFactors[3].DetailedDescription;
                }
            }
        }
    }
}
