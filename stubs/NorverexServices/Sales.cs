// Stand-in of the partner's services (stubs/NorverexServices): the sales made on the partner's side,
// read from the data file named at start (read again when it changes). One record a line, fields
// separated by ';', '#' starts a comment:
//   user;ID;CIVILITY_ID;LAST_NAME;FIRST_NAME;EMAIL;ADDRESS;ZIP_CODE;CITY;COUNTRY_ID
//   sale;TRANSACTION_ID;DATE;PURCHASED_AT;USER_ID;CHANNEL_ID;DISTRIBUTION_METHOD;PAYMENT_PLATFORM;BARCODE;BLOCK;ROW;NUMBER;PRICE;AMOUNT_CENTS[;PACK_ID;PACK_TICKET_ID]
//   cancel;TRANSACTION_ID;CANCELLED_AT
// DATE, PRICE and BLOCK are the back office's own ids (partnerId) of the performance, the price and
// the block; ROW and NUMBER are empty for an unnumbered seat. Each sale line is one ticket of one
// seat, its id the line's rank among the sales; a cancel line deletes (refunds) all tickets of a
// transaction after their sale: isDeleted with its date, as the partner reports a cancelled sale.
// Dates are written yyyy-MM-dd HH:mm:ss.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace NorverexServices
{
    public class Sale
    {
        public int Id, TransactionId, UserId, ChannelId, DistributionMethod, PaymentPlatform, AmountCents, PackId, PackTicketId;
        public string DatePartnerId, DateOfPurchase, DateOfDelete = string.Empty, Barcode, Block, Row, Number, PricePartnerId;
        public bool Cancelled { get { return DateOfDelete != string.Empty; } }
    }

    public partial class Partner
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        readonly string salesFile;
        DateTime salesRead = DateTime.MinValue;
        List<Sale> sales = new List<Sale>();
        Dictionary<int, Node> users = new Dictionary<int, Node>();

        public static DateTime ParseDate(string s, DateTime byDefault)
        {
            DateTime d;
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : byDefault;
        }

        List<Sale> Sales()
        {
            DateTime stamp = File.Exists(salesFile) ? File.GetLastWriteTimeUtc(salesFile) : DateTime.MinValue;
            if (stamp == salesRead) return sales;
            salesRead = stamp;
            sales = new List<Sale>();
            users = new Dictionary<int, Node>();
            if (stamp == DateTime.MinValue) return sales;
            foreach (string line in File.ReadAllLines(salesFile))
            {
                string[] f = line.Split('#')[0].Split(';').Select(x => x.Trim()).ToArray();
                Func<int, int> i = k => k < f.Length && f[k] != string.Empty ? int.Parse(f[k]) : 0;
                switch (f[0])
                {
                    case "user":
                        users[i(1)] = new Node("SOAPDACnorverexUser").Set("id", i(1)).Set("civilityId", i(2)).Set("lastName", f[3]).Set("firstName", f[4])
                            .Set("email", f[5]).Set("address", f[6]).Set("zipCode", f[7]).Set("city", f[8]).Set("countryId", i(9))
                            .Set("isAboNewsletter", false).Set("optin1", false).Set("optin2", false);
                        break;
                    case "sale":
                        sales.Add(new Sale
                        {
                            Id = sales.Count + 1, TransactionId = i(1), DatePartnerId = f[2], DateOfPurchase = f[3], UserId = i(4), ChannelId = i(5),
                            DistributionMethod = i(6), PaymentPlatform = i(7), Barcode = f[8], Block = f[9], Row = f[10], Number = f[11],
                            PricePartnerId = f[12], AmountCents = i(13), PackId = i(14), PackTicketId = i(15)
                        });
                        break;
                    case "cancel":
                        foreach (Sale s in sales.Where(s => s.TransactionId == i(1))) s.DateOfDelete = f[2];
                        break;
                }
            }
            return sales;
        }

        /// <summary>Sales of a date held here, not cancelled.</summary>
        IEnumerable<Sale> SalesOf(Node date)
        {
            return Sales().Where(s => !s.Cancelled && s.DatePartnerId == date.N("id").S("partnerId"));
        }
    }
}
