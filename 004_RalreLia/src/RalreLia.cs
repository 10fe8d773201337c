#pragma warning disable 1591

using System.Reflection;

namespace RalreLia
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class AccountResources
	{
		/// <summary>
		/// Cached manager: null until the ResourceManager getter first runs, then reused for every
		/// property read.
		/// </summary>
		private static global::System.Resources.ResourceManager resourceMan;
		/// <summary>
		/// Passed to every GetString call below. While it is null, ResourceManager resolves against
		/// the current thread's CurrentUICulture.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		/// <summary>
		/// Code outside the assembly cannot create an instance, and nothing here needs one because
		/// every member is static.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AccountResources()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			// Lazy creation without a lock: two threads reading at once can each build a manager,
			// and either one may end up cached. Both are bound to the same embedded resource.
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					// The base name must equal the embedded resource's manifest name without
					// culture or extension. Otherwise the first GetString finds no neutral table
					// and throws MissingManifestResourceException.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalreLia.AccountResources", typeof(AccountResources).GetTypeInfo().Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Static and shared, so one assignment changes every later read through this class on all
		/// threads. With es-MX, for example, a lookup tries the es-MX satellite, then es, then the
		/// neutral table in the main assembly.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Every property read performs a fresh lookup, and the ResourceManager caches the loaded
		/// resource sets rather than the returned strings. A key that no table in the fallback
		/// chain contains yields null rather than an exception.
		/// </summary>
		public static string AvailableBalance
		{
			get
			{
				return ResourceManager.GetString("AvailableBalance", resourceCulture);
			}
		}
		
		public static string CategoryBusinessChecking
		{
			get
			{
				return ResourceManager.GetString("CategoryBusinessChecking", resourceCulture);
			}
		}
		
		public static string CategoryCheckingAndSavings
		{
			get
			{
				return ResourceManager.GetString("CategoryCheckingAndSavings", resourceCulture);
			}
		}
		
		public static string CategoryCOD
		{
			get
			{
				return ResourceManager.GetString("CategoryCOD", resourceCulture);
			}
		}
		
		public static string CategoryLinesOfCredit
		{
			get
			{
				return ResourceManager.GetString("CategoryLinesOfCredit", resourceCulture);
			}
		}
		
		public static string CategoryLoans
		{
			get
			{
				return ResourceManager.GetString("CategoryLoans", resourceCulture);
			}
		}
		
		public static string Pending
		{
			get
			{
				return ResourceManager.GetString("Pending", resourceCulture);
			}
		}
		
		public static string Posted
		{
			get
			{
				return ResourceManager.GetString("Posted", resourceCulture);
			}
		}
		
		public static string CategoryClosed
		{
			get
			{
				return ResourceManager.GetString("CategoryClosed", resourceCulture);
			}
		}
		
		public static string AvailableCredit
		{
			get
			{
				return ResourceManager.GetString("AvailableCredit", resourceCulture);
			}
		}
		
		public static string CategoryIRA
		{
			get
			{
				return ResourceManager.GetString("CategoryIRA", resourceCulture);
			}
		}
		
		public static string CurrentBalance
		{
			get
			{
				return ResourceManager.GetString("CurrentBalance", resourceCulture);
			}
		}
		
		/// <summary>
		/// Values come back exactly as stored in the table; nothing here formats, trims or
		/// substitutes into them.
		/// </summary>
		public static string AccountMaskOverview
		{
			get
			{
				return ResourceManager.GetString("AccountMaskOverview", resourceCulture);
			}
		}
		
		public static string AccountMaskSimple
		{
			get
			{
				return ResourceManager.GetString("AccountMaskSimple", resourceCulture);
			}
		}
		
		public static string AccountMaskBalance
		{
			get
			{
				return ResourceManager.GetString("AccountMaskBalance", resourceCulture);
			}
		}
		
		public static string CategoryChargedOff
		{
			get
			{
				return ResourceManager.GetString("CategoryChargedOff", resourceCulture);
			}
		}
		
		public static string SummaryLoadFailed
		{
			get
			{
				return ResourceManager.GetString("SummaryLoadFailed", resourceCulture);
			}
		}
		
		public static string SummaryTryAgain
		{
			get
			{
				return ResourceManager.GetString("SummaryTryAgain", resourceCulture);
			}
		}
		
		public static string DebitCardTitle
		{
			get
			{
				return ResourceManager.GetString("DebitCardTitle", resourceCulture);
			}
		}
		
		public static string CardErrorText
		{
			get
			{
				return ResourceManager.GetString("CardErrorText", resourceCulture);
			}
		}
		
		public static string CardStatusOff
		{
			get
			{
				return ResourceManager.GetString("CardStatusOff", resourceCulture);
			}
		}
		
		public static string CardStatusOn
		{
			get
			{
				return ResourceManager.GetString("CardStatusOn", resourceCulture);
			}
		}
		
		/// <summary>
		/// BlockedTransactonText, TransactionLimitText, CardError, CreditScoreTitle and
		/// SpecialOffersTitle are the five keys with no property in AccountResources_es.
		/// </summary>
		public static string BlockedTransactonText
		{
			get
			{
				return ResourceManager.GetString("BlockedTransactonText", resourceCulture);
			}
		}
		
		public static string TransactionLimitText
		{
			get
			{
				return ResourceManager.GetString("TransactionLimitText", resourceCulture);
			}
		}
		
		public static string CardError
		{
			get
			{
				return ResourceManager.GetString("CardError", resourceCulture);
			}
		}
		
		public static string ViewStatementsText
		{
			get
			{
				return ResourceManager.GetString("ViewStatementsText", resourceCulture);
			}
		}
		
		public static string CreditScoreTitle
		{
			get
			{
				return ResourceManager.GetString("CreditScoreTitle", resourceCulture);
			}
		}
		
		public static string SpecialOffersTitle
		{
			get
			{
				return ResourceManager.GetString("SpecialOffersTitle", resourceCulture);
			}
		}
	}
}
namespace RalreLia
{
	/// <summary>
	/// Parallel accessor for a separate embedded table with its own cached manager and its own
	/// Culture, so setting AccountResources.Culture leaves it untouched. It exposes 23 of the 28
	/// keys that AccountResources has.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class AccountResources_es
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AccountResources_es()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					// Uses the base name "RalreLia.AccountResources.es", so lookups read this
					// embedded file directly and do not go through culture fallback from
					// AccountResources.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalreLia.AccountResources.es", typeof(AccountResources_es).GetTypeInfo().Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// Culture here selects satellites of the .es base name. With fr, a lookup tries an fr
		/// satellite of RalreLia.AccountResources.es, then the neutral .es table, and never reaches
		/// AccountResources.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// Properties here are in a different order from AccountResources, but lookup is by key
		/// string, so order has no effect.
		/// </summary>
		public static string AccountMaskBalance
		{
			get
			{
				return ResourceManager.GetString("AccountMaskBalance", resourceCulture);
			}
		}
		
