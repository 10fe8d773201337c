using System.Runtime.Serialization;

namespace Bank.Online.Accounts
{
    /// <summary>
    /// Classification of a given account
    /// </summary>
    [DataContract(Name = "ProductFamily", Namespace = "urn:bank:online:acounts")]
    public enum ProductFamily
    {
        /// <summary>
        /// Demanad deposits are most standard accounts, which can be accessed via cash withdrawl or check writing and through which transactions are done (DDA includes NOW accounts)
        /// </summary>
        [EnumMember]
        DemandDeposit,

        /// <summary>
        /// Debit cards can be configured as a Demand Deposit Account or they can be configured as a Line of Credit (secured or unsecured), or both.  This type of account is used
        /// for credit/debit card accounts which are not represented as a DDA and which also are not LOC.
        /// </summary>
        [EnumMember]
        DebitCard,

        /// <summary>
        /// Credit card accounts, held as DebitCard.
        /// </summary>
        [EnumMember]
        CreditCard = DebitCard,

        /// <summary>
        /// Revolving credit (card) accounts, held as DebitCard.
        /// </summary>
        [EnumMember]
        RevolvingCredit = DebitCard,

        /// <summary>
        /// Deposits which have varying maturity dates.  This category includes all defined CD accounts.
        /// </summary>
        [EnumMember]
        CertificateOfDeposit,

        /// <summary>
        /// Term deposits, held as CertificateOfDeposit.
        /// </summary>
        [EnumMember]
        Term = CertificateOfDeposit,

        /// <summary>
        /// Loans where the monthly payment is made up of principal and interest.  This category also includes Contracts (which are similar,
        /// but the customer enters into a contract with the bank) as well as Mortgages (which are considered consolidated loans because the home
        /// is the primary collateral which secures the interest in the loan for the bank)
        /// </summary>
        [EnumMember]
        ConsolidatedLoan,

        /// <summary>
        /// Installment loans, held as ConsolidatedLoan.
        /// </summary>
        [EnumMember]
        InstallmentLoan = ConsolidatedLoan,

        /// <summary>
        /// Loans, held as ConsolidatedLoan.
        /// </summary>
        [EnumMember]
        Loan = ConsolidatedLoan,

        /// <summary>
        /// Home loans (mortgages), held as ConsolidatedLoan.
        /// </summary>
        [EnumMember]
        HomeLoan = ConsolidatedLoan,

        /// <summary>
        /// Promise of funds by customers
        /// </summary>
        [EnumMember]
        Commitment,
        
        /// <summary>
        /// Safe Deposit Boxes
        /// </summary>
        [EnumMember]
        SafeDepositBox,
        
        /// <summary>
        /// Credit Reserve Account
        /// </summary>
        [EnumMember]
        CreditReserve,
        
        /// <summary>
        /// IRA Accounts
        /// </summary>
        [EnumMember]
        IndividualRetirement,
        
        /// <summary>
        /// Various personal and business lines of credit.
        /// </summary>
        [EnumMember]
        LineOfCredit,

        /// <summary>
        /// Revolving lines, held as LineOfCredit.
        /// </summary>
        [EnumMember]
        Revolving = LineOfCredit,

        /// <summary>
        /// Lines, held as LineOfCredit.
        /// </summary>
        [EnumMember]
        Line = LineOfCredit,
        
        /// <summary>
        /// General Ledger Accounts
        /// </summary>
        [EnumMember]
        GeneralLedger,
        
        /// <summary>
        /// Savings Control Product
        /// </summary>
        [EnumMember]
        Savings,

        /// <summary>
        /// Deposit accounts as one family, retirement deposits included (11).
        /// </summary>
        [EnumMember]
        Deposits,

        /// <summary>
        /// Deposit accounts, held as Deposits.
        /// </summary>
        [EnumMember]
        Deposit = Deposits,

        /// <summary>
        /// Home equity lines of credit (12).
        /// </summary>
        [EnumMember]
        Heloc,

        /// <summary>
        /// Checking and savings accounts as one family (13).
        /// </summary>
        [EnumMember]
        CheckingAndSavings,

        /// <summary>
        /// Account type not otherwise defined.
        /// </summary>
        [EnumMember]
        Unknown = 255
    }
}
