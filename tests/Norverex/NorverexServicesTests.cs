using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web.Services.Protocols;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;
using NorverexServices;
using Xunit;

namespace Norvatro.Tests.Norverex
{
    /// <summary>Starts the partner services stand-in on a free port with a sales data file.</summary>
    public class NorverexServicesFixture : IDisposable
    {
        public const string Login = "norvatro", Password = "secret";
        public readonly string BaseUrl;
        readonly NorverexServer server;
        readonly string salesFile = Path.GetTempFileName();

        public NorverexServicesFixture()
        {
            File.WriteAllLines(salesFile, new[]
            {
                "# sales made on the partner's side",
                "user;7;1;Martin;Anne;anne@example.org;1 rue des Lilas;75001;Paris;1",
                "channel;3;Internet",
                "sale;500;S-AC;2026-12-01 10:00:00;7;3;1;2;BC1;E1;A;1;T-AC;2500",
                "sale;500;S-AC;2026-12-01 10:00:00;7;3;1;2;BC2;E1;A;2;T-AC;2500",
                "sale;501;S-AC;2026-12-03 09:30:00;7;3;1;2;BC3;E1;A;3;T-AC;2500",
                "cancel;501;2026-12-04 12:00:00",
                "sale;600;S-DEL;2026-12-01 10:00:00;7;3;1;2;BC4;E1;B;1;T-DEL;3000",
                "sale;601;S-DEL;2026-12-05 10:00:00;7;3;1;2;BC5;E1;B;2;T-DEL;3000",
                "sale;602;S-DEL;2026-12-06 10:00:00;7;3;1;2;BC6;E1;;;T-DEL;3000",
            });
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new NorverexServer(port, Login, Password, salesFile);
            BaseUrl = "http://localhost:" + port;
        }

        public SOAPDENorverexEventService Event()
        {
            return new SOAPDENorverexEventService { Url = BaseUrl + NorverexServer.EventPath };
        }

        public SOAPDACnorverexAccessControlService AccessControl()
        {
            return new SOAPDACnorverexAccessControlService { Url = BaseUrl + NorverexServer.AccessControlPath };
        }

        public void Dispose()
        {
            server.Dispose();
            File.Delete(salesFile);
        }
    }

    public class NorverexServicesTests : IClassFixture<NorverexServicesFixture>
    {
        readonly NorverexServicesFixture fx;
        readonly SOAPDENorverexEventService ev;
        readonly string session;

        public NorverexServicesTests(NorverexServicesFixture fx)
        {
            this.fx = fx;
            ev = fx.Event();
            session = ev.connect(NorverexServicesFixture.Login, NorverexServicesFixture.Password, null);
        }

        /// <summary>Sends a venue, an event, a price group, a price and a performance keyed by key, as the driver does.</summary>
        SOAPDEDateIdentifier SendPerformance(string key, out SOAPDEPriceIdentifier price)
        {
            SOAPDEVenueIdentifier venue = ev.addVenue(session, new SOAPDEVenue { id = new SOAPDEVenueIdentifier { partnerId = "V-" + key }, name = "Salle " + key, capacity = 100,
                blocks = new[] { new SOAPDEBlock { id = new SOAPDEBlockIdentifier { partnerId = "E1" }, name = "Orchestre" } } });
            SOAPDEEventIdentifier evt = ev.addEvent(session, new SOAPDEEvent { id = new SOAPDEEventIdentifier { partnerId = "M-" + key }, name = "Concert " + key });
            SOAPDEPriceGroupIdentifier group = ev.addPriceGroup(session, new SOAPDEPriceGroup { id = new SOAPDEPriceGroupIdentifier { partnerId = "G-" + key }, eventId = evt, name = "Cat 1" });
            price = ev.addPrice(session, new SOAPDEPrice { id = new SOAPDEPriceIdentifier { partnerId = "T-" + key }, eventId = evt, priceGroupId = group, name = "Plein", amountCents = 2500 });
            return ev.addDate(session, new SOAPDEDate
            {
                id = new SOAPDEDateIdentifier { partnerId = "S-" + key }, eventId = evt, venueId = venue, isPlaced = true,
                startDate = "2026-12-20 20:30:00", salesStartDate = "2026-11-01 00:00:00", salesEndDate = "2026-12-20 20:00:00",
                priceQuotas = new[] { new SOAPDEPriceQuota { priceId = price, quota = 10 } }
            });
        }