		public static string AccountMaskOverview
		{
			get
			{
				return ResourceManager.GetString("AccountMaskOverview", resourceCulture);
			}
		}
		
		public static string AccountMaskSimple
		{
			get
			{
				return ResourceManager.GetString("AccountMaskSimple", resourceCulture);
			}
		}
		
		public static string AvailableBalance
		{
			get
			{
				return ResourceManager.GetString("AvailableBalance", resourceCulture);
			}
		}
		
		public static string AvailableCredit
		{
			get
			{
				return ResourceManager.GetString("AvailableCredit", resourceCulture);
			}
		}
		
		public static string CategoryBusinessChecking
		{
			get
			{
				return ResourceManager.GetString("CategoryBusinessChecking", resourceCulture);
			}
		}
		
		public static string CategoryChargedOff
		{
			get
			{
				return ResourceManager.GetString("CategoryChargedOff", resourceCulture);
			}
		}
		
		public static string CategoryCheckingAndSavings
		{
			get
			{
				return ResourceManager.GetString("CategoryCheckingAndSavings", resourceCulture);
			}
		}
		
		public static string CategoryClosed
		{
			get
			{
				return ResourceManager.GetString("CategoryClosed", resourceCulture);
			}
		}
		
		public static string CategoryCOD
		{
			get
			{
				return ResourceManager.GetString("CategoryCOD", resourceCulture);
			}
		}
		
		public static string CategoryIRA
		{
			get
			{
				return ResourceManager.GetString("CategoryIRA", resourceCulture);
			}
		}
		
		public static string CategoryLinesOfCredit
		{
			get
			{
				return ResourceManager.GetString("CategoryLinesOfCredit", resourceCulture);
			}
		}
		
		public static string CategoryLoans
		{
			get
			{
				return ResourceManager.GetString("CategoryLoans", resourceCulture);
			}
		}
		
		public static string CurrentBalance
		{
			get
			{
				return ResourceManager.GetString("CurrentBalance", resourceCulture);
			}
		}
		
		/// <summary>
		/// The key names match those in AccountResources but resolve only against this class's
		/// table, so the two classes can return different text for Pending.
		/// </summary>
		public static string Pending
		{
			get
			{
				return ResourceManager.GetString("Pending", resourceCulture);
			}
		}
		
