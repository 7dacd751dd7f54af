// Stand-in of the partner's services (stubs/NorverexServices): the access-control service. It lists
// the tickets, transactions and users of the sales data file, for the dates the event service holds
// (a ticket's dateId is its date's accessControlId).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorverexServices
{
    public partial class Partner
    {
        readonly HashSet<string> acSessions = new HashSet<string>();

        public object CallAccessControl(string m, Node a)
        {
            if (m == "connect") return Connect(a, acSessions);
            if (!acSessions.Contains(a.S("sessionId") ?? "")) throw new SoapFault("Session inconnue ou fermée");
            return AccessControl(m, a);
        }

        object AccessControl(string m, Node a)
        {
            bool packs = a.B("includeSubscriberTickets");
            List<int> dateIds = a.Strings("dateIdList").Select(int.Parse).ToList();
            switch (m)
            {
                case "disconnect": acSessions.Remove(a.S("sessionId")); return "OK";
                case "getNorverexTicketListByDateList":
                    return Tickets(Tickets(packs).Where(t => dateIds.Contains(t.I("dateId")) && In(t.S("dateOfPurchase"), a.S("fromDateOfPurchase"), a.S("toDateOfPurchase"))));
                case "getDeletedNorverexTicketListByDateList":
                    return Tickets(Tickets(packs).Where(t => t.B("isDeleted") && dateIds.Contains(t.I("dateId")) && In(t.S("dateOfDelete"), a.S("fromDateOfDelete"), a.S("toDateOfDelete"))));
                case "getNorverexTicketList":
                    IEnumerable<Node> page = Tickets(packs).Where(t => In(t.S("dateOfPurchase"), a.S("fromDateOfPurchase"), a.S("toDateOfPurchase"))).Skip(a.I("offset"));
                    return Tickets(a.I("maxNumber") > 0 ? page.Take(a.I("maxNumber")) : page);
                case "getDeletedNorverexTransactionListByDate":
                    return Transactions(Tickets(packs).Where(t => t.B("isDeleted") && In(t.S("dateOfDelete"), a.S("fromDateOfPurchase"), a.S("toDateOfPurchase"))));
                case "getNorverexUserList":
                    Sales();
                    return new NodeList("tns:SOAPDACnorverexUser", a.Strings("userIdList").Select(int.Parse).Where(users.ContainsKey).Select(u => users[u].Copy()));
                default: throw new SoapFault("Opération non prise en charge : " + m);
            }
        }

        /// <summary>Whether a date falls in [from, to); a missing bound is open.</summary>
        static bool In(string date, string from, string to)
        {
            DateTime d = ParseDate(date, DateTime.MinValue);
            return d >= ParseDate(from, DateTime.MinValue) && d < ParseDate(to, DateTime.MaxValue);
        }

        static NodeList Tickets(IEnumerable<Node> tickets)
        {
            return new NodeList("tns:SOAPDACnorverexTicket", tickets);
        }

        /// <summary>The tickets of the data file whose date is held here, by id.</summary>
        IEnumerable<Node> Tickets(bool withPacks)
        {
            foreach (Sale s in Sales().Where(x => withPacks || x.PackId == 0))
            {
                Node date = dates.FirstOrDefault(d => d.N("id").S("partnerId") == s.DatePartnerId);
                if (date == null) continue;
                Node venue = Find(venues, date.N("venueId"));
                Node block = venue.Nodes("blocks").FirstOrDefault(b => b.N("id").S("partnerId") == s.Block);
                Node price = Find(prices, new Node("").Set("partnerId", s.PricePartnerId));
                Node user = users.ContainsKey(s.UserId) ? users[s.UserId] : new Node("SOAPDACnorverexUser");
                Node seat = new Node("SOAPDACnorverexSeat").Set("row", s.Row).Set("number", s.Number)
                    .Set("priceId", price == null ? 0 : price.N("id").I("norverexId")).Set("priceName", price == null ? null : price.S("name"))
                    .Set("baseAmountCents", s.AmountCents).Set("totalAmountCents", s.AmountCents)
                    .Set("blockId", block == null ? 0 : block.N("id").I("norverexId")).Set("blockName", block == null ? s.Block : block.S("name"))
                    .Set("venueId", venue.N("id").I("norverexId")).Set("venueName", venue.S("name"));
                yield return new Node("SOAPDACnorverexTicket").Set("id", s.Id).Set("transactionId", s.TransactionId)
                    .Set("dateId", date.N("id").I("accessControlId")).Set("userId", s.UserId).Set("packId", s.PackId).Set("packBilletId", s.PackTicketId)
                    .Set("salesChannelId", s.ChannelId).Set("distributionMethod", s.DistributionMethod)
                    .Set("paymentPlatform", s.PaymentPlatform).Set("paymentMethod", s.PaymentPlatform)
                    .Set("dateOfPurchase", s.DateOfPurchase).Set("dateOfDelete", s.DateOfDelete)
                    .Set("firstName", user.S("firstName")).Set("lastName", user.S("lastName")).Set("barcode", s.Barcode)
                    .Set("isCancelled", false).Set("isDeleted", s.Cancelled)
                    .Set("seatList", new NodeList("tns:SOAPDACnorverexSeat", new object[] { seat }));
            }
        }

        NodeList Transactions(IEnumerable<Node> tickets)
        {
            return new NodeList("tns:SOAPDACnorverexTransaction", tickets.GroupBy(t => t.I("transactionId")).Select(g =>
            {
                Node first = g.First();
                int total = g.Sum(t => t.Nodes("seatList").Sum(s => s.I("totalAmountCents")));
                Node payment = new Node("SOAPDACnorverexPaymentMethod").Set("id", first.I("paymentPlatform")).Set("amount", total);
                return new Node("SOAPDACnorverexTransaction").Set("id", g.Key).Set("dateOfPurchase", first.S("dateOfPurchase"))
                    .Set("totalAmount", total).Set("currencyCode", "EUR").Set("saleChannelId", first.I("salesChannelId"))
                    .Set("distributionMethod", first.I("distributionMethod"))
                    .Set("customer", users.ContainsKey(first.I("userId")) ? users[first.I("userId")].Copy() : null)
                    .Set("paymentMethodList", new NodeList("tns:SOAPDACnorverexPaymentMethod", new object[] { payment }))
                    .Set("ticketList", new NodeList("tns:SOAPDACnorverexTicket", g));
            }));
        }
    }
}