        SOAPDEAllotment Allotment(SOAPDEDateIdentifier date, SOAPDEPriceIdentifier price, string row, params string[] numbers)
        {
            return new SOAPDEAllotment
            {
                dateId = date, priceIds = new[] { price },
                seats = numbers.Select(n => new SOAPDESeatIdentifier { blockId = new SOAPDEBlockIdentifier { partnerId = "E1" }, rowId = row, seatNum = n }).ToArray()
            };
        }

        [Theory]
        [InlineData(NorverexServicesFixture.Password, true)]
        [InlineData("wrong", false)]
        public void Connect_checks_the_login_and_password(string password, bool accepted)
        {
            Assert.Equal(accepted, !string.IsNullOrEmpty(fx.Event().connect(NorverexServicesFixture.Login, password, null)));
            Assert.Equal(accepted, !string.IsNullOrEmpty(fx.AccessControl().connect(NorverexServicesFixture.Login, password)));
        }

        [Fact]
        public void A_call_outside_an_open_session_is_refused()
        {
            string closed = fx.Event().connect(NorverexServicesFixture.Login, NorverexServicesFixture.Password, null);
            fx.Event().disconnect(closed);
            Assert.ThrowsAny<SoapException>(() => ev.getAllVenues(closed));
            Assert.ThrowsAny<SoapException>(() => fx.AccessControl().getNorverexUserList("none", new[] { 7 }));
        }

        [Fact]
        public void Venue_event_price_date_and_allotment_are_read_back()
        {
            SOAPDEPriceIdentifier price;
            SOAPDEDateIdentifier date = SendPerformance("RT", out price);

            SOAPDEVenue venue = ev.getAllVenues(session).Single(v => v.id.partnerId == "V-RT");
            Assert.Equal("Salle RT", ev.getVenue(session, new SOAPDEVenueIdentifier { norverexId = venue.id.norverexId }).name);
            SOAPDEBlock block = ev.getBlocksPerVenueId(session, venue.id).Single();
            Assert.Equal(new[] { "E1", "V-RT" }, new[] { block.id.partnerId, block.id.partSalleId });
            Assert.Equal(block.blockGroupId.norverexId, ev.getBlockGroupsPerVenueId(session, venue.id).Single().id.norverexId);
            Assert.Equal(venue.id.norverexId, ev.addVenue(session, new SOAPDEVenue { id = new SOAPDEVenueIdentifier { partnerId = "V-RT" }, name = "Salle RT bis" }).norverexId);
            Assert.Equal(block.id.norverexId, ev.getBlocksPerVenueId(session, venue.id).Single().id.norverexId);

            Assert.Equal("M-RT", ev.getEventIdentifiersFromPartnerIds(session, new[] { "M-RT", "unknown" }).Single().partnerId);
            Assert.Equal(price.norverexId, ev.getPriceByPartnerId(session, "T-RT").norverexId);
            Assert.Equal(date.norverexId, ev.getDateIdentifiersFromPartnerIds(session, new[] { "S-RT" }).Single().norverexId);
            Assert.Equal("S-RT", ev.restoreDateIdentifier(session, new SOAPDEDateIdentifier { accessControlId = date.accessControlId }).partnerId);
            SOAPDEDate back = ev.getDate(session, date);
            Assert.Equal(new[] { "2026-11-01 00:00:00", "V-RT" }, new[] { back.salesStartDate, back.venueId.partnerId });
            Assert.Equal(10, ev.getPriceQuotasByDateIds(session, new[] { date }).Single(q => q.priceId.partnerId == "T-RT").quota);

            SOAPDEAllotmentResult taken = ev.addAllotment(session, Allotment(date, price, "C", "1", "2")).Single();
            Assert.Equal(2, taken.nbSeats);
            Assert.Equal(new[] { "C-1", "C-2" }, ev.getAllotment(session, new SOAPDEAllotment { dateId = date }).Select(s => s.id.rowId + "-" + s.id.seatNum).OrderBy(s => s));

            SOAPDEAllotmentResult again = ev.addAllotment(session, Allotment(date, price, "C", "2", "3")).Single();
            Assert.Equal(1, again.nbSeats);
            Assert.Equal("2", again.seatsInConflicts.Single().id.seatNum);
        }

