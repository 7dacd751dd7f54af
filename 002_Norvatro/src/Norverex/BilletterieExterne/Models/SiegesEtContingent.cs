/*
 * Defines composite string keys with value equality and hashing so they can serve as dictionary or
 * set keys, plus a string-keyed dictionary type and a ticket type built from an access-control
 * ticket. DoubleKeyString compares its two strings with ==, which is ordinal, and TripleKeyString
 * extends it with a third string. EtagesBlocsEtRangs only exposes the three parts under public
 * names through the protected accessors. ACMTicket sets its fields from a source ticket in its
 * constructor and wraps the source userId in a new ACMUser.
 */
using System;
using System.Collections.Generic;

namespace Norvatro.Norverex.BilletterieExterne.Models
{
    /// <summary>
    /// Adds no members: it is a Dictionary keyed by string with ContingentSerieKey values, under
    /// its own name.
    /// </summary>
    public class SiegesEtContingent : Dictionary<string, ContingentSerieKey>
    {

    }

    public class DoubleKeyString
    {
        private string string1;

        protected string String1
        {
            get { return string1; }
            set { string1 = value; }
        }
        private string string2;

        protected string String2
        {
            get { return string2; }
            set { string2 = value; }
        }

	    /// <summary>
	    /// Empty strings rather than null keep GetHashCode from throwing on a key built with this
	    /// constructor.
	    /// </summary>
	    public DoubleKeyString()
	    {
            string1=string.Empty;
            string2=string.Empty;
	    }
        public DoubleKeyString(string string1, string string2)
		{
            this.string1 = string1;
            this.string2 = string2;
        }

        /// <summary>
        /// Two keys are equal when both strings match ordinally, and any object that is not a
        /// DoubleKeyString, including null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            DoubleKeyString other = obj as DoubleKeyString;
            if (other == null) return false;
            return other.string1 == string1 && other.string2 == string2;
        }

        /// <summary>
        /// XOR of the two hashes ignores order, so ("a","b") and ("b","a") get the same hash even
        /// though Equals tells them apart, and ("x","x") always hashes to 0. A null part passed to
        /// the two-argument constructor makes this call throw.
        /// </summary>
        public override int GetHashCode()
        {
            return string1.GetHashCode() ^ string2.GetHashCode();
        }
    }
    public class TripleKeyString : DoubleKeyString
    {
        private string string3;

        protected string String3
        {
            get { return string3; }
            set { string3 = value; }
        }

        public TripleKeyString():base()
        {
            string3 = string.Empty;
        }

        public TripleKeyString(string s1, string s2, string s3):base(s1,s2)
        {
            string3 = s3;
        }

        public override bool Equals(object obj)
        {
            TripleKeyString other = obj as TripleKeyString;
            if (other == null) return false;
            // The first two parts are read through the protected properties because the base
            // fields are private to DoubleKeyString.
            return other.String1 == String1 && other.String2 == String2 && other.string3 == string3;
        }

        public override int GetHashCode()
        {
            return String1.GetHashCode() ^ String2.GetHashCode() ^ string3.GetHashCode();
        }
    }
    public class EtagesBlocsEtRangs : TripleKeyString
    {
        public string CleEtage
        {
            get { return String1; }
            set { String1 = value; }
        }
        public string BlockId
        {
            get { return String2; }
            set { String2 = value; }
        }
        public string Rang
        {
            get { return String3; }

            set { String3 = value; }
        }
        public EtagesBlocsEtRangs(string cleEtage, string blockId, string rang)
            :base(cleEtage, blockId, rang)
        {
           
        }
    }
    /// <summary>
    /// Object for Access Control Management
    /// </summary>
    public class ACMTicket : Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl.SOAPDACnorverexTicket
    {
        ACMUser norverexUser;

        public ACMUser NorverexUser
        {
            get { return norverexUser; }
            set { norverexUser = value; }
        }

        string norvatroId;
        public string NorvatroId
        {
            get { return norvatroId; }
            set { norvatroId = value; }
        }

        /// <summary>
        /// The userId from the source ticket is kept both as the raw value and inside a new
        /// ACMUser.
        /// </summary>
        public ACMTicket(Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl.SOAPDACnorverexTicket ticket)
        {
            this.barcode = ticket.barcode;
            this.dateId = ticket.dateId;
            this.dateOfDelete = ticket.dateOfDelete;
            this.dateOfPurchase = ticket.dateOfPurchase;
            this.NorverexUser = new ACMUser(ticket.userId);
            this.firstName = ticket.firstName;
            this.isCancelled = ticket.isCancelled;
            this.isDeleted = ticket.isDeleted;
            this.lastName = ticket.lastName;
            this.seatList = ticket.seatList;
            this.transactionId = ticket.transactionId;
            this.userId = ticket.userId;
            this.paymentMethod = ticket.paymentMethod;
            this.distributionMethod = ticket.distributionMethod;
            this.paymentPlatform = ticket.paymentPlatform;
            this.salesChannelId = ticket.salesChannelId;
            this.id = ticket.id;
            this.packBilletId = ticket.packBilletId;
            this.packId = ticket.packId;
        }
    }
}