		public static string Posted
		{
			get
			{
				return ResourceManager.GetString("Posted", resourceCulture);
			}
		}
		
		public static string SummaryLoadFailed
		{
			get
			{
				return ResourceManager.GetString("SummaryLoadFailed", resourceCulture);
			}
		}
		
		public static string SummaryTryAgain
		{
			get
			{
				return ResourceManager.GetString("SummaryTryAgain", resourceCulture);
			}
		}
		
		/// <summary>
		/// If the .es table lacks a key, the lookup here returns null rather than falling back to
		/// AccountResources.
		/// </summary>
		public static string DebitCardTitle
		{
			get
			{
				return ResourceManager.GetString("DebitCardTitle", resourceCulture);
			}
		}
		
		public static string CardErrorText
		{
			get
			{
				return ResourceManager.GetString("CardErrorText", resourceCulture);
			}
		}
		
		public static string CardStatusOff
		{
			get
			{
				return ResourceManager.GetString("CardStatusOff", resourceCulture);
			}
		}
		
		public static string CardStatusOn
		{
			get
			{
				return ResourceManager.GetString("CardStatusOn", resourceCulture);
			}
		}
		
		public static string ViewStatementsText
		{
			get
			{
				return ResourceManager.GetString("ViewStatementsText", resourceCulture);
			}
		}
	}
}
namespace RalreLia
{
	/// <summary>
	/// Internal, unlike AccountResources and AnalyticsResources, so the class and all its members
	/// are reachable only from inside this assembly.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class AlertsResources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		/// <summary>
		/// Independent of the Culture fields of the other three classes; setting one does not
		/// change how this class resolves.
		/// </summary>
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AlertsResources()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					// The base name ties this class to the RalreLia.AlertsResources embedded
					// resource. Renaming the file without renaming the string breaks every lookup.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalreLia.AlertsResources", typeof(AlertsResources).GetTypeInfo().Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		/// <summary>
		/// While left null, alert strings follow CurrentUICulture, even if another class here has
		/// been given an explicit culture.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// With an es-ES culture and no satellite for es-ES or es, this returns the neutral table's
		/// AlertsMessageText.
		/// </summary>
		internal static string AlertsMessageText
		{
			get
			{
				return ResourceManager.GetString("AlertsMessageText", resourceCulture);
			}
		}
		
		internal static string AlertsTitleText
		{
			get
			{
				return ResourceManager.GetString("AlertsTitleText", resourceCulture);
			}
		}
		
		internal static string AlertsAndNotificationsText
		{
			get
			{
				return ResourceManager.GetString("AlertsAndNotificationsText", resourceCulture);
			}
		}
		
		internal static string AlertsTitleTextCaps
		{
			get
			{
				return ResourceManager.GetString("AlertsTitleTextCaps", resourceCulture);
			}
		}
		
		internal static string CancelBody1Text
		{
			get
			{
				return ResourceManager.GetString("CancelBody1Text", resourceCulture);
			}
		}
		
		internal static string CancelBody2Text
		{
			get
			{
				return ResourceManager.GetString("CancelBody2Text", resourceCulture);
			}
		}
		
		internal static string ContactInformationChangedText
		{
			get
			{
				return ResourceManager.GetString("ContactInformationChangedText", resourceCulture);
			}
		}
		
		internal static string LoginCredentialsChangedText
		{
			get
			{
				return ResourceManager.GetString("LoginCredentialsChangedText", resourceCulture);
			}
		}
		
		internal static string DebitCardManagementText
		{
			get
			{
				return ResourceManager.GetString("DebitCardManagementText", resourceCulture);
			}
		}
		
		/// <summary>
		/// The property name plays no part in the lookup. Renaming the property alone keeps it
		/// working, but changing the key string needs the table entry renamed to match, or the
		/// result becomes null.
		/// </summary>
		internal static string TranscationsText
		{
			get
			{
				return ResourceManager.GetString("TranscationsText", resourceCulture);
			}
		}
		
		internal static string DailyAccountAlertsText
		{
			get
			{
				return ResourceManager.GetString("DailyAccountAlertsText", resourceCulture);
			}
		}
		
		internal static string DailyAccountAlertsInformationText
		{
			get
			{
				return ResourceManager.GetString("DailyAccountAlertsInformationText", resourceCulture);
			}
		}
		
		internal static string DailyAccountAlertsInformationMessageText
		{
			get
			{
				return ResourceManager.GetString("DailyAccountAlertsInformationMessageText", resourceCulture);
			}
		}
		
