// Completed handlers and event args of SOAPDACnorverexAccessControlService's ...Async methods.
namespace Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl {
    
    /// <summary>
    /// Base of every completion args type below: it keeps the array the completed call produced and
    /// exposes its first element as T, so each subclass only fixes T to its web method's return
    /// type.
    /// </summary>
    public abstract class SOAPDACCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs {
        /// <summary>
        /// Only index 0 is read; an empty array makes Result throw IndexOutOfRangeException.
        /// </summary>
        private object[] results;
        
        /// <summary>
        /// Internal, so only this assembly builds these args; exception, cancelled and userState go
        /// to AsyncCompletedEventArgs, which Result checks.
        /// </summary>
        internal SOAPDACCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public T Result {
            get {
                // Throws TargetInvocationException wrapping Error when the call failed, or
                // InvalidOperationException when it was cancelled, so a handler should test
                // e.Error and e.Cancelled before reading Result.
                this.RaiseExceptionIfNecessary();
                // For a reference type T a null element reads back as null; for bool T a null
                // element throws NullReferenceException when unboxed, and an element of another
                // type throws InvalidCastException.
                return ((T)(this.results[0]));
            }
        }
    }
    
    /// <summary>
    /// Handler signature for the getLastResultCode completion.
    /// </summary>
    public delegate void getLastResultCodeCompletedEventHandler(object sender, getLastResultCodeCompletedEventArgs e);
    
    /// <summary>
    /// Result is the code as a string, or null if the first element is null.
    /// </summary>
    public class getLastResultCodeCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal getLastResultCodeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getLastResultMessage completion.
    /// </summary>
    public delegate void getLastResultMessageCompletedEventHandler(object sender, getLastResultMessageCompletedEventArgs e);
    
    /// <summary>
    /// Result is the message string, read through the base's error and cancellation check.
    /// </summary>
    public class getLastResultMessageCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal getLastResultMessageCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the connect completion.
    /// </summary>
    public delegate void connectCompletedEventHandler(object sender, connectCompletedEventArgs e);
    
    /// <summary>
    /// Result is the string connect returned; nothing here parses it.
    /// </summary>
    public class connectCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal connectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the disconnect completion.
    /// </summary>
    public delegate void disconnectCompletedEventHandler(object sender, disconnectCompletedEventArgs e);
    
    /// <summary>
    /// Result is a string, as with connect; reading it after a failed call rethrows the wrapped
    /// error.
    /// </summary>
    public class disconnectCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal disconnectCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the isSessionConnected completion.
    /// </summary>
    public delegate void isSessionConnectedCompletedEventHandler(object sender, isSessionConnectedCompletedEventArgs e);
    
    /// <summary>
    /// Result is a bool: a null first element throws when read instead of giving false.
    /// </summary>
    public class isSessionConnectedCompletedEventArgs : SOAPDACCompletedEventArgs<bool> {
        internal isSessionConnectedCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getCountryList completion.
    /// </summary>
    public delegate void getCountryListCompletedEventHandler(object sender, getCountryListCompletedEventArgs e);
    
