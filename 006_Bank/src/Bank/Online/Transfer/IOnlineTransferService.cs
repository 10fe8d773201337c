/*
 * A contract for the transfer workflow: setup options, schedules, scheduled and historical
 * listings, and creating, updating or cancelling a transfer. Each call takes one request type and
 * returns its own response type, and paging and criteria take their defaults when omitted.
 */
namespace Bank.Online.Transfer
{
    using Enterprise;

    public interface IOnlineTransferService
    {


        TransferSetupOptions GetTransferOptions(bool accounts = true);

        TransferScheduleResponse GetTransferSchedule(TransferScheduleRequest request, TransferPaging paging = default);

        TransferSearchResponse ListScheduledTransfers(TransferPaging paging = default);

        TransferSearchResponse SearchTransferHistory(TransferSearchRequest criteria = default, TransferPaging paging = default);

        TransferSetupResponse TransferFunds(TransferSetupRequest request);

        TransferUpdateResponse UpdateTransfer(TransferUpdateRequest request);

        TransferCancelResponse CancelTransfer(TransferCancelRequest request);

    }
}