		internal static string DailyAccountAlertsMessageText
		{
			get
			{
				return ResourceManager.GetString("DailyAccountAlertsMessageText", resourceCulture);
			}
		}
		
		internal static string EditContactInformationButtonText
		{
			get
			{
				return ResourceManager.GetString("EditContactInformationButtonText", resourceCulture);
			}
		}
		
		internal static string EditContactInformationMessageText
		{
			get
			{
				return ResourceManager.GetString("EditContactInformationMessageText", resourceCulture);
			}
		}
		
		internal static string PrimaryEmailAddress
		{
			get
			{
				return ResourceManager.GetString("PrimaryEmailAddress", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsFooter1Text
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsFooter1Text", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsFooter2Text
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsFooter2Text", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsHeaderText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsHeaderText", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsTitleText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsTitleText", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsTitleCapsText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsTitleCapsText", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsInfoBody1Text
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsInfoBody1Text", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsInfoBody2Text
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsInfoBody2Text", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsInformationText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsInformationText", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsInformationMessageText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsInformationMessageText", resourceCulture);
			}
		}
		
		internal static string RealTimeAlertsMessageText
		{
			get
			{
				return ResourceManager.GetString("RealTimeAlertsMessageText", resourceCulture);
			}
		}
		
		/// <summary>
		/// CheckYourEmailBodyText0 and CheckYourEmailBodyText1 are separate keys, each fetched by
		/// its own lookup, and nothing here joins them.
		/// </summary>
		internal static string CheckYourEmailBodyText0
		{
			get
			{
				return ResourceManager.GetString("CheckYourEmailBodyText0", resourceCulture);
			}
		}
		
		internal static string CheckYourEmailBodyText1
		{
			get
			{
				return ResourceManager.GetString("CheckYourEmailBodyText1", resourceCulture);
			}
		}
		
		internal static string CheckYourEmailTitle
		{
			get
			{
				return ResourceManager.GetString("CheckYourEmailTitle", resourceCulture);
			}
		}
		
		internal static string NoEmailOnFileTitle
		{
			get
			{
				return ResourceManager.GetString("NoEmailOnFileTitle", resourceCulture);
			}
		}
		
		/// <summary>
		/// NoEmailOnFileText1 and NoEmailOnFileText2 are likewise independent lookups; each can be
		/// null on its own if its key is missing.
		/// </summary>
		internal static string NoEmailOnFileText1
		{
			get
			{
				return ResourceManager.GetString("NoEmailOnFileText1", resourceCulture);
			}
		}
		
		internal static string NoEmailOnFileText2
		{
			get
			{
				return ResourceManager.GetString("NoEmailOnFileText2", resourceCulture);
			}
		}
		
		internal static string SetupEmailButtonText
		{
			get
			{
				return ResourceManager.GetString("SetupEmailButtonText", resourceCulture);
			}
		}
		
		internal static string SetupEmailPhoneText
		{
			get
			{
				return ResourceManager.GetString("SetupEmailPhoneText", resourceCulture);
			}
		}
		
		internal static string VerifyEmailText
		{
			get
			{
				return ResourceManager.GetString("VerifyEmailText", resourceCulture);
			}
		}
		
		internal static string VerifyEmailTitle
		{
			get
			{
				return ResourceManager.GetString("VerifyEmailTitle", resourceCulture);
			}
		}
	}
}
namespace RalreLia
{
	/// <summary>
	/// The smallest of the four tables, with three keys, and public like AccountResources.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	public class AnalyticsResources
	{
		private static global::System.Resources.ResourceManager resourceMan;
		private static global::System.Globalization.CultureInfo resourceCulture;
		
		[global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		internal AnalyticsResources()
		{
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (object.ReferenceEquals(resourceMan, null))
				{
					// Type.Assembly resolves the same assembly as the GetTypeInfo().Assembly form
					// used by the other three classes.
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalreLia.AnalyticsResources", typeof(AnalyticsResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		public static global::System.Globalization.CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}
		
		/// <summary>
		/// CrashTitle, SendText and DontSendText resolve through this class's resourceCulture only;
		/// setting AccountResources.Culture does not affect them.
		/// </summary>
		public static string CrashTitle
		{
			get
			{
				return ResourceManager.GetString("CrashTitle", resourceCulture);
			}
		}
		
		public static string SendText
		{
			get
			{
				return ResourceManager.GetString("SendText", resourceCulture);
			}
		}
		
		public static string DontSendText
		{
			get
			{
				return ResourceManager.GetString("DontSendText", resourceCulture);
			}
		}
	}
}
