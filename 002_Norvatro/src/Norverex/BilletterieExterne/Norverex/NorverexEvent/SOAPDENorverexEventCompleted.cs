// Completed handlers and event args of SOAPDENorverexEventService's ...Async methods.
namespace Norvatro.Norverex.BilletterieExterne.Norverex.NorverexEvent {
    
    /// <summary>
    /// Shared base for all the typed completion arguments below. Each subclass only fixes T, so
    /// reading a result works the same way for every operation. Deriving from
    /// AsyncCompletedEventArgs gives every subclass Error, Cancelled and UserState, which handlers
    /// should check before reading Result.
    /// </summary>
    public abstract class SOAPDECompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Holds the reply values as the caller passed them. Only element 0 is ever read, so any
        /// further elements are ignored. The field is not readonly, but nothing in this class
        /// reassigns it after construction.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// The constructor is internal, so only code in this assembly can build these arguments;
        /// handlers elsewhere receive them but cannot create them. The exception, cancelled flag
        /// and user state go to the base class unchanged.
        /// </summary>
        internal SOAPDECompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            // Stores the array reference, not a copy, so any later change the caller makes to the
            // array shows up in Result.
            this.results = results;
        }
        
        /// <summary>
        /// Typed view of the first reply value. It only yields a value when the call neither failed
        /// nor was cancelled.
        /// </summary>
        public T Result {
            get {
                // Runs before results is touched, so a failed or cancelled call surfaces as an
                // exception here. The base class throws TargetInvocationException wrapping Error
                // when Error is set, and otherwise InvalidOperationException when Cancelled is
                // true. To avoid the throw, test Error and Cancelled first.
                this.RaiseExceptionIfNecessary();
                // A null array throws NullReferenceException, and an empty one throws
                // IndexOutOfRangeException. An element of the wrong type throws
                // InvalidCastException. For a value type T such as bool, a null element cannot be
                // unboxed and throws; for string or array T, a null element comes back as null.
                // Example: results {true} with T bool gives true, and results {null} with T string
                // gives null.
                return ((T)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Every handler delegate here takes the raising object as sender and its matching arguments
    /// class as e. A method written for one operation's arguments cannot be attached to another
    /// operation's delegate.
    /// </summary>
    public delegate void getLastCommandStatusCompletedEventHandler(object sender, getLastCommandStatusCompletedEventArgs e);
    
    /// <summary>
    /// Result is read as SOAPDEStatus through the shared cast, so the failure rules of the base
    /// Result apply here too.
    /// </summary>
    public class getLastCommandStatusCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEStatus> {
        /// <summary>
        /// Like every constructor in this file, it adds nothing of its own. All four values go
        /// straight to the base, so behaviour differs between subclasses only through T.
        /// </summary>
        internal getLastCommandStatusCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Fires with connect's reply. A handler that keeps the returned string should check Error
    /// first, since reading Result on a failed call throws instead of returning null.
    /// </summary>
    public delegate void connectCompletedEventHandler(object sender, connectCompletedEventArgs e);
    
    /// <summary>
    /// T is string, so a null first element gives a null Result rather than an exception; callers
    /// must handle that case themselves.
    /// </summary>
    public class connectCompletedEventArgs : SOAPDECompletedEventArgs<string> {
        internal connectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Uses the plain AsyncCompletedEventArgs, so there is no Result at all. Success means only
    /// that Error is null and Cancelled is false.
    /// </summary>
    public delegate void disconnectCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
    
    public delegate void BindPriceToStructureTypeCompletedEventHandler(object sender, BindPriceToStructureTypeCompletedEventArgs e);
    
    /// <summary>
    /// T is bool, a value type, so a null first element makes Result throw rather than read as
    /// false.
    /// </summary>
    public class BindPriceToStructureTypeCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal BindPriceToStructureTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPriceITRCompletedEventHandler(object sender, addPriceITRCompletedEventArgs e);
    
    /// <summary>
    /// Same result type as addPriceCompletedEventArgs, but the two classes are distinct. Their
    /// handlers are therefore not interchangeable, even though both yield a SOAPDEPriceIdentifier.
    /// </summary>
    public class addPriceITRCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier> {
        internal addPriceITRCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPriceCompletedEventHandler(object sender, addPriceCompletedEventArgs e);
    
    public class addPriceCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier> {
        internal addPriceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPricesCompletedEventHandler(object sender, addPricesCompletedEventArgs e);
    
    /// <summary>
    /// Result is the stored array instance itself. A handler that sorts or edits it changes what
    /// any later read of Result on this object returns. A null element gives null, and an empty
    /// array is returned as is.
    /// </summary>
    public class addPricesCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier[]> {
        internal addPricesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPriceGroupCompletedEventHandler(object sender, addPriceGroupCompletedEventArgs e);
    
    /// <summary>
    /// Single SOAPDEPriceGroupIdentifier result, read through the base cast.
    /// </summary>
    public class addPriceGroupCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceGroupIdentifier> {
        internal addPriceGroupCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPromoterCompletedEventHandler(object sender, addPromoterCompletedEventArgs e);
    
    public class addPromoterCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPromoterIdentifier> {
        internal addPromoterCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addVenueCompletedEventHandler(object sender, addVenueCompletedEventArgs e);
    
    public class addVenueCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEVenueIdentifier> {
        internal addVenueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getAllVenuesCompletedEventHandler(object sender, getAllVenuesCompletedEventArgs e);
    
    /// <summary>
    /// Array result: a null first element gives a null Result, so a handler that iterates it should
    /// check for null.
    /// </summary>
    public class getAllVenuesCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEVenue[]> {
        internal getAllVenuesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getDateIdentifiersFromPartnerIdsCompletedEventHandler(object sender, getDateIdentifiersFromPartnerIdsCompletedEventArgs e);
    
    /// <summary>
    /// Array of SOAPDEDateIdentifier, with the same null and empty rules as the other array
    /// results.
    /// </summary>
    public class getDateIdentifiersFromPartnerIdsCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDateIdentifier[]> {
        internal getDateIdentifiersFromPartnerIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getDateTimeCompletedEventHandler(object sender, getDateTimeCompletedEventArgs e);
    
    /// <summary>
    /// The reply arrives as a string, not a DateTime. Any parsing, and the handling of its format,
    /// is left to the handler.
    /// </summary>
    public class getDateTimeCompletedEventArgs : SOAPDECompletedEventArgs<string> {
        internal getDateTimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getEventIdentifiersFromPartnerIdsCompletedEventHandler(object sender, getEventIdentifiersFromPartnerIdsCompletedEventArgs e);
    
    /// <summary>
    /// Array of SOAPDEEventIdentifier; unlike addEventCompletedEventArgs, this yields many
    /// identifiers rather than one.
    /// </summary>
    public class getEventIdentifiersFromPartnerIdsCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEEventIdentifier[]> {
        internal getEventIdentifiersFromPartnerIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getPriceByPartnerIdCompletedEventHandler(object sender, getPriceByPartnerIdCompletedEventArgs e);
    
    /// <summary>
    /// Yields the same type as addPrice, savePrice and restorePriceIdentifier, so one helper taking
    /// SOAPDEPriceIdentifier can serve all four handlers.
    /// </summary>
    public class getPriceByPartnerIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier> {
        internal getPriceByPartnerIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getPriceQuotasByDateIdsCompletedEventHandler(object sender, getPriceQuotasByDateIdsCompletedEventArgs e);
    
    /// <summary>
    /// Both this class and getPriceQuotasByEventIdCompletedEventArgs yield SOAPDEPriceQuota[]; only
    /// the delegate each one pairs with tells them apart.
    /// </summary>
    public class getPriceQuotasByDateIdsCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceQuota[]> {
        internal getPriceQuotasByDateIdsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getPriceQuotasByEventIdCompletedEventHandler(object sender, getPriceQuotasByEventIdCompletedEventArgs e);
    
    public class getPriceQuotasByEventIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceQuota[]> {
        internal getPriceQuotasByEventIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getVenueCompletedEventHandler(object sender, getVenueCompletedEventArgs e);
    
    /// <summary>
    /// Single SOAPDEVenue, while getAllVenuesCompletedEventArgs yields an array of the same element
    /// type.
    /// </summary>
    public class getVenueCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEVenue> {
        internal getVenueCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addEventCompletedEventHandler(object sender, addEventCompletedEventArgs e);
    
    public class addEventCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEEventIdentifier> {
        internal addEventCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addDateITRCompletedEventHandler(object sender, addDateITRCompletedEventArgs e);
    
    /// <summary>
    /// Yields SOAPDEDateIdentifier, the same type as addDate, saveDate and restoreDateIdentifier.
    /// </summary>
    public class addDateITRCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDateIdentifier> {
        internal addDateITRCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addDateCompletedEventHandler(object sender, addDateCompletedEventArgs e);
    
    public class addDateCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDateIdentifier> {
        internal addDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addAllotmentCompletedEventHandler(object sender, addAllotmentCompletedEventArgs e);
    
    /// <summary>
    /// Typed as an array of SOAPDEAllotmentResult even though the name is singular, so handlers
    /// must expect zero, one or many entries.
    /// </summary>
    public class addAllotmentCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEAllotmentResult[]> {
        internal addAllotmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addAllotmentsCompletedEventHandler(object sender, addAllotmentsCompletedEventArgs e);
    
    /// <summary>
    /// Same result type as addAllotment and delAllotment, so one handler body can inspect all three
    /// kinds of reply.
    /// </summary>
    public class addAllotmentsCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEAllotmentResult[]> {
        internal addAllotmentsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void delAllotmentCompletedEventHandler(object sender, delAllotmentCompletedEventArgs e);
    
    /// <summary>
    /// The delete reply is an array of SOAPDEAllotmentResult rather than a bool, unlike delZoneEvt
    /// and delAccessType.
    /// </summary>
    public class delAllotmentCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEAllotmentResult[]> {
        internal delAllotmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getAllotmentCompletedEventHandler(object sender, getAllotmentCompletedEventArgs e);
    
    /// <summary>
    /// Element type is SOAPDESeat, not SOAPDESeatIdentifier as in
    /// getSeatsByBlockGroupIdCompletedEventArgs; the two arrays are not assignable to each other.
    /// </summary>
    public class getAllotmentCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDESeat[]> {
        internal getAllotmentCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getBlockPerIdCompletedEventHandler(object sender, getBlockPerIdCompletedEventArgs e);
    
    /// <summary>
    /// Single SOAPDEBlock; getBlocksPerVenueIdCompletedEventArgs yields an array of the same type.
    /// </summary>
    public class getBlockPerIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEBlock> {
        internal getBlockPerIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getBlockGroupPerIdCompletedEventHandler(object sender, getBlockGroupPerIdCompletedEventArgs e);
    
    /// <summary>
    /// Single SOAPDEBlockGroup; the per-venue variant below returns an array of it.
    /// </summary>
    public class getBlockGroupPerIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEBlockGroup> {
        internal getBlockGroupPerIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getBlocksPerVenueIdCompletedEventHandler(object sender, getBlocksPerVenueIdCompletedEventArgs e);
    
    public class getBlocksPerVenueIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEBlock[]> {
        internal getBlocksPerVenueIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getBlockGroupsPerVenueIdCompletedEventHandler(object sender, getBlockGroupsPerVenueIdCompletedEventArgs e);
    
    public class getBlockGroupsPerVenueIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEBlockGroup[]> {
        internal getBlockGroupsPerVenueIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getSeatsByBlockGroupIdCompletedEventHandler(object sender, getSeatsByBlockGroupIdCompletedEventArgs e);
    
    /// <summary>
    /// Array of SOAPDESeatIdentifier; a null first element gives a null Result.
    /// </summary>
    public class getSeatsByBlockGroupIdCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDESeatIdentifier[]> {
        internal getSeatsByBlockGroupIdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void setDateStateCompletedEventHandler(object sender, setDateStateCompletedEventArgs e);
    
    /// <summary>
    /// bool result: like every bool result in this file, a null first element throws when Result is
    /// read.
    /// </summary>
    public class setDateStateCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal setDateStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void setEventStateCompletedEventHandler(object sender, setEventStateCompletedEventArgs e);
    
    /// <summary>
    /// bool result with the same unboxing rule as setDateState.
    /// </summary>
    public class setEventStateCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal setEventStateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void setEventZonesCompletedEventHandler(object sender, setEventZonesCompletedEventArgs e);
    
    /// <summary>
    /// bool result; the flag is read only from element 0.
    /// </summary>
    public class setEventZonesCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal setEventZonesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addZoneCompletedEventHandler(object sender, addZoneCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEZoneIdentifier, whereas the matching delete operation below yields only a
    /// bool.
    /// </summary>
    public class addZoneCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEZoneIdentifier> {
        internal addZoneCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void delZoneEvtCompletedEventHandler(object sender, delZoneEvtCompletedEventArgs e);
    
    /// <summary>
    /// bool result: reading Result after a failed call throws before the value is reached.
    /// </summary>
    public class delZoneEvtCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal delZoneEvtCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addAccessTypeCompletedEventHandler(object sender, addAccessTypeCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEAccessTypeIdentifier; delAccessType's reply is a bool.
    /// </summary>
    public class addAccessTypeCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEAccessTypeIdentifier> {
        internal addAccessTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void delAccessTypeCompletedEventHandler(object sender, delAccessTypeCompletedEventArgs e);
    
    public class delAccessTypeCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal delAccessTypeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addAccessPointControlCompletedEventHandler(object sender, addAccessPointControlCompletedEventArgs e);
    
    /// <summary>
    /// bool result; a null or non-bool element throws when Result is read.
    /// </summary>
    public class addAccessPointControlCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal addAccessPointControlCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addFormuleAdhesionCompletedEventHandler(object sender, addFormuleAdhesionCompletedEventArgs e);
    
    /// <summary>
    /// bool result, read through the same cast as the others.
    /// </summary>
    public class addFormuleAdhesionCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal addFormuleAdhesionCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void saveEventCompletedEventHandler(object sender, saveEventCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEEventIdentifier, the same type as addEvent.
    /// </summary>
    public class saveEventCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEEventIdentifier> {
        internal saveEventCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void saveDateCompletedEventHandler(object sender, saveDateCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEDateIdentifier, matching addDate and restoreDateIdentifier.
    /// </summary>
    public class saveDateCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDateIdentifier> {
        internal saveDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void savePriceCompletedEventHandler(object sender, savePriceCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEPriceIdentifier, matching addPrice and restorePriceIdentifier.
    /// </summary>
    public class savePriceCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier> {
        internal savePriceCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addPackCompletedEventHandler(object sender, addPackCompletedEventArgs e);
    
    /// <summary>
    /// Single SOAPDEPackIdentifier result.
    /// </summary>
    public class addPackCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPackIdentifier> {
        internal addPackCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void restoreDateIdentifierCompletedEventHandler(object sender, restoreDateIdentifierCompletedEventArgs e);
    
    /// <summary>
    /// Yields a SOAPDEDateIdentifier like the add and save date results, so they can share handling
    /// code.
    /// </summary>
    public class restoreDateIdentifierCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDateIdentifier> {
        internal restoreDateIdentifierCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void restorePriceIdentifierCompletedEventHandler(object sender, restorePriceIdentifierCompletedEventArgs e);
    
    public class restorePriceIdentifierCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPriceIdentifier> {
        internal restorePriceIdentifierCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getPackDatesCompletedEventHandler(object sender, getPackDatesCompletedEventArgs e);
    
    /// <summary>
    /// Array of SOAPDEPackDate; check for null before iterating.
    /// </summary>
    public class getPackDatesCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEPackDate[]> {
        internal getPackDatesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void addStructureCompletedEventHandler(object sender, addStructureCompletedEventArgs e);
    
    /// <summary>
    /// bool result; a null element cannot be unboxed and throws.
    /// </summary>
    public class addStructureCompletedEventArgs : SOAPDECompletedEventArgs<bool> {
        internal addStructureCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    public delegate void getDateCompletedEventHandler(object sender, getDateCompletedEventArgs e);
    
    /// <summary>
    /// Yields a full SOAPDEDate rather than the SOAPDEDateIdentifier returned by the add, save and
    /// restore date operations.
    /// </summary>
    public class getDateCompletedEventArgs : SOAPDECompletedEventArgs<SOAPDEDate> {
        internal getDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
