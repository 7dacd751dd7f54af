/*
 * Runs NorverexManager3A's partner jobs against a SyncWorld, which owns the database and the
 * partner event service and is disposed at the end of each test. A typical test first calls w.Send
 * to place a performance and its seats at the partner, then queues partner sales with w.Sales. It
 * then builds a fresh manager, calls the matching Init method, adds performance or pack parameters
 * and runs one job: transmission, receive (rapatriement) or release (liberation). Results are read
 * back in two ways: through partner service queries obtained from w.Event with a session, and
 * through SQL counts on local tables. The Collection attribute keeps these tests from running in
 * parallel with any other class in the same xUnit collection.
 */
using System;
using System.Linq;
using Norvatro.Norverex.BilletterieExterne;
using Norvatro.Norverex.BilletterieExterne.Interfaces;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;
using Xunit;

namespace Norvatro.Tests.Sync
{
    /// <summary>
    /// The partner sync jobs of NorverexManager3A, run as the host runs them, on MariaDB and the
    /// partner services stand-in.
    /// </summary>
    [Collection("Sync")]
    public class SyncTests
    {
        /// <summary>
        /// After Send the partner knows one event, one venue and one date, each by partner id "1",
        /// with a single price quota of 4. Locally the same four seats are marked in a reservation
        /// named 'Norverex session'.
        /// </summary>
        [Fact]
        public void SendHoldsPerformanceAtPartnerAndSeatsLocally()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send(), string.Join("\n", w.Logs));

                string session;
                SOAPDENorverexEventService ws = w.Event(out session);
                Assert.Single(ws.getEventIdentifiersFromPartnerIds(session, new[] { "1" }));
                Assert.Equal("1", ws.getAllVenues(session).Single().id.partnerId);
                SOAPDEDateIdentifier date = ws.getDateIdentifiersFromPartnerIds(session, new[] { "1" }).Single();
                SOAPDEPriceQuota quota = ws.getPriceQuotasByDateIds(session, new[] { date }).Single();
                Assert.Equal("1-1-1-1", quota.priceId.partnerId);
                Assert.Equal(4, quota.quota);
                SOAPDEBlockIdentifier floor = new SOAPDEBlockIdentifier { partnerId = "1", partSalleId = "1" };
                // Seats 1 to 5 of row A on block "1", one more than the quota. Only A-1 to A-4
                // come back as conflicts.
                SOAPDESeatIdentifier[] seats = "12345".Select(n => new SOAPDESeatIdentifier { blockId = floor, rowId = "A", seatNum = n.ToString() }).ToArray();
                SOAPDEAllotmentResult held = ws.addAllotment(session, new SOAPDEAllotment { dateId = date, priceIds = new[] { quota.priceId }, seats = seats }).Single();
                // Sorting makes the comparison independent of the order the service returns the
                // seats in.
                Assert.Equal(new[] { "A-1", "A-2", "A-3", "A-4" }, held.seatsInConflicts.Select(x => x.id.rowId + "-" + x.id.seatNum).OrderBy(x => x).ToArray());

