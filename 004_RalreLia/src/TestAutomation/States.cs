/*
 * Provides one shared instance, created lazily on the first read of Instance, whose two settable
 * flags ask for simulated server errors when retrieving debit cards or the credit score.
 */
namespace RalreLia.TestAutomation
{
    public class States
    {
        private static States instance;

        private States()
        {
        }

        public static States Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new States();
                }
                return instance;
            }
        }

        public bool SimulateServerError_RetrievingDebitCards { get; set; }

        public bool SimulateServerError_RetrievingCreditScore { get; set; }
    }
}
