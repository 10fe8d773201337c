/*
 * Picks a gauge needle image for a numeric credit score. CreditScoreModel holds an ascending list
 * of score bands. Each band pairs a lower bound with an image file. GetImageSource parses the
 * score text, checks it against the first and last band, and returns the image of the highest band
 * at or below the score. ScoreValue is a plain record of a month, a date and a value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace RalreLia.CreditScore.Models
{
    /// <summary>
    /// One band of the gauge: Score is the band's lower bound, and ImageFile is the needle picture
    /// shown from that score up to the next band.
    /// </summary>
    public class CreditScoreImage
    {
        public double Score { get; set; }

        public string ImageFile { get; set; }
    }

    public class ScoreValue
    {
        public string MonthName { get; set; }

        public DateTime DateValue { get; set; }

        public double Value { get; set; }
    }

    public class CreditScoreModel
    {
        /// <summary>
        /// Written only when GetImageSource fails; a later success leaves the previous error text
        /// in place.
        /// </summary>
        public string ErrorText { get; set; }

        /// <summary>
        /// Gives the needle image of the last band whose score is not above the given one. A score
        /// that is no number, or lies outside the first and last band, gives false and the error
        /// text, which is also kept in ErrorText.
        /// </summary>
        public bool GetImageSource(string score, out string source)
        {
            // InvariantCulture makes '.' the decimal point whatever the device language. The range
            // check reads both ends of CSImages, so the list must be non-empty and sorted by
            // rising Score.
            if (double.TryParse(score, NumberStyles.Number, CultureInfo.InvariantCulture, out double value)
                && value >= CSImages[0].Score && value <= CSImages[CSImages.Count - 1].Score)
            {
                // Example: "612" passes the 300 to 850 check, and the last band with Score <= 612
                // is 600, giving GaugeNeedle_600.png. "850" gives the 850 image, and "299" fails
                // the check.
                source = CSImages.Last(image => image.Score <= value).ImageFile;
                return true;
            }

            ErrorText = CreditScoreResources.CreditScoreErrorMessageText;
            source = ErrorText;
            return false;
        }

        /// <summary>
        /// Kept in rising Score order. The 575 band breaks the 50-point step, so scores from 575 up
        /// to below 600 get their own needle.
        /// </summary>
        public List<CreditScoreImage> CSImages = new List<CreditScoreImage>
        {
             new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_300.png", Score = 300
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_350.png", Score = 350
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_400.png", Score = 400
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_450.png", Score = 450
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_500.png", Score = 500
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_550.png", Score = 550
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_575.png", Score = 575
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_600.png", Score = 600
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_650.png", Score = 650
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_700.png", Score = 700
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_750.png", Score = 750
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_800.png", Score = 800
            },
            new CreditScoreImage
            {
                    ImageFile = "GaugeNeedle_850.png", Score = 850
            }
        };
    }
}