                Assert.Equal(4, w.Count("SELECT COUNT(*) FROM PLACE_REPRESENTATION WHERE STATUT_PLACE = 7"));
                Assert.Equal(4, w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION LR JOIN RESERVATION R ON R.CLE_RESERVATION = LR.CLE_RESERVATION " +
                    "WHERE LR.STATUT_LIGNERESERVATION = 6 AND R.STATUT_RESA = 'T' AND R.NOM_RESERVATION = 'Norverex session'"));
            }
        }

        /// <summary>
        /// Two sales under transaction 500 (tickets BC1 and BC2) become one reservation with two
        /// lines at price 20. They also produce one client, two issued tickets, two access rows and
        /// at least one cash movement. The receive cursor in SYNCDATA (TYPE_SYNC 1) moves to within
        /// the last five minutes.
        /// </summary>
        [Fact]
        public void ReceiveIntegratesSalesAndMovesCursor()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                // The site's LIMITE_RAPATRIEMENT is cleared before this receive.
                w.Exec("UPDATE SITE SET LIMITE_RAPATRIEMENT = NULL");
                w.Sales(SyncWorld.Sale(500, "BC1", 1), SyncWorld.Sale(500, "BC2", 2));
                NorverexManager3A m = w.Manager();
                m.InitRapatriement(w.ConnectionString, 0, SyncWorld.UserKey, true, false);
                m.RapatrierVentesGlobal(100);
                // Receive reports success through bRapatriementSucces, not through a return value.
                // The logs are shown when it is false.
                Assert.True(m.bRapatriementSucces, string.Join("\n", w.Logs));

                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM RESERVATION WHERE NUM_TRANSACTION = '500'"));
                Assert.Equal(2, w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION LR JOIN RESERVATION R ON R.CLE_RESERVATION = LR.CLE_RESERVATION WHERE R.NUM_TRANSACTION = '500' AND LR.PRIX_EURO = 20"));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM CLIENT WHERE NOM_CLIENT = 'MARTIN'"));
                Assert.Equal(2, w.Count("SELECT COUNT(*) FROM BILLET_EDITE WHERE NUM_BILLET_EXTERIEUR IN ('BC1', 'BC2')"));
                Assert.Equal(2, w.Count("SELECT COUNT(*) FROM NOMBREACCES_BILLET"));
                Assert.True(w.Count("SELECT COUNT(*) FROM MOUVEMENT_CAISSE") > 0);
                // Two lines remain at status 6, where Send left four.
                Assert.Equal(2, w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION WHERE STATUT_LIGNERESERVATION = 6"));
                Assert.True(Convert.ToDateTime(w.Scalar("SELECT DATE_SYNC FROM SYNCDATA WHERE TYPE_SYNC = 1")) > DateTime.Now.AddMinutes(-5));
            }
        }

        /// <summary>
        /// Release uses a new manager after a successful receive on this one, and the selected
        /// performance is given with AddParametreSeance. Afterwards the partner allotment on block
        /// "1" is empty, and a null reply also counts as empty. Three seats are back at status 0,
        /// no 'T' reservation remains, and ticket BC1 keeps its reservation line.
        /// </summary>
        [Fact]
        public void ReleaseAfterReceiveFreesAllotmentAndSeats()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                NorverexManager3A m = w.Manager();
                m.InitRapatriement(w.ConnectionString, 0, SyncWorld.UserKey, true, false);
                m.RapatrierVentesGlobal(100);
                m.InitLiberation(w.ConnectionString, 0, SyncWorld.UserKey);
                m.AddParametreSeance("1", "1", "1");
                Assert.True(m.liberer(), string.Join("\n", w.Logs));

                string session;
                SOAPDENorverexEventService ws = w.Event(out session);
                SOAPDEDateIdentifier date = ws.getDateIdentifiersFromPartnerIds(session, new[] { "1" }).Single();
                SOAPDEBlockIdentifier[] floor = { new SOAPDEBlockIdentifier { partnerId = "1", partSalleId = "1" } };
                Assert.Empty(ws.delAllotment(session, new SOAPDEAllotment { dateId = date, blockIds = floor }, null) ?? new SOAPDEAllotmentResult[0]);
                Assert.Equal(new DateTime(2030, 3, 1, 20, 0, 0), Convert.ToDateTime(w.Scalar("SELECT VEL_DATE_FIN_VENTE FROM REPRESENTATION WHERE CLE_REPRESENTATION = 1")));
                Assert.Equal(3, w.Count("SELECT COUNT(*) FROM PLACE_REPRESENTATION WHERE STATUT_PLACE = 0"));
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM RESERVATION WHERE STATUT_RESA = 'T'"));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION LR JOIN BILLET_EDITE B ON B.CLE_LIGNE_RESERVATION = LR.CLE_LIGNERESERVATION WHERE B.NUM_BILLET_EXTERIEUR = 'BC1'"));
            }
        }

        /// <summary>
        /// With no receive run on this manager, liberer returns false and all four seats stay at
        /// status 7.
        /// </summary>
        [Fact]
        public void ReleaseRefusedWithoutSuccessfulReceive()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                NorverexManager3A m = w.Manager();
                m.InitLiberation(w.ConnectionString, 0, SyncWorld.UserKey);
                m.AddParametreSeance("1", "1", "1");
                Assert.False(m.liberer());
                Assert.Equal(4, w.Count("SELECT COUNT(*) FROM PLACE_REPRESENTATION WHERE STATUT_PLACE = 7"));
            }
        }

        [Fact]
        public void AboSendsPackWithItsLine()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                NorverexManager3A m = w.Manager();
                m.InitTransmission(w.ConnectionString, 0, SyncWorld.UserKey, false);
                m.AddParametreAbo("1", "2");
                m.AddParametreAbo("1", "1");
                Assert.True(m.SendAbonnement(), string.Join("\n", w.Logs));

                string session;
                SOAPDENorverexEventService ws = w.Event(out session);
                SOAPDEPackDate packDate = ws.getPackDates(session).Single();
                Assert.Equal("1", packDate.packId.partnerId);
                Assert.Equal("1", packDate.dateId.partnerId);
                Assert.Equal(1, w.Count("SELECT STATUT_NORVEREX FROM FORMULE_ABO WHERE CLE_FORMULEABO = 1"));
            }
        }

        /// <summary>
        /// Each wrong row breaks one of the two passwords in PARAM_NORVEREX. The check is true only
        /// when both services accept the login. The column name comes from the test data.
        /// </summary>
        [Theory]
        [InlineData(null, true)]
        [InlineData("PWD_TRANSMISSION", false)]
        [InlineData("PWD_RAPATRIEMENT", false)]
        public void CheckTellsWhetherBothServicesAcceptTheLogin(string wrongPassword, bool expected)
        {
            using (SyncWorld w = new SyncWorld())
            {
                if (wrongPassword != null) w.Exec("UPDATE PARAM_NORVEREX SET " + wrongPassword + " = 'wrong'");
                NorverexManager3A m = w.Manager();
                m.InitManager(w.ConnectionString, 0, SyncWorld.UserKey);
                Assert.Equal(expected, m.CheckWebServiceConnection(w.ConnectionString, 0));
            }
        }

        /// <summary>Receives with a new manager, as the host does.</summary>
        static NorverexManager3A Receive(SyncWorld w)
        {
            NorverexManager3A m = w.Manager();
            m.InitRapatriement(w.ConnectionString, 0, SyncWorld.UserKey, true, false);
            m.RapatrierVentesGlobal(100);
            return m;
        }

        /// <summary>The show, then its pack (formula 1, category 2), sent to the partner.</summary>
        static void SendPack(SyncWorld w)
        {
            Assert.True(w.Send());
            NorverexManager3A m = w.Manager();
            m.InitTransmission(w.ConnectionString, 0, SyncWorld.UserKey, false);
            m.AddParametreAbo("1", "2");
            Assert.True(m.SendAbonnement());
        }

        /// <summary>
        /// The second sale carries an extra field 9, and that makes the whole receive fail. Neither
        /// transaction 500 nor 501 is stored, and no tickets or payments are written. The four
        /// status-6 lines from Send are untouched and the cursor keeps its initial value, so the
        /// valid sale is rolled back too.
        /// </summary>
        [Fact]
        public void ReceiveOfUnknownWithdrawalModeRollsBack()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1), SyncWorld.Sale(501, "BC2", 2, 9));
                Assert.False(Receive(w).bRapatriementSucces);
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM RESERVATION WHERE NUM_TRANSACTION IN ('500', '501')"));
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM BILLET_EDITE"));
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM ENCAISSEMENT"));
                Assert.Equal(4, w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION WHERE STATUT_LIGNERESERVATION = 6"));
                Assert.Equal(new DateTime(2026, 1, 1), Convert.ToDateTime(w.Scalar("SELECT DATE_SYNC FROM SYNCDATA WHERE TYPE_SYNC = 1")));
            }
        }

        /// <summary>
        /// With no cursor row, receive fails, integrates nothing and does not create the row.
        /// </summary>
        [Fact]
        public void ReceiveRefusedWhileCursorIsUnset()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Exec("DELETE FROM SYNCDATA");
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                Assert.False(Receive(w).bRapatriementSucces);
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM RESERVATION WHERE NUM_TRANSACTION = '500'"));
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM SYNCDATA"));
            }
        }

        /// <summary>
        /// The cancel line is stamped one second ahead. The two-second sleep puts that stamp in the
        /// past before the second receive, which must then put BC1's line at status 2.
        /// </summary>
        [Fact]
        public void SecondReceiveCancelsDeletedSale()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                Assert.True(Receive(w).bRapatriementSucces);

                w.Sales(SyncWorld.Sale(500, "BC1", 1), "cancel;500;" + DateTime.Now.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss"));
                System.Threading.Thread.Sleep(2000);
                Assert.True(Receive(w).bRapatriementSucces, string.Join("\n", w.Logs));
                Assert.True(1 == w.Count("SELECT COUNT(*) FROM LIGNE_RESERVATION LR JOIN BILLET_EDITE B ON B.CLE_LIGNE_RESERVATION = LR.CLE_LIGNERESERVATION WHERE B.NUM_BILLET_EXTERIEUR = 'BC1' AND LR.STATUT_LIGNERESERVATION = 2"), string.Join("\n", w.Logs));
            }
        }

        /// <summary>
        /// Rewinding the cursor makes the partner return the same sale again. It must still leave
        /// one reservation and one ticket.
        /// </summary>
        [Fact]
        public void TicketReceivedTwiceIsIntegratedOnce()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                Assert.True(Receive(w).bRapatriementSucces);
                w.Exec("UPDATE SYNCDATA SET DATE_SYNC = '2026-01-01'");
                Assert.True(Receive(w).bRapatriementSucces, string.Join("\n", w.Logs));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM RESERVATION WHERE NUM_TRANSACTION = '500'"));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM BILLET_EDITE"));
            }
        }

        /// <summary>
        /// The factory keeps one manager per Initialise, returning the same instance on each call,
        /// and that manager performs a receive. For ManagerSS, GetNorverexManager throws exactly
        /// Exception. The last call restores Manager3A, because factory state set through static
        /// calls outlives this test.
        /// </summary>
        [Fact]
        public void FactoryGivesOneManagerThatReceives()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                NorverexManagerFactory.Initialise(SolutionType.Manager3A);
                INorverexManager m = NorverexManagerFactory.GetNorverexManager();
                Assert.Same(m, NorverexManagerFactory.GetNorverexManager());
                m.InitRapatriement(w.ConnectionString, 0, SyncWorld.UserKey, true, false);
                m.RapatrierVentesGlobal(100);
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM BILLET_EDITE WHERE NUM_BILLET_EXTERIEUR = 'BC1'"));
                NorverexManagerFactory.Initialise(SolutionType.ManagerSS);
                Assert.Throws<Exception>(() => NorverexManagerFactory.GetNorverexManager());
                NorverexManagerFactory.Initialise(SolutionType.Manager3A);
            }
        }

        /// <summary>
        /// Adds a second show on hall 2 with performance 2, a price with category 1 and seat A-1,
        /// then sends both performances in one SendContingent. The partner keeps performance 2's
        /// start and sales-end times with seconds appended. The driver cache holds two distinct
        /// partner ids for the price groups. A seat held on block part "2" is reported on part "2",
        /// so the two venues stay apart.
        /// </summary>
        [Fact]
        public void SendOfTwoShowsKeepsTheirDatesPriceGroupsAndVenues()
        {
            using (SyncWorld w = new SyncWorld())
            {
                w.Exec(@"INSERT INTO SPECTACLE (CLE_SPECTACLE, NOM_SPECTACLE, TVA_DEPART) VALUES (2, 'Theatre', 5.5);
INSERT INTO SALLE (CLE_SALLE, NOM_SALLE, ADRESSE_SALLE, CODE_POSTAL_SALLE, VILLE_SALLE, TYPE_SALLE) VALUES (2, 'Petite salle', '2 place du Theatre', '75001', 'Paris', 0);
INSERT INTO REPRESENTATION (CLE_REPRESENTATION, CLE_SPECTACLE, CLESALLE, LIBELLE_REPRESENTATION, DATE_REPRESENTATION, HEURE_REPRESENTATION, HEURE_FIN, STATUT_REPRESENTATION, VEL_DATE_DEBUT_VENTE, VEL_DATE_FIN_VENTE)
  VALUES (2, 2, 2, 'Piece', '2031-05-02', '20:30', '22:30', 0, '2026-01-01 09:00', '2031-05-02 20:00');
INSERT INTO TARIF_REPRESENTATION (CLE_TARIF_REPRESENTATION, CLE_REPRESENTATION, CLE_CAT_TARIF, CLE_SERIE, PRIX_EURO, DROIT_GARDE_EURO, INTERFACE, WEB) VALUES (3, 2, 1, 1, 25, 1, 1, 0);
INSERT INTO PLAN_PLACE (CLE_PLACE) VALUES (5);
INSERT INTO PLACE_REPRESENTATION (CLE_PLACE, CLE_REPRESENTATION, CLE_ETAGE, NUM_PLACE, ZONE, CLE_SERIE, LIBELLE_SERIE, CLE_CONTINGENT, LIBELLE_CONTINGENT, STATUT_PLACE)
  VALUES (5, 2, 1, 'A-1', 'Z1', 1, 'Serie 1', 1, 'Partenaire', 0);");
                NorverexManager3A m = w.Manager();
                m.InitTransmission(w.ConnectionString, 0, SyncWorld.UserKey, false);
                m.AddParametreSeance("1", "1", "1");
                m.AddParametreSeance("2", "2", "1");
                Assert.True(m.SendContingent(), string.Join("\n", w.Logs));

                string session;
                SOAPDENorverexEventService ws = w.Event(out session);
                SOAPDEDateIdentifier dateId = ws.getDateIdentifiersFromPartnerIds(session, new[] { "2" }).Single();
                SOAPDEDate date = ws.getDate(session, dateId);
                Assert.Equal("2031-05-02 20:30:00|2031-05-02 20:00:00", date.startDate + "|" + date.salesEndDate);
                Assert.Equal(2, m.Driver.dicCatTarifCache.Values.Select(g => g.norverexId).Distinct().Count());
                SOAPDESeatIdentifier seat = new SOAPDESeatIdentifier { blockId = new SOAPDEBlockIdentifier { partnerId = "1", partSalleId = "2" }, rowId = "A", seatNum = "1" };
                SOAPDESeat held = ws.addAllotment(session, new SOAPDEAllotment { dateId = dateId, seats = new[] { seat } }).Single().seatsInConflicts.Single();
                Assert.Equal("2", held.id.blockId.partSalleId);
            }
        }

        /// <summary>
        /// Client accounts are switched on, and transaction 600 holds a pack line (PK1) and a seat
        /// ticket (BC1). Receiving it twice, with the cursor rewound in between, must leave one
        /// client-account movement tied to a subscription. It must also leave no payment without a
        /// cash-movement link.
        /// </summary>
        [Fact]
        public void PackReceivedTwiceIsPaidAndDebitedOnce()
        {
            using (SyncWorld w = new SyncWorld())
            {
                SendPack(w);
                w.Exec("UPDATE SITE SET UTILISE_COMPTECLIENT = 1");
                w.Sales("sale;600;1;{at};7;3;1;2;PK1;1;;;2-1-1-2;1500;1;1", "sale;600;1;{at};7;3;1;2;BC1;1;A;1;2-1-1-2;1500;1;1");
                Assert.True(Receive(w).bRapatriementSucces, string.Join("\n", w.Logs));
                w.Exec("UPDATE SYNCDATA SET DATE_SYNC = '2026-01-01'");
                Assert.True(Receive(w).bRapatriementSucces, string.Join("\n", w.Logs));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM MVT_COMPTE_CLIENT WHERE CLE_ABONNEMENT <> 0"));
                Assert.Equal(0, w.Count("SELECT COUNT(*) FROM ENCAISSEMENT E LEFT JOIN ENC_CAISSE EC ON EC.CLE_ENCAISSEMENT = E.CLE_ENCAISSEMENT WHERE EC.CLE_MVTCAISSE IS NULL"));
            }
        }

        /// <summary>
        /// After the pack is sent, a plain ticket sale on its performance is still integrated as
        /// one issued ticket.
        /// </summary>
        [Fact]
        public void ReceiveIntegratesSaleOnSubscriptionPerformance()
        {
            using (SyncWorld w = new SyncWorld())
            {
                SendPack(w);
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                Assert.True(Receive(w).bRapatriementSucces, string.Join("\n", w.Logs));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM BILLET_EDITE WHERE NUM_BILLET_EXTERIEUR = 'BC1'"));
            }
        }

        /// <summary>
        /// An unnumbered hall (TYPE_SALLE 1, empty seat numbers) is sent as a quota of 4. The four
        /// places are still marked at status 7 locally.
        /// </summary>
        [Fact]
        public void SendUnnumberedSendsQuantityAsQuota()
        {
            using (SyncWorld w = new SyncWorld())
            {
                w.Exec("UPDATE SALLE SET TYPE_SALLE = 1; UPDATE PLACE_REPRESENTATION SET NUM_PLACE = ''");
                Assert.True(w.Send(), string.Join("\n", w.Logs));

                string session;
                SOAPDENorverexEventService ws = w.Event(out session);
                SOAPDEDateIdentifier date = ws.getDateIdentifiersFromPartnerIds(session, new[] { "1" }).Single();
                Assert.Equal(4, ws.getPriceQuotasByDateIds(session, new[] { date }).Single().quota);
                Assert.Equal(4, w.Count("SELECT COUNT(*) FROM PLACE_REPRESENTATION WHERE STATUT_PLACE = 7"));
            }
        }

        /// <summary>
        /// RapatrierVentes, unlike RapatrierVentesGlobal, receives only the performances added with
        /// AddParametreSeance. It also stamps DATE_DERNIER_RAPATRIEMENT on them.
        /// </summary>
        [Fact]
        public void ReceiveOfSelectedPerformancesIntegratesTheirSales()
        {
            using (SyncWorld w = new SyncWorld())
            {
                Assert.True(w.Send());
                w.Sales(SyncWorld.Sale(500, "BC1", 1));
                NorverexManager3A m = w.Manager();
                m.InitRapatriement(w.ConnectionString, 0, SyncWorld.UserKey, true, false);
                m.AddParametreSeance("1", "1", "1");
                m.RapatrierVentes();
                Assert.True(m.bRapatriementSucces, string.Join("\n", w.Logs));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM BILLET_EDITE WHERE NUM_BILLET_EXTERIEUR = 'BC1'"));
                Assert.Equal(1, w.Count("SELECT COUNT(*) FROM REPRESENTATION WHERE DATE_DERNIER_RAPATRIEMENT IS NOT NULL"));
            }
        }
    }
}
