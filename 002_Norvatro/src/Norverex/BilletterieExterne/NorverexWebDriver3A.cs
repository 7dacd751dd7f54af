/*
 * Driver between NorverexManager3A, the partner's two SOAP services and the data provider. The
 * URLs and logins come from the settings row (ParametrageNorverex3A). Like Common.cs it opens a
 * session with connect, keeps its token, and sends one item at a time; the access-control session
 * (sales, users) is opened on first use.
 * Identifiers sent to the partner (partnerId) are the back office's own keys: the show, the venue,
 * the performance, the show and price category ("show-category": a price group belongs to its
 * show), the floor (block, with the venue in partSalleId), the subscription formula and its
 * line; a price carries "tariff-contingent-series-category" so that a sold seat's price gives
 * back its contingent and series.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Norvatro.Norverex.BilletterieExterne.Models;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;
using Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent;
using Norvatro.Norverex.DataProvider;

namespace Norvatro.Norverex.BilletterieExterne
{
    /// <summary>
    /// Sits between the manager, the partner's event and access-control SOAP services and the data
    /// provider. Sending follows a set order: sendEvent stores lastEvent, which sendPricesPlace or
    /// sendPricesNonPlace then use as the event of every price. Their price map and quota list feed
    /// sendDate and sendAllotment. The caches filled along the way let later calls (pack lines,
    /// releases, downloads) find partner identifiers without asking the partner again, but only
    /// within the life of one instance.
    /// </summary>
    public class NorverexWebDriver3A
    {
        #region évènementiel
        /// <summary>
        /// Log payload raised through LogEvent; the constructor refuses an empty text, so every
        /// raiser must filter empty messages first, as OnLog does.
        /// </summary>
        public class LogEventArgs : System.EventArgs
        {
            private readonly LogEventMessageType messageType;
            private readonly string message;

            public LogEventArgs(string msg, LogEventMessageType type)
            {
                if (string.IsNullOrEmpty(msg)) { throw new ArgumentException("Le message ne doit pas être vide ou null"); }
                messageType = type;
                message = msg;
            }

            public LogEventMessageType MessageType
            {
                get { return messageType; }
            }

            public string Message
            {
                get { return message; }
            }
        }

        /// <summary>
        /// DetailInfo marks the start/end trace written around each remote call, so a listener can
        /// hide it apart from real Info lines.
        /// </summary>
        public enum LogEventMessageType
        {
            Info = 0,
            Warning = 1,
            Error = 2,
            DetailInfo = 3
        }

        public delegate void LogEventHandler(object sender, LogEventArgs args);
        public event LogEventHandler LogEvent;

        /// <summary>
        /// Raises nothing when no one listens or when the text is null or empty; without the empty
        /// check LogEventArgs would throw from inside logging.
        /// </summary>
        protected void OnLog(string msg, LogEventMessageType type)
        {
            if (LogEvent != null && !string.IsNullOrEmpty(msg))
                LogEvent(this, new LogEventArgs(msg, type));
        }

        /// <summary>
        /// Flattens the exception and all its inner exceptions into one Error entry, one line per
        /// level, e.g. "SoapException =&gt; server error" then "WebException =&gt; timeout".
        /// </summary>
        protected void OnLog(Exception e)
        {
            System.Text.StringBuilder texte = new System.Text.StringBuilder();
            while (e != null)
            {
                texte.Append(e.GetType().Name);
                texte.Append(" => ");
                texte.AppendLine(e.Message);
                e = e.InnerException;
            }
            OnLog(texte.ToString(), LogEventMessageType.Error);
        }
        #endregion

        #region Caches
        /// <summary>
        /// Caches are public and shared by every call on this instance; nothing clears them, so
        /// they last as long as the driver. Allotment results are appended per performance key by
        /// AddAllotCache.
        /// </summary>
        public Dictionary<string, List<SOAPDEAllotmentResult>> dicSeancesAllotCache = new Dictionary<string, List<SOAPDEAllotmentResult>>();
        /// <summary>
        /// Price quotas per performance key, replaced as a whole by each sendPrices call for that
        /// performance.
        /// </summary>
        public Dictionary<string, List<SOAPDEPriceQuota>> dicSeancesQuotaCache = new Dictionary<string, List<SOAPDEPriceQuota>>();
        public Dictionary<int, string> dicCanalVenteCache = new Dictionary<int, string>();
        /// <summary>
        /// Series key to series name, filled as a side effect of SendPrice.
        /// </summary>
        public Dictionary<string, string> dicSerieCache = new Dictionary<string, string>();
        /// <summary>
        /// Keyed "eventPartnerId-priceGroupId"; sendPackLineValue builds the same key, so a pack
        /// line can only reference price groups already sent in this session.
        /// </summary>
        public Dictionary<string, SOAPDEPriceGroupIdentifier> dicCatTarifCache = new Dictionary<string, SOAPDEPriceGroupIdentifier>();
        public Dictionary<string, SOAPDEPriceIdentifier> dicTarifCache = new Dictionary<string, SOAPDEPriceIdentifier>();
        /// <summary>
        /// Keyed by performance key (the date's partnerId); filled by sendDate, GetDateId,
        /// GetDeDateId and GetDgtAccessControlDateIdentifier.
        /// </summary>
        public Dictionary<string, SOAPDEDateIdentifier> dicDateIdCache = new Dictionary<string, SOAPDEDateIdentifier>();
        /// <summary>
        /// Holds two kinds of key: "salle-etage" from sendAllotment, and the partner's numeric
        /// block id as text from GetLigneReservationFromReservationTransmise.
        /// </summary>
        public Dictionary<string, SOAPDEBlockIdentifier> dicBlockIdCache = new Dictionary<string, SOAPDEBlockIdentifier>();
        /// <summary>
        /// Seat identifiers by the performance-seat key ClePlaceRepresentation, overwritten when
        /// the same seat is sent again.
        /// </summary>
        public Dictionary<string, SOAPDESeatIdentifier> dicSeatCache = new Dictionary<string, SOAPDESeatIdentifier>();
        #endregion

        private readonly ParametrageNorverex3A param;
        private readonly IDataProvider dataProvider;
        private SOAPDENorverexEventService wsEvent;
        private SOAPDACnorverexAccessControlService wsAccessControl;
        /// <summary>
        /// Event-service session token; null or empty means no session, and the Event property then
        /// reconnects on demand.
        /// </summary>
        private string jeton;
        /// <summary>
        /// Access-control session token, opened lazily by the AccessControl property and never
        /// reset by Connect.
        /// </summary>
        private string jetonAccessControl;
        /// <summary>
        /// Result of the last sendEvent; sendPrices attaches it to every price, so it must be set
        /// before prices are sent.
        /// </summary>
        private SOAPDEEventIdentifier lastEvent;
        /// <summary>
        /// Replaced with a new list at the start of each DownloadVentesNorverex, so a failed
        /// download leaves it empty rather than holding the previous result.
        /// </summary>
        private List<ACMTicket> venteResult = new List<ACMTicket>();

        public NorverexWebDriver3A(ParametrageNorverex3A param)
            : this(param, null)
        {
        }

        /// <summary>
        /// A null data provider is accepted. GetDgtAccessControlDateIdentifier then keeps
        /// default-date entries as they are, while the reservation lookups call the provider
        /// directly.
        /// </summary>
        public NorverexWebDriver3A(ParametrageNorverex3A param, IDataProvider dataProvider)
        {
            this.param = param;
            this.dataProvider = dataProvider;
        }

        /// <summary>
        /// Tickets of the last DownloadVentesNorverex
        /// </summary>
        public List<ACMTicket> VenteResult
        {
            get { return venteResult; }
        }

        #region Connexion
        /// <summary>
        /// Checks the given credentials on a throw-away service instance, without touching the
        /// driver's own session. Any failure, including an empty URL, is logged and returns false.
        /// </summary>
        public bool TestConnectionToNorverexEvent(string url, string login, string password)
        {
            string tmpJeton = null;
            SOAPDENorverexEventService ws = null;
            try
            {
                if (string.IsNullOrEmpty(url)) throw new Exception("Aucune chaîne de connexion n'a été transmise");
                ws = new SOAPDENorverexEventService();
                ws.Url = url;
                tmpJeton = ws.connect(login, password, null);
                return !string.IsNullOrEmpty(tmpJeton);
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return false;
            }
            finally
            {
                // Disconnects only when a token was obtained, so a refused login never triggers a
                // second remote call; ws is non-null whenever tmpJeton is set.
                if (!string.IsNullOrEmpty(tmpJeton)) ws.disconnect(tmpJeton);
            }
        }

        /// <summary>
        /// Same check as TestConnectionToNorverexEvent but against the access-control service,
        /// whose connect takes only login and password.
        /// </summary>
        public bool TestConnectionToNorverexAccessControl(string url, string login, string password)
        {
            string tmpJeton = null;
            SOAPDACnorverexAccessControlService ws = null;
            try
            {
                if (string.IsNullOrEmpty(url)) throw new Exception("Aucune chaîne de connexion n'a été transmise");
                ws = new SOAPDACnorverexAccessControlService();
                ws.Url = url;
                tmpJeton = ws.connect(login, password);
                return !string.IsNullOrEmpty(tmpJeton);
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return false;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tmpJeton)) ws.disconnect(tmpJeton);
            }
        }

        /// <summary>
        /// Opens the event service session (closing the previous one); false when refused.
        /// </summary>
        public bool Connect()
        {
            try
            {
                // Closes the previous session before opening a new one, ignoring any error on
                // close, so a stale or expired token cannot block reconnection.
                if (wsEvent != null && !string.IsNullOrEmpty(jeton))
                {
                    try { wsEvent.disconnect(jeton); }
                    catch (Exception) { }
                }
                jeton = null;
                wsEvent = new SOAPDENorverexEventService();
                wsEvent.Url = param.WebServiceBaseUrl;
                OnLog("DE start : connect", LogEventMessageType.DetailInfo);
                // The URL and credentials are read from the settings row on every connect, so
                // changed settings take effect on the next Connect.
                jeton = wsEvent.connect(param.Login, param.Password, null);
                OnLog("DE end : connect", LogEventMessageType.DetailInfo);
                return !string.IsNullOrEmpty(jeton);
            }
            catch (Exception ex)
            {
                OnLog(ex);
                // Clears the token after a failure so that the next use of Event tries Connect
                // again instead of reusing a half-open session.
                jeton = null;
                return false;
            }
        }

        private SOAPDENorverexEventService Event
        {
            get
            {
                // Every remote event call goes through here: it connects only when no token is
                // held and throws when that connect is refused, so callers never see a null
                // service.
                if (string.IsNullOrEmpty(jeton) && !Connect())
                    throw new Exception("Aucune session n'est ouverte au Service Web");
                return wsEvent;
            }
        }

        private SOAPDACnorverexAccessControlService AccessControl
        {
            get
            {
                // Connects once and then keeps the same token for all later calls. When the
                // partner returns an empty token, this throws and the next access tries again.
                if (string.IsNullOrEmpty(jetonAccessControl))
                {
                    wsAccessControl = new SOAPDACnorverexAccessControlService();
                    wsAccessControl.Url = param.WebServiceForRapatriementUrl;
                    OnLog("DAC start : connect", LogEventMessageType.DetailInfo);
                    jetonAccessControl = wsAccessControl.connect(param.LoginRapatriement, param.PasswordRapatriement);
                    OnLog("DAC end : connect", LogEventMessageType.DetailInfo);
                    if (string.IsNullOrEmpty(jetonAccessControl))
                        throw new Exception("Connexion refusée par le service de contrôle d'accès");
                }
                return wsAccessControl;
            }
        }
        #endregion

        #region Outils
        /// <summary>
        /// Missing row, missing column and DBNull all read as empty text, so callers never test for
        /// null; values are formatted with invariant culture.
        /// </summary>
        private static string Str(DataRow row, string col)
        {
            if (row == null || !row.Table.Columns.Contains(col) || row[col] == DBNull.Value) return string.Empty;
            return Convert.ToString(row[col], CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses with invariant culture and rounds to the nearest integer: "12.6" gives 13, "2.5"
        /// gives 2 (Math.Round rounds to even), and "", "abc" or a missing column give 0.
        /// </summary>
        private static int Int(DataRow row, string col)
        {
            string s = Str(row, col);
            double d;
            if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d)) return (int)Math.Round(d);
            return 0;
        }

        /// <summary>
        /// "dd/MM/yy HH:mm" of the data provider to the partner's "yyyy-MM-dd HH:mm:ss"; a
        /// two-digit year is of this century
        /// </summary>
        private static string PartnerDate(string localDate)
        {
            // Tries "dd/MM/yy HH:mm" first, then a date alone (midnight). An unparsable value
            // gives an empty string rather than an error.
            DateTime d;
            // A two-digit year parsed into the 1900s is moved forward a century, e.g. "35" parsed
            // as 1935 becomes 2035; years already 2000 or later are left alone.
            if (DateTime.TryParseExact(localDate, new string[] { "dd/MM/yy HH:mm", "dd/MM/yy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return ToolBox.GetStringFromDate(d.Year < 2000 ? d.AddYears(100) : d);
            return string.Empty;
        }

        /// <summary>
        /// Builds the price partnerId "tariff-contingent-series-category", e.g. "T1-C2-S3-G4".
        /// DecodePrice reads this text back, so the order of parts must stay in step with
        /// ToolBox.ExtractKeys3A.
        /// </summary>
        private static string PriceKey(DataRow tarif)
        {
            return string.Format("{0}-{1}-{2}-{3}", Str(tarif, "CleTarif"), Str(tarif, "cleContingent"), Str(tarif, "Serie"), Str(tarif, "priceGroupId"));
        }

        /// <summary>
        /// Inverse of PriceKey; returns null when ExtractKeys3A cannot split the partnerId, and
        /// callers then skip that price.
        /// </summary>
        private static TarifFiliereContingent3A DecodePrice(string partnerId)
        {
            string tarif, contingent, serie, categorie;
            if (!ToolBox.ExtractKeys3A(partnerId, out tarif, out contingent, out serie, out categorie)) return null;
            TarifFiliereContingent3A t = new TarifFiliereContingent3A();
            t.TarifOid = tarif;
            t.ContingentOid = contingent;
            t.SerieOid = serie;
            t.CategorieTarifaireOid = categorie;
            return t;
        }

        /// <summary>
        /// Looks up a show by its back-office key on every call (no cache); null when the partner
        /// does not know it.
        /// </summary>
        private SOAPDEEventIdentifier GetEventId(string oidManifestation)
        {
            SOAPDEEventIdentifier[] ids = Event.getEventIdentifiersFromPartnerIds(jeton, new string[] { oidManifestation });
            return (ids != null && ids.Length > 0) ? ids[0] : null;
        }

        /// <summary>
        /// Cache first, then one remote lookup. Only found identifiers are cached, so an unknown
        /// performance is asked for again on each call.
        /// </summary>
        private SOAPDEDateIdentifier GetDateId(string oidSeance)
        {
            if (dicDateIdCache.ContainsKey(oidSeance)) return dicDateIdCache[oidSeance];
            SOAPDEDateIdentifier[] ids = Event.getDateIdentifiersFromPartnerIds(jeton, new string[] { oidSeance });
            if (ids == null || ids.Length == 0) return null;
            dicDateIdCache[oidSeance] = ids[0];
            return ids[0];
        }

        private SOAPDEPriceGroupIdentifier SendPriceGroup(DataRow tarif, SOAPDEEventIdentifier eventId)
        {
            // The group key joins the event's partnerId and the price group id ("show-category"),
            // so the same category under two shows yields two partner groups. A null event gives a
            // key starting with "-".
            string key = (eventId == null ? null : eventId.partnerId) + "-" + Str(tarif, "priceGroupId");
            // Each group is sent at most once per driver instance; later prices of the same show
            // and category reuse the cached identifier.
            if (dicCatTarifCache.ContainsKey(key)) return dicCatTarifCache[key];
            SOAPDEPriceGroup group = new SOAPDEPriceGroup();
            group.id = new SOAPDEPriceGroupIdentifier();
            group.id.partnerId = key;
            group.eventId = eventId;
            group.name = Str(tarif, "priceGroupName");
            group.position = Int(tarif, "priceGroupPosition");
            OnLog("DE start : addPriceGroup", LogEventMessageType.DetailInfo);
            SOAPDEPriceGroupIdentifier id = Event.addPriceGroup(jeton, group);
            OnLog("DE end : addPriceGroup", LogEventMessageType.DetailInfo);
            // A refused group aborts the whole price by throwing; callers catch this at their own
            // level.
            if (id == null) throw new Exception("Impossible de transférer la catégorie tarifaire " + group.name);
            dicCatTarifCache[key] = id;
            return id;
        }

        /// <summary>
        /// Sends one price with its group (sent first if needed). Amounts and margins are read as
        /// whole cents through Int, so a decimal column is rounded.
        /// </summary>
        private SOAPDEPrice SendPrice(DataRow tarif, SOAPDEEventIdentifier eventId, bool priceable)
        {
            SOAPDEPrice price = new SOAPDEPrice();
            price.id = new SOAPDEPriceIdentifier();
            price.id.partnerId = PriceKey(tarif);
            price.eventId = eventId;
            price.priceGroupId = SendPriceGroup(tarif, eventId);
            price.name = Str(tarif, "libelle");
            price.amountCents = Int(tarif, "Prix");
            price.partnerMarginCents = Int(tarif, "dgtMargin");
            price.producerMarginCents = Int(tarif, "prodMargin");
            price.nbSeatPerPrice = Int(tarif, "nbSeatPerPrice");
            price.nbMaxSeatPerPrice = Int(tarif, "nbMaxSeatPerPrice");
            price.customerTypeId = Int(tarif, "customerTypeId");
            price.isPriceable = priceable;
            OnLog("DE start : addPrice", LogEventMessageType.DetailInfo);
            SOAPDEPriceIdentifier id = Event.addPrice(jeton, price);
            OnLog("DE end : addPrice", LogEventMessageType.DetailInfo);
            if (id == null) throw new Exception("Impossible de transférer le tarif " + price.name);
            // The partner's returned identifier replaces the local one, so the caller's price.id
            // carries the partner's own ids from here on.
            price.id = id;
            dicTarifCache[id.partnerId ?? price.id.partnerId] = id;
            // Records the series name as a side effect, keyed by the series key, for later display
            // of downloaded seats.
            dicSerieCache[Str(tarif, "Serie")] = Str(tarif, "SerieName");
            return price;
        }
        #endregion

        #region Transmission
        /// <summary>
        /// Sends the show described by the first row only; on any failure it logs and returns null.
        /// The result is kept in lastEvent, which later price sends use.
        /// </summary>
        public SOAPDEEventIdentifier sendEvent(DataTable dtManifestation)
        {
            try
            {
                if (dtManifestation == null || dtManifestation.Rows.Count == 0)
                {
                    OnLog("Manifestation introuvable", LogEventMessageType.Error);
                    return null;
                }
                DataRow dr = dtManifestation.Rows[0];
                SOAPDEEvent ev = new SOAPDEEvent();
                ev.id = new SOAPDEEventIdentifier();
                ev.id.partnerId = Str(dr, "oidManifestation");
                ev.name = Str(dr, "libelleManifestation");
                ev.description = Str(dr, "descriptifManifestation");
                double tva;
                // A missing or unparsable VAT rate leaves tva at 0, which is then passed to the
                // rate conversion.
                double.TryParse(Str(dr, "tauxTVA"), NumberStyles.Any, CultureInfo.InvariantCulture, out tva);
                ev.vatRate = Common.VatRate.getValRateFrom(tva);
                ev.theme = Str(dr, "activiteManifestation");
                ev.classification = Str(dr, "codeClassificationExterne");
                OnLog("DE start : addEvent", LogEventMessageType.DetailInfo);
                lastEvent = Event.addEvent(jeton, ev);
                OnLog("DE end : addEvent", LogEventMessageType.DetailInfo);
                if (lastEvent == null) OnLog("Impossible de transférer la manifestation " + ev.name, LogEventMessageType.Error);
                return lastEvent;
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Reuses the partner's venue whose partnerId equals the venue key, and creates one only
        /// when none matches; it returns true in both cases and sets deVenue.
        /// </summary>
        public bool sendEspace(DataTable dtEspace, out SOAPDEVenueIdentifier deVenue)
        {
            deVenue = null;
            try
            {
                if (dtEspace == null || dtEspace.Rows.Count == 0) return false;
                DataRow dr = dtEspace.Rows[0];
                string oidEspace = Str(dr, "oidEspace");
                // Fetches the full venue list on every call; a null reply is treated as empty and
                // leads to creating the venue.
                foreach (SOAPDEVenue v in Event.getAllVenues(jeton) ?? new SOAPDEVenue[0])
                {
                    if (v != null && v.id != null && v.id.partnerId == oidEspace)
                    {
                        deVenue = v.id;
                        return true;
                    }
                }
                SOAPDEVenue venue = new SOAPDEVenue();
                venue.id = new SOAPDEVenueIdentifier();
                venue.id.partnerId = oidEspace;
                venue.name = Str(dr, "libelleEspace");
                venue.address = Str(dr, "adresseEspace");
                venue.zipcode = Str(dr, "cpEspace");
                venue.city = Str(dr, "villeEspace");
                venue.capacity = Int(dr, "capaciteEspace");
                venue.seatingType = Int(dr, "typeSalle");
                OnLog("DE start : addVenue", LogEventMessageType.DetailInfo);
                deVenue = Event.addVenue(jeton, venue);
                OnLog("DE end : addVenue", LogEventMessageType.DetailInfo);
                if (deVenue == null) OnLog("Impossible de transférer l'espace " + venue.name, LogEventMessageType.Error);
                return deVenue != null;
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Sends the prices of numbered seats; the quota of a price is the number of seats of its
        /// contingent and series.
        /// </summary>
        public Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> sendPricesPlace(string seanceOid, DataTable dtPlaces, DataTable dtTarifs, ref List<SOAPDEPriceQuota> listQuota, bool priceable)
        {
            return sendPrices(seanceOid, dtPlaces, dtTarifs, ref listQuota, priceable, false);
        }

        /// <summary>
        /// Sends the prices of unnumbered seats; the quota of a price is the quantity of its
        /// contingent and series (the partner holds unnumbered seats as the date's quotas).
        /// </summary>
        public Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> sendPricesNonPlace(string seanceOid, DataTable dtQuantites, DataTable dtTarifs, ref List<SOAPDEPriceQuota> listQuota, bool priceable)
        {
            return sendPrices(seanceOid, dtQuantites, dtTarifs, ref listQuota, priceable, true);
        }

        /// <summary>
        /// Two passes. First the capacity of each contingent/series of the performance is counted.
        /// Then each tariff whose contingent/series has capacity is sent with that capacity as its
        /// quota. Tariffs with no matching seats are skipped and get no partner price.
        /// </summary>
        private Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> sendPrices(string seanceOid, DataTable dtPlaces, DataTable dtTarifs, ref List<SOAPDEPriceQuota> listQuota, bool priceable, bool parQuantite)
        {
            try
            {
                // listQuota is passed by ref so a caller's null becomes a new list, and quotas
                // from earlier calls for the same performance are kept and updated.
                if (listQuota == null) listQuota = new List<SOAPDEPriceQuota>();
                Dictionary<ContingentSerieKey, int> quantites = new Dictionary<ContingentSerieKey, int>();
                foreach (DataRow dr in dtPlaces.Rows)
                {
                    ContingentSerieKey k = new ContingentSerieKey(Str(dr, "CleContingent"), Str(dr, "CleSerie"), seanceOid);
                    // Numbered seats count one per row; unnumbered rows carry their own count. For
                    // example, three seat rows in C1/S1 give a quota of 3, while rows with
                    // Quantite 40 and 10 in C1/S1 give 50.
                    int n = parQuantite ? Int(dr, "Quantite") : 1;
                    quantites[k] = (quantites.ContainsKey(k) ? quantites[k] : 0) + n;
                }

                Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> retour = new Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>>();
                foreach (DataRow tarif in dtTarifs.Rows)
                {
                    ContingentSerieKey k = new ContingentSerieKey(Str(tarif, "cleContingent"), Str(tarif, "Serie"), seanceOid);
                    if (!quantites.ContainsKey(k)) continue;
                    // Depends on lastEvent from a prior sendEvent; without it the prices and their
                    // groups are sent with no event.
                    SOAPDEPrice price = SendPrice(tarif, lastEvent, priceable);
                    if (!retour.ContainsKey(k)) retour.Add(k, new List<SOAPDEPriceIdentifier>());
                    retour[k].Add(price.id);

                    // Drops any earlier quota for the same price before adding the new one, so
                    // sending a performance twice replaces quotas instead of doubling them.
                    listQuota.RemoveAll(q => q.priceId != null && q.priceId.partnerId == price.id.partnerId);
                    SOAPDEPriceQuota quota = new SOAPDEPriceQuota();
                    quota.priceId = price.id;
                    quota.quota = quantites[k];
                    listQuota.Add(quota);
                }
                // The same list object is stored for the performance, so later changes by the
                // caller are visible through the cache too.
                dicSeancesQuotaCache[seanceOid] = listQuota;
                return retour;
            }
            catch (Exception ex)
            {
                // Any failure (including a refused price) logs and returns null, so callers must
                // test for null before sendAllotment, which then returns null too.
                OnLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Sends the performance with its price quotas.
        /// </summary>
        public SOAPDEDateIdentifier sendDate(DataTable dtSeance, List<SOAPDEPriceQuota> listQuota, SOAPDEEventIdentifier deEvent, SOAPDEVenueIdentifier deVenue, bool isPlaced)
        {
            // Not wrapped in a try, so service and connection errors reach the caller; an empty
            // table or a refused date gives null.
            if (dtSeance == null || dtSeance.Rows.Count == 0) return null;
            DataRow dr = dtSeance.Rows[0];
            SOAPDEDate date = new SOAPDEDate();
            date.id = new SOAPDEDateIdentifier();
            date.id.partnerId = Str(dr, "oidSeance");
            date.eventId = deEvent;
            date.venueId = deVenue;
            date.name = Str(dr, "designationSeance");
            // Dates the partner cannot receive as given are converted by PartnerDate; an
            // unparsable source date is sent as an empty string.
            date.startDate = PartnerDate(Str(dr, "debutSeance"));
            date.endDate = PartnerDate(Str(dr, "finSeance"));
            date.salesStartDate = PartnerDate(Str(dr, "dateDebutVenteForNorverex"));
            date.salesEndDate = PartnerDate(Str(dr, "dateFinVenteForNorverex"));
            date.isPlaced = isPlaced;
            date.priceQuotas = listQuota == null ? null : listQuota.ToArray();
            OnLog("DE start : addDate", LogEventMessageType.DetailInfo);
            SOAPDEDateIdentifier id = Event.addDate(jeton, date);
            OnLog("DE end : addDate", LogEventMessageType.DetailInfo);
            if (id == null) return null;
            // Cached under the performance key so that pack lines, releases and downloads can find
            // the date without asking the partner again.
            dicDateIdCache[date.id.partnerId] = id;

            return id;
        }

        private void AddAllotCache(string seanceOid, SOAPDEAllotmentResult[] results)
        {
            if (!dicSeancesAllotCache.ContainsKey(seanceOid)) dicSeancesAllotCache.Add(seanceOid, new List<SOAPDEAllotmentResult>());
            dicSeancesAllotCache[seanceOid].AddRange(results);
        }

        /// <summary>
        /// Holds the numbered seats of each contingent and series (NUM_PLACE "row-number", the
        /// floor as block) at the prices sent for them.
        /// </summary>
        public List<SOAPDEAllotmentResult> sendAllotment(DataTable dtSeance, SOAPDEDateIdentifier deDate, DataTable dtPlaces, Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> deListPrices)
        {
            // Needs the date from sendDate and the price map from sendPrices; seats whose
            // contingent/series got no price are left out, since no price can hold them.
            if (dtSeance == null || dtSeance.Rows.Count == 0 || deDate == null || deListPrices == null) return null;
            string oidSalle = Str(dtSeance.Rows[0], "oidSalle");
            string oidSeance = Str(dtSeance.Rows[0], "oidSeance");
            Dictionary<ContingentSerieKey, List<SOAPDESeatIdentifier>> seats = new Dictionary<ContingentSerieKey, List<SOAPDESeatIdentifier>>();
            foreach (DataRow dr in dtPlaces.Rows)
            {
                ContingentSerieKey k = new ContingentSerieKey(Str(dr, "CleContingent"), Str(dr, "CleSerie"), oidSeance);
                if (!deListPrices.ContainsKey(k)) continue;
                // The block is the floor, identified to the partner by the floor key with the hall
                // as partSalleId. It is built locally, not fetched, and cached as "salle-etage" so
                // all seats on a floor share one identifier.
                string etage = Str(dr, "CleEtage"), bloc = oidSalle + "-" + etage;
                if (!dicBlockIdCache.ContainsKey(bloc))
                {
                    SOAPDEBlockIdentifier b = new SOAPDEBlockIdentifier();
                    b.partnerId = etage;
                    b.partSalleId = oidSalle;
                    dicBlockIdCache[bloc] = b;
                }
                string rang, numero;
                // Splits "row-number" into its two parts; when the text cannot be split, the whole
                // text becomes the seat number.
                if (!ToolBox.ExtractRangEtNumero(Str(dr, "numPlace"), out rang, out numero)) numero = Str(dr, "numPlace");
                SOAPDESeatIdentifier seat = new SOAPDESeatIdentifier();
                seat.blockId = dicBlockIdCache[bloc];
                seat.rowId = rang;
                seat.seatNum = numero;
                dicSeatCache[Str(dr, "ClePlaceRepresentation")] = seat;
                if (!seats.ContainsKey(k)) seats.Add(k, new List<SOAPDESeatIdentifier>());
                seats[k].Add(seat);
            }

            List<SOAPDEAllotmentResult> retour = new List<SOAPDEAllotmentResult>();
            // One addAllotment per contingent/series, sending all its seats with all its prices,
            // so a seat can be sold at any price of its contingent/series.
            foreach (KeyValuePair<ContingentSerieKey, List<SOAPDESeatIdentifier>> kvp in seats)
            {
                SOAPDEAllotment allotment = new SOAPDEAllotment();
                allotment.dateId = deDate;
                allotment.priceIds = deListPrices[kvp.Key].ToArray();
                allotment.seats = kvp.Value.ToArray();
                OnLog("DE start : addAllotment", LogEventMessageType.DetailInfo);
                SOAPDEAllotmentResult[] results = Event.addAllotment(jeton, allotment);
                OnLog("DE end : addAllotment", LogEventMessageType.DetailInfo);
                // A null reply skips this group silently; seats already held elsewhere at the
                // partner are only logged as a warning, not treated as a failure.
                if (results == null) continue;
                foreach (SOAPDEAllotmentResult r in results)
                {
                    if (r.nbSeatsInConflicts > 0)
                        OnLog(string.Format("{0} place(s) déjà contingentée(s) chez le partenaire", r.nbSeatsInConflicts), LogEventMessageType.Warning);
                }
                retour.AddRange(results);
                AddAllotCache(oidSeance, results);
            }
            return retour;
        }
        #endregion

        #region Abonnements
        /// <summary>
        /// Sends the prices of a subscription formula, each distinct PriceKey once per call. Unlike
        /// sendPrices it does not catch errors, so an unknown show aborts the whole call.
        /// </summary>
        public List<SOAPDEPrice> sendPricesAbo(DataTable dtTarifs, bool priceable)
        {
            List<SOAPDEPrice> retour = new List<SOAPDEPrice>();
            if (dtTarifs == null) return retour;
            foreach (DataRow tarif in dtTarifs.Rows)
            {
                string key = PriceKey(tarif);
                if (retour.Exists(p => p.id.partnerId == key)) continue;
                SOAPDEEventIdentifier eventId = null;
                // A tariff with no show key is sent without an event; one with a key must name a
                // show already sent to the partner.
                if (!string.IsNullOrEmpty(Str(tarif, "eventId")))
                {
                    eventId = GetEventId(Str(tarif, "eventId"));
                    if (eventId == null) throw new Exception(string.Format("La manifestation {0} n'a pas été transmise au partenaire.", Str(tarif, "eventId")));
                }
                retour.Add(SendPrice(tarif, eventId, priceable));
            }
            return retour;
        }

        /// <summary>
        /// One value per performance and price category of the line that has a price group for
        /// the performance's event; the performances must have been sent before.
        /// </summary>
        public List<SOAPDEPackLineValue> sendPackLineValue(string oidAbo, string oidLigneAbo, Dictionary<string, SeanceAndContingent> listeOidsSeances, List<string> listOidsSeries, List<string> lstOidsCategorieTarif, bool priceable)
        {
            // Builds values only and sends nothing. For each show, each performance and each asked
            // price category, a value is added only when that category's group was sent for that
            // show earlier in this session (see dicCatTarifCache).
            List<SOAPDEPackLineValue> retour = new List<SOAPDEPackLineValue>();
            foreach (KeyValuePair<string, SeanceAndContingent> manif in listeOidsSeances)
            {
                SOAPDEEventIdentifier eventId = GetEventId(manif.Key);
                if (eventId == null) throw new Exception(string.Format("La manifestation {0} n'a pas été transmise au partenaire.", manif.Key));
                // Only the performance keys of the SeanceAndContingent map are used here; their
                // contingent lists are not read.
                foreach (string oidSeance in manif.Value.Keys)
                {
                    SOAPDEDateIdentifier dateId = GetDateId(oidSeance);
                    if (dateId == null) throw new Exception(string.Format("La représentation {0} n'a pas été transmise au partenaire.", oidSeance));
                    foreach (string oidCat in lstOidsCategorieTarif)
                    {
                        string key = eventId.partnerId + "-" + oidCat;
                        if (!dicCatTarifCache.ContainsKey(key)) continue;
                        SOAPDEPackLineValue v = new SOAPDEPackLineValue();
                        v.eventId = eventId;
                        v.dateId = dateId;
                        v.priceGroupId = dicCatTarifCache[key];
                        retour.Add(v);
                    }
                }
            }
            return retour;
        }

        /// <summary>
        /// Builds the line locally for sendPack; a position that is not an integer becomes 0.
        /// values and prices must not be null.
        /// </summary>
        public SOAPDEPackLine sendPackLine(string oidLigneAbo, bool isMandatory, string position, List<SOAPDEPackLineValue> values, List<SOAPDEPrice> prices)
        {
            SOAPDEPackLine line = new SOAPDEPackLine();
            line.partnerId = oidLigneAbo;
            line.isMandatory = isMandatory;
            int pos;
            int.TryParse(position, out pos);
            line.position = pos;
            line.values = values.ToArray();
            line.priceIds = prices.ConvertAll(p => p.id).ToArray();
            return line;
        }

        /// <summary>
        /// Sends the subscription formula with its lines: at most all its lines, at least the
        /// mandatory ones plus incrementMiniLimit (never under incrementLimit).
        /// </summary>
        public SOAPDEPackIdentifier sendPack(string oidAbo, List<SOAPDEPackLine> lines, int incrementLimit, int incrementMiniLimit, string calcMinMax, string nomFo, List<SOAPDEPrice> prices)
        {
            SOAPDEPack pack = new SOAPDEPack();
            pack.id = new SOAPDEPackIdentifier();
            pack.id.partnerId = oidAbo;
            pack.name = nomFo;
            pack.lines = lines.ToArray();
            pack.maxPackLine = lines.Count;
            // For example, with incrementLimit 2, three mandatory lines and incrementMiniLimit 1,
            // the minimum is max(2, 3 + 1) = 4; the maximum is always the number of lines.
            pack.minPackLine = Math.Max(incrementLimit, lines.FindAll(l => l.isMandatory).Count + incrementMiniLimit);
            // Lines must stay on the same show when calcMinMax is "1" or "-1"; any other value,
            // including null, leaves that off.
            pack.sameEvent = calcMinMax == "-1" || calcMinMax == "1";
            pack.priceIds = prices == null ? null : prices.ConvertAll(p => p.id).ToArray();
            OnLog("DE start : addPack", LogEventMessageType.DetailInfo);
            SOAPDEPackIdentifier id = Event.addPack(jeton, pack);
            OnLog("DE end : addPack", LogEventMessageType.DetailInfo);
            return id;
        }
        #endregion

        #region Libération
        /// <summary>
        /// Prices of the performances sent, by contingent and series, for the contingents asked.
        /// </summary>
        public Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> getPricesByContingentFromSeances(List<string> seanceOids, List<string> listContingent)
        {
            // Reads the quotas the partner holds for each sent performance and regroups their
            // prices by the contingent and series decoded from the price partnerId. Performances
            // unknown to the partner are skipped.
            Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>> retour = new Dictionary<ContingentSerieKey, List<SOAPDEPriceIdentifier>>();
            foreach (string oidSeance in seanceOids)
            {
                SOAPDEDateIdentifier dateId = GetDateId(oidSeance);
                if (dateId == null) continue;
                foreach (SOAPDEPriceQuota q in Event.getPriceQuotasByDateIds(jeton, new SOAPDEDateIdentifier[] { dateId }) ?? new SOAPDEPriceQuota[0])
                {
                    TarifFiliereContingent3A t = q.priceId == null ? null : DecodePrice(q.priceId.partnerId);
                    // A null listContingent keeps every contingent; prices whose partnerId cannot
                    // be decoded are always skipped.
                    if (t == null || (listContingent != null && !listContingent.Contains(t.ContingentOid))) continue;
                    ContingentSerieKey k = new ContingentSerieKey(t.ContingentOid, t.SerieOid, oidSeance);
                    if (!retour.ContainsKey(k)) retour.Add(k, new List<SOAPDEPriceIdentifier>());
                    retour[k].Add(q.priceId);
                }
            }
            return retour;
        }

        /// <summary>
        /// Frees the allotment of the performance at these prices (and blocks); the partner's
        /// result, or null when it held nothing.
        /// </summary>
        public SOAPDEAllotmentResult delAllotment(string oidSeance, List<SOAPDEPriceIdentifier> prices, List<SOAPDEBlockIdentifier> blocks, string lastDownloadDate)
        {
            // Throws when the performance was never sent, unlike getDate, which returns null; null
            // price or block lists are passed on as null arrays.
            SOAPDEDateIdentifier dateId = GetDateId(oidSeance);
            if (dateId == null) throw new Exception(string.Format("La représentation {0} n'a pas été transmise au partenaire.", oidSeance));
            SOAPDEAllotment allotment = new SOAPDEAllotment();
            allotment.dateId = dateId;
            allotment.priceIds = prices == null ? null : prices.ToArray();
            allotment.blockIds = blocks == null ? null : blocks.ToArray();
            OnLog("DE start : delAllotment", LogEventMessageType.DetailInfo);
            SOAPDEAllotmentResult[] results = Event.delAllotment(jeton, allotment, lastDownloadDate);
            OnLog("DE end : delAllotment", LogEventMessageType.DetailInfo);
            // Only the first result is returned, even when the partner sends several.
            return (results != null && results.Length > 0) ? results[0] : null;
        }

        public SOAPDEDate getDate(string oidSeance)
        {
            try
            {
                // Errors, including a failed connect, are logged and give null, the same as an
                // unknown performance.
                SOAPDEDateIdentifier dateId = GetDateId(oidSeance);
                return dateId == null ? null : Event.getDate(jeton, dateId);
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return null;
            }
        }
        #endregion

        #region Rapatriement
        public DateTime GetDateServerNorverex()
        {
            try
            {
                // Falls back to the local clock when the partner's time cannot be read or parses
                // to DateTime.MinValue. Download windows may then be cut at local time instead of
                // partner time.
                DateTime d = ToolBox.GetDateFromString(Event.getDateTime(jeton));
                if (d != DateTime.MinValue) return d;
            }
            catch (Exception ex)
            {
                OnLog(ex);
            }
            return DateTime.Now;
        }

        public List<SOAPDACnorverexTransaction> GetCancelledTransactions(DateTime startDate, DateTime endDate)
        {
            // Transactions deleted between the two dates; a null reply becomes an empty list so
            // callers can iterate directly.
            SOAPDACnorverexTransaction[] r = AccessControl.getDeletedNorverexTransactionListByDate(jetonAccessControl, ToolBox.GetStringFromDate(startDate), ToolBox.GetStringFromDate(endDate), true);
            return r == null ? new List<SOAPDACnorverexTransaction>() : new List<SOAPDACnorverexTransaction>(r);
        }

        public List<SOAPDACnorverexTicket> GetTicketsList(DateTime startDate, DateTime endDate, int offset, int maxItems)
        {
            // Note the service takes the page size before the offset, the reverse of this method's
            // parameters.
            SOAPDACnorverexTicket[] r = AccessControl.getNorverexTicketList(jetonAccessControl, ToolBox.GetStringFromDate(startDate), ToolBox.GetStringFromDate(endDate), maxItems, offset, true);
            return r == null ? new List<SOAPDACnorverexTicket>() : new List<SOAPDACnorverexTicket>(r);
        }

        public List<SOAPDEPackDate> GetPackDates()
        {
            SOAPDEPackDate[] r = Event.getPackDates(jeton);
            return r == null ? new List<SOAPDEPackDate>() : new List<SOAPDEPackDate>(r);
        }

        /// <summary>
        /// The event-service identifier of an access-control date id; null when unknown.
        /// </summary>
        public SOAPDEDateIdentifier GetDeDateId(int accessControlId)
        {
            // Looks through the cached identifiers first, then asks the partner to restore the
            // full identifier from its access-control id. A found result is cached under its
            // performance key, so the next lookup is local.
            foreach (SOAPDEDateIdentifier id in dicDateIdCache.Values)
                if (id.accessControlId == accessControlId) return id;
            try
            {
                SOAPDEDateIdentifier query = new SOAPDEDateIdentifier();
                query.accessControlId = accessControlId;
                SOAPDEDateIdentifier id = Event.restoreDateIdentifier(jeton, query);
                if (id != null && !string.IsNullOrEmpty(id.partnerId)) dicDateIdCache[id.partnerId] = id;
                return id;
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return null;
            }
        }

        /// <summary>
        /// The partner's identifiers (with their access-control ids) of the performances, by
        /// download start date; under the default date each performance starts from its own last
        /// download.
        /// </summary>
        public Dictionary<DateTime, List<SOAPDEDateIdentifier>> GetDgtAccessControlDateIdentifier(Dictionary<DateTime, List<string>> listDates)
        {
            // Each entry with an explicit date is kept as given. The default-date entry is split
            // by each performance's own last download date, and a performance never downloaded
            // uses NorverexManager3A.RapatriementDefaultDate.
            Dictionary<DateTime, List<string>> parDate = new Dictionary<DateTime, List<string>>();
            foreach (KeyValuePair<DateTime, List<string>> kvp in listDates)
            {
                if (kvp.Key != default(DateTime) || dataProvider == null)
                {
                    parDate[kvp.Key] = kvp.Value;
                    continue;
                }
                DataTable dt = dataProvider.GetSeancesPourRecuperationVente(kvp.Value, DateTime.Now);
                foreach (DataRow dr in dt.Rows)
                {
                    DateTime d = dr["DateDernierRapatriementVenteExterieur"] == DBNull.Value ? NorverexManager3A.RapatriementDefaultDate : Convert.ToDateTime(dr["DateDernierRapatriementVenteExterieur"]);
                    if (!parDate.ContainsKey(d)) parDate.Add(d, new List<string>());
                    parDate[d].Add(Str(dr, "OID"));
                }
            }

            Dictionary<DateTime, List<SOAPDEDateIdentifier>> retour = new Dictionary<DateTime, List<SOAPDEDateIdentifier>>();
            foreach (KeyValuePair<DateTime, List<string>> kvp in parDate)
            {
                // One remote lookup per distinct start date, with all its performance keys at
                // once; an empty list skips the call and still gives an empty entry.
                SOAPDEDateIdentifier[] ids = kvp.Value.Count == 0 ? null : Event.getDateIdentifiersFromPartnerIds(jeton, kvp.Value.ToArray());
                List<SOAPDEDateIdentifier> list = new List<SOAPDEDateIdentifier>();
                foreach (SOAPDEDateIdentifier id in ids ?? new SOAPDEDateIdentifier[0])
                {
                    if (id == null) continue;
                    list.Add(id);
                    dicDateIdCache[id.partnerId] = id;
                }
                retour.Add(kvp.Key, list);
            }
            return retour;
        }

        /// <summary>
        /// Attaches the performance (or formula) key and resolves the selling user through the
        /// access-control session.
        /// </summary>
        private ACMTicket ToACMTicket(SOAPDACnorverexTicket t, string norvatroId)
        {
            ACMTicket ticket = new ACMTicket(t);
            ticket.NorvatroId = norvatroId;
            ticket.NorverexUser = ACMUser.GetFromNorverexId(t.userId, AccessControl, jetonAccessControl);
            return ticket;
        }

        /// <summary>
        /// Downloads the tickets sold and deleted on the performances from each start date up to
        /// dateFin (the partner's clock when not given), and the subscription tickets; the result
        /// is in VenteResult, each ticket with its performance (or formula) key and its user.
        /// </summary>
        public bool DownloadVentesNorverex(Dictionary<DateTime, List<SOAPDEDateIdentifier>> soapDateIds, List<PackTicket> lstPack, DateTime dateFin)
        {
            // venteResult is reset first, so VenteResult is empty after a failed download.
            venteResult = new List<ACMTicket>();
            try
            {
                // Without an end date, the window ends at the partner's clock, so both ends of the
                // window use the partner's time.
                if (dateFin == default(DateTime)) dateFin = GetDateServerNorverex();
                string fin = ToolBox.GetStringFromDate(dateFin);
                Dictionary<int, ACMTicket> tickets = new Dictionary<int, ACMTicket>();
                foreach (KeyValuePair<DateTime, List<SOAPDEDateIdentifier>> kvp in soapDateIds)
                {
                    Dictionary<int, string> seances = new Dictionary<int, string>();
                    foreach (SOAPDEDateIdentifier id in kvp.Value)
                        if (id != null && id.accessControlId > 0) seances[id.accessControlId] = id.partnerId;
                    if (seances.Count == 0) continue;
                    int[] dateIds = new List<int>(seances.Keys).ToArray();
                    string debut = ToolBox.GetStringFromDate(kvp.Key);
                    OnLog("DAC start : getNorverexTicketListByDateList", LogEventMessageType.DetailInfo);
                    List<SOAPDACnorverexTicket> vendus = new List<SOAPDACnorverexTicket>(AccessControl.getNorverexTicketListByDateList(jetonAccessControl, dateIds, debut, fin, true) ?? new SOAPDACnorverexTicket[0]);
                    // Deleted tickets are read after the sold ones, so a ticket both sold and
                    // deleted in the window ends with its deleted state.
                    vendus.AddRange(AccessControl.getDeletedNorverexTicketListByDateList(jetonAccessControl, dateIds, debut, fin, true) ?? new SOAPDACnorverexTicket[0]);
                    OnLog("DAC end : getNorverexTicketListByDateList", LogEventMessageType.DetailInfo);
                    foreach (SOAPDACnorverexTicket t in vendus)
                    {
                        if (t == null || !seances.ContainsKey(t.dateId)) continue;
                        // Per ticket id, the first live copy is kept and a deleted copy always
                        // replaces it. For example, sold under two start dates gives one ticket,
                        // while sold then deleted gives the deleted one.
                        if (tickets.ContainsKey(t.id) && !t.isDeleted) continue;
                        tickets[t.id] = ToACMTicket(t, seances[t.dateId]);
                    }
                }
                if (lstPack != null)
                {
                    foreach (PackTicket pt in lstPack)
                    {
                        SOAPDACnorverexTicket t = pt.TicketPack;
                        if (t == null || (tickets.ContainsKey(t.id) && !t.isDeleted)) continue;
                        string norvatroId;
                        // The formula's own ticket (its id equals packBilletId) is tied to the
                        // formula key; any other pack ticket is tied to its performance, resolved
                        // from its access-control date id, or null when unknown.
                        if (t.packId != 0 && t.id == t.packBilletId)
                            norvatroId = pt.PartnerPackId.ToString();
                        else
                        {
                            SOAPDEDateIdentifier dateId = GetDeDateId(t.dateId);
                            norvatroId = dateId == null ? null : dateId.partnerId;
                        }
                        tickets[t.id] = ToACMTicket(t, norvatroId);
                    }
                }
                venteResult = new List<ACMTicket>(tickets.Values);
                // Sorted with Common.Compare before being exposed through VenteResult.
                venteResult.Sort(Common.Compare);
                OnLog(string.Format("{0} billet(s) téléchargé(s)", venteResult.Count), LogEventMessageType.Info);
                return true;
            }
            catch (Exception ex)
            {
                OnLog(ex);
                return false;
            }
        }

        /// <summary>
        /// The back office's tariff, contingent, series and category of each partner price of the
        /// performances, and of the prices of the tickets downloaded, by partner price id.
        /// </summary>
        public Dictionary<int, TarifFiliereContingent3A> getListePricesOfSeances(List<SOAPDEDateIdentifier> dates)
        {
            Dictionary<int, TarifFiliereContingent3A> retour = new Dictionary<int, TarifFiliereContingent3A>();
            if (dates != null && dates.Count > 0)
            {
                foreach (SOAPDEPriceQuota q in Event.getPriceQuotasByDateIds(jeton, dates.ToArray()) ?? new SOAPDEPriceQuota[0])
                {
                    // The first decoded entry for a price id wins; later quotas with the same
                    // price are skipped.
                    if (q.priceId == null || retour.ContainsKey(q.priceId.norverexId)) continue;
                    TarifFiliereContingent3A t = DecodePrice(q.priceId.partnerId);
                    if (t != null) retour.Add(q.priceId.norverexId, t);
                }
            }
            foreach (ACMTicket ticket in venteResult)
            {
                foreach (SOAPDACnorverexSeat seat in ticket.seatList ?? new SOAPDACnorverexSeat[0])
                {
                    // A price id of 0 means no price on the seat and is skipped; unknown ids cost
                    // one restore call each, then they are remembered in the result.
                    if (seat.priceId == 0 || retour.ContainsKey(seat.priceId)) continue;
                    SOAPDEPriceIdentifier query = new SOAPDEPriceIdentifier();
                    query.norverexId = seat.priceId;
                    SOAPDEPriceIdentifier id = Event.restorePriceIdentifier(jeton, query);
                    TarifFiliereContingent3A t = id == null ? null : DecodePrice(id.partnerId);
                    if (t != null) retour.Add(seat.priceId, t);
                }
            }
            return retour;
        }

        /// <summary>
        /// Reservation of a ticket already integrated (its barcode among the tickets issued on
        /// this performance and transaction); empty when not found, "0" on error.
        /// </summary>
        public string resaForTicketRapatrie(ACMTicket ticket, bool isCodeBar)
        {
            try
            {
                // Only barcode mode looks tickets up; without a barcode the answer is empty, the
                // same as not found.
                if (!isCodeBar || string.IsNullOrEmpty(ticket.barcode)) return string.Empty;
                DataTable dt = dataProvider.GetLigneReservationAAnnuler(ticket.transactionId.ToString(), ticket.NorvatroId, ticket.barcode);
                if (dt != null && dt.Rows.Count > 0) return Str(dt.Rows[0], "CLE_RESERVATION");
                return string.Empty;
            }
            catch (Exception ex)
            {
                OnLog(ex);
                // "0" tells an error apart from an empty "not found", so the caller can decide
                // what to do with the ticket.
                return "0";
            }
        }

        /// <summary>
        /// The line of the performance's transmission reservation that holds the seat sold: the
        /// same "row-number" for a numbered seat, else the first unnumbered one, on the seat's
        /// floor when the partner's block is known.
        /// </summary>
        public DataRow GetLigneReservationFromReservationTransmise(string oidSalle, string cleResaTransmise, SOAPDACnorverexSeat seat, bool isCodeBar)
        {
            // Works in two passes over the lines of the transmission reservation. First an exact
            // match on floor and seat text; then, only for an unnumbered seat, any line on the
            // floor. A numbered seat with no exact match gives null.
            DataTable dt = dataProvider.GetListLigneReservationTransmis(cleResaTransmise);
            if (dt == null || dt.Rows.Count == 0 || seat == null) return null;
            string etage = null;
            if (seat.blockId != 0)
            {
                // The partner's numeric block id is resolved once through getBlockPerId and cached
                // under its text form. A failed lookup is logged, and the search then ignores the
                // floor.
                string key = seat.blockId.ToString();
                if (!dicBlockIdCache.ContainsKey(key))
                {
                    try
                    {
                        SOAPDEBlockIdentifier query = new SOAPDEBlockIdentifier();
                        query.norverexId = seat.blockId;
                        SOAPDEBlock block = Event.getBlockPerId(jeton, query);
                        if (block != null && block.id != null) dicBlockIdCache[key] = block.id;
                    }
                    catch (Exception ex)
                    {
                        OnLog(ex);
                    }
                }
                if (dicBlockIdCache.ContainsKey(key)) etage = dicBlockIdCache[key].partnerId;
            }
            // Seat text is "row-number" as sent by sendAllotment, e.g. row "B" and number "12"
            // give "B-12"; with both empty the seat is treated as unnumbered.
            string numPlace = string.IsNullOrEmpty(seat.row) && string.IsNullOrEmpty(seat.number) ? string.Empty : seat.row + "-" + seat.number;
            foreach (DataRow dr in dt.Rows)
            {
                if (etage != null && Str(dr, "CleEtage") != etage) continue;
                // For a numbered seat only the same "row-number" matches; for an unnumbered seat
                // the first line with no seat number is taken first.
                if (numPlace.Length > 0 ? Str(dr, "NumPlace") == numPlace : Str(dr, "NumPlace").Length == 0) return dr;
            }
            if (numPlace.Length > 0) return null;
            // Fallback for an unnumbered seat: the first line on the floor (or any line when the
            // floor is unknown), even if it carries a seat number.
            foreach (DataRow dr in dt.Rows)
            {
                if (etage == null || Str(dr, "CleEtage") == etage) return dr;
            }
            return null;
        }
        #endregion
    }
}