    /// <summary>
    /// Result is the country array; the cast passes null through, so test for null before
    /// iterating.
    /// </summary>
    public class getCountryListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACcountry[]> {
        internal getCountryListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getEventList completion.
    /// </summary>
    public delegate void getEventListCompletedEventHandler(object sender, getEventListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACevent array, the same element type as the by-id variant.
    /// </summary>
    public class getEventListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACevent[]> {
        internal getEventListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getDateListByIdList completion.
    /// </summary>
    public delegate void getDateListByIdListCompletedEventHandler(object sender, getDateListByIdListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACdate array and can be null.
    /// </summary>
    public class getDateListByIdListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACdate[]> {
        internal getDateListByIdListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getDateList completion.
    /// </summary>
    public delegate void getDateListCompletedEventHandler(object sender, getDateListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a date array of the same type as the by-id list.
    /// </summary>
    public class getDateListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACdate[]> {
        internal getDateListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getEventListByIdList completion.
    /// </summary>
    public delegate void getEventListByIdListCompletedEventHandler(object sender, getEventListByIdListCompletedEventArgs e);
    
    /// <summary>
    /// Result is an event array and can be null.
    /// </summary>
    public class getEventListByIdListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACevent[]> {
        internal getEventListByIdListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getSaleChannelByIdList completion.
    /// </summary>
    public delegate void getSaleChannelByIdListCompletedEventHandler(object sender, getSaleChannelByIdListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACsaleChannel array and can be null.
    /// </summary>
    public class getSaleChannelByIdListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACsaleChannel[]> {
        internal getSaleChannelByIdListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getPriceList completion.
    /// </summary>
    public delegate void getPriceListCompletedEventHandler(object sender, getPriceListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACprice array and can be null.
    /// </summary>
    public class getPriceListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACprice[]> {
        internal getPriceListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the savePartnerTicketList completion.
    /// </summary>
    public delegate void savePartnerTicketListCompletedEventHandler(object sender, savePartnerTicketListCompletedEventArgs e);
    
    /// <summary>
    /// Result is the string the save call returned.
    /// </summary>
    public class savePartnerTicketListCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal savePartnerTicketListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the cancelPartnerTicket completion.
    /// </summary>
    public delegate void cancelPartnerTicketCompletedEventHandler(object sender, cancelPartnerTicketCompletedEventArgs e);
    
    /// <summary>
    /// Result is the returned string; a cancelled async call throws here, whatever the ticket
    /// state.
    /// </summary>
    public class cancelPartnerTicketCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal cancelPartnerTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the cancelPartnerTicketByRep completion.
    /// </summary>
    public delegate void cancelPartnerTicketByRepCompletedEventHandler(object sender, cancelPartnerTicketByRepCompletedEventArgs e);
    
    /// <summary>
    /// Result is the returned string, read like the single-ticket variant.
    /// </summary>
    public class cancelPartnerTicketByRepCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal cancelPartnerTicketByRepCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the deletePartnerTicket completion.
    /// </summary>
    public delegate void deletePartnerTicketCompletedEventHandler(object sender, deletePartnerTicketCompletedEventArgs e);
    
    /// <summary>
    /// Result is the returned string, or null.
    /// </summary>
    public class deletePartnerTicketCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal deletePartnerTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the deletePartnerTicketByRep completion.
    /// </summary>
    public delegate void deletePartnerTicketByRepCompletedEventHandler(object sender, deletePartnerTicketByRepCompletedEventArgs e);
    
    /// <summary>
    /// Result is the returned string, or null.
    /// </summary>
    public class deletePartnerTicketByRepCompletedEventArgs : SOAPDACCompletedEventArgs<string> {
        internal deletePartnerTicketByRepCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getPartnerTicketListByBarcodeList completion.
    /// </summary>
    public delegate void getPartnerTicketListByBarcodeListCompletedEventHandler(object sender, getPartnerTicketListByBarcodeListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACpartnerTicket array and can be null.
    /// </summary>
    public class getPartnerTicketListByBarcodeListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACpartnerTicket[]> {
        internal getPartnerTicketListByBarcodeListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getPartnerTicketListByDateList completion.
    /// </summary>
    public delegate void getPartnerTicketListByDateListCompletedEventHandler(object sender, getPartnerTicketListByDateListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a partner ticket array of the same type as the barcode variant.
    /// </summary>
    public class getPartnerTicketListByDateListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACpartnerTicket[]> {
        internal getPartnerTicketListByDateListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getNorverexTicketListByDateList completion.
    /// </summary>
    public delegate void getNorverexTicketListByDateListCompletedEventHandler(object sender, getNorverexTicketListByDateListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACnorverexTicket array, which Array.Sort can order with
    /// SOAPDACnorverexTicketDateSort.
    /// </summary>
    public class getNorverexTicketListByDateListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexTicket[]> {
        internal getNorverexTicketListByDateListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getNorverexUserList completion.
    /// </summary>
    public delegate void getNorverexUserListCompletedEventHandler(object sender, getNorverexUserListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACnorverexUser array and can be null.
    /// </summary>
    public class getNorverexUserListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexUser[]> {
        internal getNorverexUserListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getDeletedNorverexTicketListByDateList completion.
    /// </summary>
    public delegate void getDeletedNorverexTicketListByDateListCompletedEventHandler(object sender, getDeletedNorverexTicketListByDateListCompletedEventArgs e);
    
    /// <summary>
    /// Result has the same ticket array type as the live list, so the two cannot be told apart by
    /// type.
    /// </summary>
    public class getDeletedNorverexTicketListByDateListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexTicket[]> {
        internal getDeletedNorverexTicketListByDateListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getNorverexTicketList completion.
    /// </summary>
    public delegate void getNorverexTicketListCompletedEventHandler(object sender, getNorverexTicketListCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACnorverexTicket array and can be null.
    /// </summary>
    public class getNorverexTicketListCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexTicket[]> {
        internal getNorverexTicketListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the scanTicket completion.
    /// </summary>
    public delegate void scanTicketCompletedEventHandler(object sender, scanTicketCompletedEventArgs e);
    
    /// <summary>
    /// Result is a bool; a null first element throws when read.
    /// </summary>
    public class scanTicketCompletedEventArgs : SOAPDACCompletedEventArgs<bool> {
        internal scanTicketCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getNorverexTransactionListByDate completion.
    /// </summary>
    public delegate void getNorverexTransactionListByDateCompletedEventHandler(object sender, getNorverexTransactionListByDateCompletedEventArgs e);
    
    /// <summary>
    /// Result is a SOAPDACnorverexTransaction array and can be null.
    /// </summary>
    public class getNorverexTransactionListByDateCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexTransaction[]> {
        internal getNorverexTransactionListByDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
    
    /// <summary>
    /// Handler signature for the getDeletedNorverexTransactionListByDate completion.
    /// </summary>
    public delegate void getDeletedNorverexTransactionListByDateCompletedEventHandler(object sender, getDeletedNorverexTransactionListByDateCompletedEventArgs e);
    
    /// <summary>
    /// Result has the same transaction array type as the live list and can be null.
    /// </summary>
    public class getDeletedNorverexTransactionListByDateCompletedEventArgs : SOAPDACCompletedEventArgs<SOAPDACnorverexTransaction[]> {
        internal getDeletedNorverexTransactionListByDateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : base(results, exception, cancelled, userState) { }
    }
}
