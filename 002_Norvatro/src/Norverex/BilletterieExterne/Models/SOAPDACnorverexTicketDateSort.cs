using System;
using System.Collections.Generic;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;

namespace Norvatro.Norverex.BilletterieExterne.Models
{
    /// <summary>
    /// Orders tickets by purchase date, then by transaction and id, so that the tickets of one
    /// transaction stay together when the download is cut at the limit.
    /// </summary>
    public class SOAPDACnorverexTicketDateSort : IComparer<SOAPDACnorverexTicket>
    {
        public int Compare(SOAPDACnorverexTicket x, SOAPDACnorverexTicket y)
        {
            int c = ToolBox.GetDateFromString(x.dateOfPurchase).CompareTo(ToolBox.GetDateFromString(y.dateOfPurchase));
            if (c == 0) c = x.transactionId.CompareTo(y.transactionId);
            if (c == 0) c = x.id.CompareTo(y.id);
            return c;
        }
    }
}