        [Fact]
        public void Deleting_an_allotment_frees_its_seats_and_reports_those_sold_since_the_last_repatriation()
        {
            SOAPDEPriceIdentifier price;
            SOAPDEDateIdentifier date = SendPerformance("DEL", out price);
            ev.addAllotment(session, Allotment(date, price, "B", "1", "2", "3"));
            SOAPDEBlockIdentifier[] block = { new SOAPDEBlockIdentifier { partnerId = "E1", partSalleId = "V-DEL" } };

            SOAPDEAllotmentResult seats = ev.delAllotment(session, new SOAPDEAllotment { dateId = date, priceIds = new[] { price }, blockIds = block }, "2026-12-02 00:00:00").Single();
            Assert.Equal(new[] { 1, 2, 1 }, new[] { seats.nbSeats, seats.nbSeatsSold, seats.nbSeatsInConflicts });
            Assert.Equal("B-2", seats.seatsInConflicts.Select(s => s.id.rowId + "-" + s.id.seatNum).Single());
            Assert.Empty(ev.getAllotment(session, new SOAPDEAllotment { dateId = date }));

            SOAPDEAllotmentResult quota = ev.delAllotment(session, new SOAPDEAllotment { dateId = date, priceIds = new[] { price } }, "2026-12-05 12:00:00").Single();
            Assert.Equal(new[] { 9, 1, 1 }, new[] { quota.nbSeats, quota.nbSeatsSold, quota.nbSeatsInConflicts });
            Assert.Equal(0, ev.getPriceQuotasByDateIds(session, new[] { date }).Single().quota);
            Assert.Empty(ev.delAllotment(session, new SOAPDEAllotment { dateId = date, priceIds = new[] { price } }, null));
            Assert.Equal(3, ev.addAllotment(session, Allotment(date, price, "B", "1", "2", "3")).Single().nbSeats);
        }

        [Fact]
        public void A_pack_gives_the_dates_of_its_lines()
        {
            SOAPDEPriceIdentifier price;
            SOAPDEDateIdentifier date = SendPerformance("PK", out price);
            SOAPDEPackLineValue value = new SOAPDEPackLineValue { eventId = new SOAPDEEventIdentifier { partnerId = "M-PK" }, dateId = new SOAPDEDateIdentifier { partnerId = "S-PK" } };
            SOAPDEPackIdentifier pack = ev.addPack(session, new SOAPDEPack { id = new SOAPDEPackIdentifier { partnerId = "42" }, name = "Abonnement",
                lines = new[] { new SOAPDEPackLine { partnerId = "L1", position = 1, values = new[] { value }, priceIds = new[] { price } } } });

            SOAPDEPackDate packDate = ev.getPackDates(session).Single(p => p.packId.partnerId == "42");
            Assert.Equal(new[] { pack.norverexId, date.accessControlId }, new[] { packDate.packId.norverexId, packDate.dateId.accessControlId });
        }

        [Fact]
        public void Tickets_users_and_cancelled_transactions_come_from_the_sales_file()
        {
            SOAPDEPriceIdentifier price;
            SOAPDEDateIdentifier date = SendPerformance("AC", out price);
            SOAPDACnorverexAccessControlService ac = fx.AccessControl();
            string acSession = ac.connect(NorverexServicesFixture.Login, NorverexServicesFixture.Password);

            SOAPDACnorverexTicket[] tickets = ac.getNorverexTicketListByDateList(acSession, new[] { date.accessControlId }, "2026-11-30 00:00:00", "2026-12-02 00:00:00", true);
            Assert.Equal(new[] { "BC1", "BC2" }, tickets.Select(t => t.barcode));
            SOAPDACnorverexTicket first = tickets[0];
            Assert.Equal(new object[] { 500, 7, 3, "Anne", "", false }, new object[] { first.transactionId, first.userId, first.salesChannelId, first.firstName, first.dateOfDelete, first.isDeleted });
            Assert.Equal(new object[] { "A", "1", price.norverexId, 2500 }, new object[] { first.seatList[0].row, first.seatList[0].number, first.seatList[0].priceId, first.seatList[0].baseAmountCents });
            Assert.Equal("Paris", ac.getNorverexUserList(acSession, new[] { first.userId }).Single().city);

            SOAPDACnorverexTransaction cancelled = ac.getDeletedNorverexTransactionListByDate(acSession, "2026-12-04 00:00:00", "2026-12-05 00:00:00", true).Single();
            Assert.Equal(501, cancelled.id);
            Assert.True(cancelled.ticketList.Single().isDeleted);
            Assert.Equal("BC3", ac.getDeletedNorverexTicketListByDateList(acSession, new[] { date.accessControlId }, "2026-12-04 00:00:00", null, true).Single().barcode);
        }
    }
}
