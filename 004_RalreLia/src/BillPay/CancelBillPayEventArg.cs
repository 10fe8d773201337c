namespace RalreLia.BillPay
{
    /// <summary>
    /// Bill Pay Cancel event
    /// </summary>
    public delegate void CancelBillPayDelegate(object o, CancelBillPayEventArgs e);

}
