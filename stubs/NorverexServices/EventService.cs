// Stand-in of the partner's services (stubs/NorverexServices): the event service. It assigns its own
// ids (norverexId, and accessControlId for dates), keeps venues, events, price groups, prices,
// dates, packs and allotments in memory, and answers from them. An allotment holds numbered seats of
// a date; unnumbered seats are the quotas of its prices sent with the date. Deleting an allotment
// frees them and reports those sold meanwhile (sales come from the data file).
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorverexServices
{
    public partial class Partner
    {
        /// <summary>A numbered seat an allotment holds on a date.</summary>
        class Held
        {
            public Node Date;
            public string Block, Row, Number;
            public List<int> Prices;
        }

        readonly string login, password;
        readonly HashSet<string> eventSessions = new HashSet<string>();
        int nextId = 1, nextAccessControlId = 1001;
        readonly List<Node> venues = new List<Node>(), events = new List<Node>(), priceGroups = new List<Node>(),
            prices = new List<Node>(), dates = new List<Node>(), packs = new List<Node>();
        readonly Dictionary<Node, Node> blockGroups = new Dictionary<Node, Node>();
        readonly List<Held> held = new List<Held>();

        public Partner(string login, string password, string salesFile)
        {
            this.login = login;
            this.password = password;
            this.salesFile = salesFile;
        }

        public object CallEvent(string m, Node a)
        {
            if (m == "connect") return Connect(a, eventSessions);
            if (!eventSessions.Contains(a.S("sessionId") ?? "")) throw new SoapFault("Session inconnue ou fermée");
            return Event(m, a);
        }

        string Connect(Node a, HashSet<string> sessions)
        {
            if (a.S("login") != login || a.S("password") != password) return string.Empty;
            string token = Guid.NewGuid().ToString("N");
            sessions.Add(token);
            return token;
        }

        object Event(string m, Node a)
        {
            switch (m)
            {
                case "disconnect": eventSessions.Remove(a.S("sessionId")); return null;
                case "getDateTime": return DateTime.Now.ToString(DateFormat);
                case "addVenue": return AddVenue(a.N("venue"));
                case "getVenue": return Find(venues, a.N("venueId"));
                case "getAllVenues": return List("SOAPDEVenue", venues);
                case "getBlocksPerVenueId": return Venue(a.N("venueId"))["blocks"];
                case "getBlockGroupsPerVenueId": return List("SOAPDEBlockGroup", new[] { blockGroups[Venue(a.N("venueId"))] });
                case "getBlockPerId": return venues.SelectMany(v => v.Nodes("blocks")).FirstOrDefault(b => SameBlock(b.N("id"), a.N("blockId")));
                case "addEvent": return Upsert(events, a.N("event"), "SOAPDEEventIdentifier");
                case "getEventIdentifiersFromPartnerIds": return Ids("SOAPDEEventIdentifier", events, a.Strings("eventIds"));
                case "addPriceGroup":
                    Node g = a.N("priceGroup");
                    g.Set("eventId", Ref(events, g.N("eventId"), "évènement"));
                    return Upsert(priceGroups, g, "SOAPDEPriceGroupIdentifier");
                case "addPrice": return AddPrice(a.N("price"));
                case "restorePriceIdentifier": return Id(Find(prices, a.N("priceId")));
                case "addDate": return AddDate(a.N("date"));
                case "getDate": return Find(dates, a.N("dateId"));
                case "getDateIdentifiersFromPartnerIds": return Ids("SOAPDEDateIdentifier", dates, a.Strings("dateIds"));
                case "restoreDateIdentifier": return Id(Find(dates, a.N("dateId")));
                case "getPriceQuotasByDateIds": return Quotas(a.Nodes("dateIds").Select(d => Find(dates, Ref(dates, d, "représentation"))));
                case "addAllotment": return List("SOAPDEAllotmentResult", AddAllotment(a.N("allotment")));
                case "delAllotment": return List("SOAPDEAllotmentResult", DelAllotment(a.N("allotment"), ParseDate(a.S("dateOfLastRepatriation"), DateTime.MinValue)));
                case "addPack": return AddPack(a.N("pack"));
                case "getPackDates": return List("SOAPDEPackDate", PackDates());
                default: throw new SoapFault("Opération non prise en charge : " + m);
            }
        }

        #region identifiers
        static bool Same(Node id, Node other)
        {
            if (id == null || other == null) return false;
            if (other.I("norverexId") > 0) return id.I("norverexId") == other.I("norverexId");
            if (!string.IsNullOrEmpty(other.S("partnerId"))) return id.S("partnerId") == other.S("partnerId");
            return other.I("accessControlId") > 0 && id.I("accessControlId") == other.I("accessControlId");
        }

        static bool SameBlock(Node id, Node other)
        {
            return Same(id, other) && (other.I("norverexId") > 0 || string.IsNullOrEmpty(other.S("partSalleId")) || other.S("partSalleId") == id.S("partSalleId"));
        }

        static Node Find(List<Node> list, Node id)
        {
            return list.FirstOrDefault(n => Same(n.N("id"), id));
        }

        /// <summary>The full identifier of a referenced item; a reference to nothing held is refused.</summary>
        static Node Ref(List<Node> list, Node id, string what)
        {
            if (id == null) return null;
            Node n = Find(list, id);
            if (n == null) throw new SoapFault(string.Format("{0} inconnu(e) : {1}/{2}", what, id.I("norverexId"), id.S("partnerId")));
            return n.N("id").Copy();
        }

        static Node Id(Node item)
        {
            return item == null ? null : item.N("id").Copy();
        }

        static NodeList List(string type, IEnumerable<Node> items)
        {
            return new NodeList("tns:" + type, items);
        }

        static NodeList Ids(string type, List<Node> list, List<string> partnerIds)
        {
            return List(type, partnerIds.Select(p => Id(Find(list, new Node("").Set("partnerId", p)))).Where(i => i != null));
        }

        /// <summary>Adds an item, or replaces the one of the same id or partner id, keeping its ids.</summary>
        Node Upsert(List<Node> list, Node item, string idType)
        {
            Node id = item.N("id") ?? new Node(idType);
            Node old = Find(list, id);
            if (old != null)
            {
                item["id"] = old["id"];
                list[list.IndexOf(old)] = item;
            }
            else
            {
                item["id"] = id.Set("norverexId", nextId++);
                list.Add(item);
            }
            return Id(item);
        }
        #endregion

        #region venues and blocks
        Node AddVenue(Node venue)
        {
            Node old = Find(venues, venue.N("id"));
            List<Node> blocks = venue.Nodes("blocks");
            venue["blocks"] = List("SOAPDEBlock", old == null ? new Node[0] : old.Nodes("blocks"));
            Node id = Upsert(venues, venue, "SOAPDEVenueIdentifier");
            Node group = old != null ? blockGroups[old] : new Node("SOAPDEBlockGroup")
                .Set("id", new Node("SOAPDEBlockGroupIdentifier").Set("norverexId", nextId++).Set("partnerId", id.S("partnerId")))
                .Set("venueId", id.Copy()).Set("name", venue.S("name"));
            blockGroups.Remove(old ?? venue);
            blockGroups[venue] = group;
            foreach (Node b in blocks) Block(venue, b.N("id") ?? new Node("").Set("partnerId", b.S("name")), b);
            return id;
        }

        Node Venue(Node id)
        {
            return Find(venues, Ref(venues, id, "espace"));
        }

        /// <summary>The block of a venue named by id; unknown, it is created (from block when given).</summary>
        Node Block(Node venue, Node id, Node block = null)
        {
            NodeList blocks = (NodeList)venue["blocks"];
            Node b = blocks.OfType<Node>().FirstOrDefault(x => Same(x.N("id"), id));
            if (block == null)
            {
                if (b != null) return b;
                if (id.I("norverexId") > 0) throw new SoapFault("Bloc inconnu : " + id.I("norverexId"));
                block = new Node("SOAPDEBlock").Set("name", id.S("partnerId"));
            }
            int norverexId = b != null ? b.N("id").I("norverexId") : nextId++;
            blocks.Remove(b);
            block["id"] = new Node("SOAPDEBlockIdentifier").Set("norverexId", norverexId).Set("partnerId", id.S("partnerId")).Set("partSalleId", venue.N("id").S("partnerId"));
            block["blockGroupId"] = blockGroups[venue].N("id").Copy();
            blocks.Add(block);
            return block;
        }

        /// <summary>The block of seats sent without one: the venue's own.</summary>
        static Node VenueBlock(Node date)
        {
            return new Node("SOAPDEBlockIdentifier").Set("partnerId", date.N("venueId").S("partnerId"));
        }
        #endregion

        #region prices and dates
        Node AddPrice(Node price)
        {
            price.Set("eventId", Ref(events, price.N("eventId"), "évènement"));
            price.Set("priceGroupId", Ref(priceGroups, price.N("priceGroupId"), "catégorie tarifaire"));
            return Upsert(prices, price, "SOAPDEPriceIdentifier");
        }

        Node AddDate(Node date)
        {
            date.Set("eventId", Ref(events, date.N("eventId"), "évènement"));
            date.Set("venueId", Ref(venues, date.N("venueId"), "espace"));
            Node old = Find(dates, date.N("id"));
            Node id = Upsert(dates, date, "SOAPDEDateIdentifier");
            if (old == null) date.N("id").Set("accessControlId", nextAccessControlId++);
            else held.ForEach(h => { if (h.Date == old) h.Date = date; });
            foreach (Node q in date.Nodes("priceQuotas"))
            {
                q.Set("priceId", Ref(prices, q.N("priceId"), "tarif"));
                q["dateId"] = date.N("id").Copy();
            }
            return Id(date);
        }

        NodeList Quotas(IEnumerable<Node> ofDates)
        {
            List<Node> r = new List<Node>();
            foreach (Node d in ofDates)
                foreach (Node q in d.Nodes("priceQuotas"))
                    r.Add(q.Copy().Set("nbSeatsSold", SalesOf(d).Count(s => s.PricePartnerId == q.N("priceId").S("partnerId"))));
            return List("SOAPDEPriceQuota", r);
        }
        #endregion

        #region allotments
        List<int> PriceKeys(Node allotment)
        {
            return allotment.Nodes("priceIds").Select(p => Ref(prices, p, "tarif").I("norverexId")).ToList();
        }

        /// <summary>Holds the numbered seats of an allotment; a seat already held for the date, or whose
        /// block names another venue than the date's, is in conflict.</summary>
        IEnumerable<Node> AddAllotment(Node allotment)
        {
            Node date = Find(dates, Ref(dates, allotment.N("dateId"), "représentation"));
            Node venue = Find(venues, date.N("venueId"));
            List<int> keys = PriceKeys(allotment);
            List<Node> conflicts = new List<Node>();
            int taken = 0;
            foreach (Node s in allotment.Nodes("seats"))
            {
                Node blockId = s.N("blockId") ?? VenueBlock(date), b = Block(venue, blockId);
                string block = b.N("id").S("partnerId");
                Held h = new Held { Date = date, Block = block, Row = s.S("rowId"), Number = s.S("seatNum"), Prices = keys };
                if (!SameBlock(b.N("id"), blockId) || held.Any(x => x.Date == date && x.Block == block && x.Row == h.Row && x.Number == h.Number)) conflicts.Add(Seat(h, 1));
                else { held.Add(h); taken++; }
            }
            yield return new Node("SOAPDEAllotmentResult").Set("dateId", Id(date)).Set("nbSeats", taken)
                .Set("nbSeatsInConflicts", conflicts.Count).Set("seatsInConflicts", List("SOAPDESeat", conflicts));
        }

        /// <summary>Held seats of an allotment: its date, and its blocks and prices when it names some.</summary>
        List<Held> Matching(Node allotment)
        {
            Node date = Find(dates, Ref(dates, allotment.N("dateId"), "représentation"));
            Node venue = Find(venues, date.N("venueId"));
            List<string> blocks = allotment.Nodes("blockIds").Select(b => Block(venue, b).N("id").S("partnerId")).ToList();
            List<int> keys = PriceKeys(allotment);
            return held.Where(h => h.Date == date && (blocks.Count == 0 || blocks.Contains(h.Block)) && (keys.Count == 0 || h.Prices.Intersect(keys).Any())).ToList();
        }

        /// <summary>Frees an allotment: its held seats and, when it names no block, the unnumbered
        /// quotas of its prices. Sold seats are counted, those sold after the last repatriation are in
        /// conflict. Nothing held gives no result.</summary>
        IEnumerable<Node> DelAllotment(Node allotment, DateTime lastRepatriation)
        {
            Node date = Find(dates, Ref(dates, allotment.N("dateId"), "représentation"));
            List<int> keys = PriceKeys(allotment);
            List<Held> seats = Matching(allotment);
            List<Node> quotas = allotment.Nodes("blockIds").Count > 0 ? new List<Node>() : date.Nodes("priceQuotas")
                .Where(q => q.I("quota") > 0 && (keys.Count == 0 || keys.Contains(q.N("priceId").I("norverexId")))).ToList();
            if (seats.Count + quotas.Count == 0) yield break;
            int sold = 0, free = 0, late = 0;
            List<Node> conflicts = new List<Node>();
            foreach (Held h in seats)
            {
                Sale s = SalesOf(date).FirstOrDefault(x => x.Block == h.Block && x.Row == h.Row && x.Number == h.Number);
                if (s == null) free++;
                else sold++;
                if (s != null && ParseDate(s.DateOfPurchase, DateTime.MinValue) > lastRepatriation) { late++; conflicts.Add(Seat(h, 3)); }
                held.Remove(h);
            }
            foreach (Node q in quotas)
            {
                List<Sale> s = SalesOf(date).Where(x => string.IsNullOrEmpty(x.Row) && x.PricePartnerId == q.N("priceId").S("partnerId")).Take(q.I("quota")).ToList();
                sold += s.Count;
                free += q.I("quota") - s.Count;
                late += s.Count(x => ParseDate(x.DateOfPurchase, DateTime.MinValue) > lastRepatriation);
                q.Set("quota", 0);
            }
            yield return new Node("SOAPDEAllotmentResult").Set("dateId", Id(date)).Set("nbSeats", free).Set("nbSeatsSold", sold)
                .Set("nbSeatsInCartOrReserved", 0).Set("nbSeatsInConflicts", late).Set("seatsInConflicts", List("SOAPDESeat", conflicts));
        }

        Node Seat(Held h, int status)
        {
            Node venue = Find(venues, h.Date.N("venueId"));
            Node seatId = new Node("SOAPDESeatIdentifier").Set("blockId", Block(venue, new Node("").Set("partnerId", h.Block)).N("id").Copy())
                .Set("rowId", h.Row).Set("seatNum", h.Number);
            Node price = prices.FirstOrDefault(p => h.Prices.Contains(p.N("id").I("norverexId")));
            return new Node("SOAPDESeat").Set("id", seatId).Set("status", status).Set("priceId", Id(price));
        }
        #endregion

        #region packs
        Node AddPack(Node pack)
        {
            foreach (Node line in pack.Nodes("lines"))
                foreach (Node v in line.Nodes("values"))
                {
                    v.Set("eventId", Ref(events, v.N("eventId"), "évènement"));
                    v.Set("dateId", Ref(dates, v.N("dateId"), "représentation"));
                }
            return Upsert(packs, pack, "SOAPDEPackIdentifier");
        }

        IEnumerable<Node> PackDates()
        {
            foreach (Node p in packs)
                foreach (Node d in p.Nodes("lines").SelectMany(l => l.Nodes("values")).Select(v => v.N("dateId")).Where(d => d != null))
                    yield return new Node("SOAPDEPackDate").Set("packId", Id(p)).Set("dateId", Id(Find(dates, d)));
        }
        #endregion
    }
}
