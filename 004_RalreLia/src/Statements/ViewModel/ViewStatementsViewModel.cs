/*
 * Turns a server list of e-statements for one account into display models and a year-grouped,
 * newest-first collection for a grouped list view. LoadStatements appends one model per statement,
 * or a single IsEmpty placeholder when the list is null or empty. It then rebuilds
 * GroupedEStatements from everything gathered so far and sets FirstItem to the first row of the
 * first group. The property setters skip equal values and raise PropertyChanged, so bound views
 * refresh only on real changes.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using RalreLia.Helpers;
using Xamarin.Forms;

namespace RalreLia.Statements.ViewModel
{
    /// <summary>
    /// Display copy of one statement. The parameterless constructor builds the no-statements
    /// placeholder, whose empty Key puts it in its own group.
    /// </summary>
    public class EStatementModel
    {
        // Used for Grouping
        public string Key { get; private set; }
        public string DateString { get; set; }
        public DateTime StatementDate { get; set; }
        public int Account { get; set; }
        public string Id { get; set; }

        public bool IsEmpty { get; set; }

        public EStatementModel()
        {
            Key = string.Empty;
        }

        public EStatementModel( Bank.Online.Accounts.Statements.EStatement estatement, int account)
        {
            // The year as text is the grouping key, so every statement of one calendar year lands
            // under one header.
            Key = estatement.Date.Year.ToString();
            StatementDate = estatement.Date;
            DateString = estatement.Date.ToString("MMM dd, yyyy");
            Account = account;
            Id = estatement.Id;            
        }
    }

    public class ViewStatementsViewModel :INotifyPropertyChanged
    {
        private readonly ObservableCollection<EStatementModel> _eStatements;
        ObservableCollection<Helpers.Grouping<string, EStatementModel>> _groupedEStatements;

        public ObservableCollection<Helpers.Grouping<string, EStatementModel>> GroupedEStatements
        {
            get
            {
                return _groupedEStatements;
            }

            set
            {
                if (Object.Equals(GroupedEStatements, value))
                {
                    return;
                }

                _groupedEStatements = value;
                OnPropertyChanged();
                // NumberOfTransactions is derived from this collection, so its change is announced
                // as well.
                OnPropertyChanged(nameof(NumberOfTransactions));
            }
        }

        INavigation _navx;
        protected INavigation _nav
        {
            get
            {
                return _navx;
            }

            set
            {
                if (Object.Equals(_navx, value))
                {
                    return;
                }

                _navx = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Get number of transactions for Android Scroll to Top
        /// </summary>
        public int NumberOfTransactions
        {
            // Counts groups, that is distinct years, not statements: three statements in the same
            // year give 1.
            get { return GroupedEStatements.Count; }
        }

        EStatementModel _firstItem;

        public EStatementModel FirstItem
        {
            get
            {
                return _firstItem;
            }

            set
            {
                if (Object.Equals(_firstItem, value))
                {
                    return;
                }

                _firstItem = value;
                OnPropertyChanged();
            }
        }


        public ViewStatementsViewModel(INavigation nav)
        {
            _nav = nav;
            _eStatements = new ObservableCollection<EStatementModel>();
        }


        /// <summary>
        /// Convert Server Response for Display 
        /// </summary>
        /// <param name="eStatementList">Server Response</param>
        /// <param name="account">account from the request</param>
        public int LoadStatements(Bank.Online.Accounts.Statements.EStatementCollection eStatementList, int account)
        {
            if (eStatementList != null  && eStatementList.Any())
            {
                // copy to our own statement model
                foreach (var estatement in eStatementList)
                {
                    _eStatements.Add(new EStatementModel(estatement, account));
                }
            }
            else
            {
                // Placeholder row: IsEmpty tells the page to show its no-data layout, and the
                // empty Key makes it a single group keyed by the empty string.
                var data = new EStatementModel()
                {
                    IsEmpty = true,
                    DateString = StatementsResources.NoStatementToViewText
                };
                _eStatements.Add(data);
            }

            // create the grouped view
            var sorted = from statement in _eStatements
                         orderby statement.StatementDate descending
                         group statement by statement.Key into statementGroup
                         select new Grouping<string, EStatementModel>(statementGroup.Key, statementGroup);
            // Sorting comes before grouping, so groups follow the order of their newest statement
            // and rows inside each group stay newest first. With statements from two years, the
            // later year's group sits at index 0.
            GroupedEStatements = new ObservableCollection<Grouping<string, EStatementModel>>(sorted);

            if (GroupedEStatements.Count > 0)
            {
                // At this point there is always at least one model, either a statement or the
                // placeholder, so this check holds after every load and pages can read
                // FirstItem.IsEmpty directly.
                FirstItem = GroupedEStatements[0][0];
            }

            // Returns the total held, which includes earlier loads into this same instance and
            // counts the placeholder as 1.
            return _eStatements.Count;
        }
    }

}
