/*
 * Plain data holder that pairs the partner-side pack id and the service-side pack id with the
 * access-control ticket for that pack. Every property is a straight get/set with no checks, so the
 * ids default to 0 and the ticket to null.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class PackTicket
    {
		private int partnerPackId;
		private int norverexPackId;
		private Norverex.AccessControl.SOAPDACnorverexTicket ticketPack;
		
		public PackTicket()
        {
        }
        public int PartnerPackId
        {
            get { return partnerPackId; }
            set { partnerPackId = value; }
        }
        public int NorverexPackId
        {
            get { return norverexPackId; }
            set { norverexPackId = value; }
        }
        public Norverex.AccessControl.SOAPDACnorverexTicket TicketPack
        {
            get { return ticketPack; }
            set { ticketPack = value; }
        }
    }
}
