/*
 * Adds no behavior; it only gives ScoreTrackerExceptionViewModel a separate type.
 */
namespace RalreLia.CreditScore.ViewModels
{
    public class ScoreTrackerErrorCodeFourViewModel : ScoreTrackerExceptionViewModel
    {
        public ScoreTrackerErrorCodeFourViewModel()
        { }
    }
}
