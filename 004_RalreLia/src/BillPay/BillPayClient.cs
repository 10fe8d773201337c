using System;

using RalreLia.Services;

using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using Bank.Online.Payments;
#if __ANDROID__
#endif

namespace RalreLia.BillPay
{
	internal class BillPayClient : ApiClientBase
	{
		internal BillPayClient(Page caller) : base()
		{
			Caller = caller;
		}

		public async Task ListAllPayments(ApiCallback<PaymentSearchResponse> success, PaymentPaging paging = null,
			bool showLoading=true)
		{
			var api = Api<PaymentSearchResponse>.Create(Caller, HttpMethod.Get, "payment/search");
			api.Add("paging", paging);
			api.ShowLoading = showLoading;
			api.OnSuccess = (m, r) => {
                SessionCache.Payments = r.Payments;
				success?.Invoke(m, r);
			};
			await api.Call();
		}

		public async Task ListScheduledPayments(ApiCallback<PaymentSearchResponse> success, PaymentPaging paging = null,
			bool showLoading=true)
		{
			var api = Api<PaymentSearchResponse>.Create(Caller, HttpMethod.Get, "payment/scheduled");
			api.Add("paging", paging);
			api.ShowLoading = showLoading;
			api.OnSuccess = (m, r) => {
				SessionCache.Payments = r.Payments;
				success?.Invoke(m, r);
			};
			await api.Call();
        }

		public async Task ListPaymentHistory(ApiCallback<PaymentSearchResponse> success,
            PaymentSearchRequest criteria = null, PaymentPaging paging = null, bool showLoading=true)
		{
			var api = Api<PaymentSearchResponse>.Create(Caller, HttpMethod.Get, "payment/history");
			api.Add("criteria", criteria);
			api.Add("paging", paging);
			api.ShowLoading = showLoading;
			api.OnSuccess = (m, r) =>
			{
				SessionCache.PaymentHistory = r.Payments;
				success?.Invoke(m, r);
			};
			await api.Call();
		}

		public async Task GetPaymentOptions(ApiCallback<PaymentSetupOptionsResponse> success)
		{
			var api = Api<PaymentSetupOptionsResponse>.Create(Caller, HttpMethod.Get, "payment/options?accounts=false");
			api.OnSuccess = (m, r) => success?.Invoke(m, r);
			await api.Call();
        }

		public async Task SendPayment(ApiCallback<PaymentSetupResponse> success, PaymentSetupRequest request)
		{
			var api = Api<PaymentSetupResponse>.Create(Caller, HttpMethod.Post, "payment/send");
			api.Add("request", request);
			api.OnSuccess = (m, r) =>
			{
				SessionCache.ResetBillPay();
				success?.Invoke(m, r);
			};
            api.IsBlocking = true;
			await api.Call();
        }

		public async Task ValidateConsumer(ApiCallback<PaymentProfileResponse> success, bool showLoading = true)
		{
			var api = Api<PaymentProfileResponse>.Create(Caller, HttpMethod.Get, "payment/profile");
			api.ShowLoading = showLoading;
			api.OnSuccess = (m, r) =>
			{
				SessionCache.PaymentProfile = r;
				success?.Invoke(m, r);
			};
			await api.Call();
		}

		public async Task GetPaymentDetails(ApiCallback<PaymentSearchResponse> success,
		PaymentRequest request, PaymentPaging paging = null)
		{
			var api = Api<PaymentSearchResponse>.Create(Caller, HttpMethod.Get, "payment/detail");
			api.Add("request", request);
			api.Add("paging", paging);
			api.OnSuccess = (m, r) =>
			{
				success?.Invoke(m, r);
			};
			await api.Call();
		}
		public async Task ListPayees(ApiCallback<PayeeSearchResponse> success, PaymentPaging paging = null,
			bool showLoading = true)
		{
			var api = Api<PayeeSearchResponse>.Create(Caller, HttpMethod.Get, "payment/payee");
			api.ShowLoading = showLoading;
			api.Add("paging", paging);
			api.OnSuccess = (m, r) => {
				SessionCache.Payees = r.Payees;
				success?.Invoke(m, r);
			};
			await api.Call();
		}

		public async Task CancelPayment(PaymentCancelRequest request, ApiCallback<PaymentCancelResponse> success)
		{
			var api = Api<PaymentCancelResponse>.Create(Caller, HttpMethod.Delete, "payment");
			api.Add("request", request);
			api.OnSuccess = (m, r) =>
			{
				SessionCache.ResetBillPay();
				success?.Invoke(m, r);
			};
            api.IsBlocking = true;
			await api.Call();
		}
	}
}
