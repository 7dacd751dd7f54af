/*
 * Holds three string keys (manifestation, seance and contingent) as a plain settable parameter
 * object; no field is initialized, so each key stays null until it is assigned.
 */
namespace Norvatro.Norverex.BilletterieExterne
{
    public class CParametreSeances
    {
        private string cleManifestation;
        private string cleSeance;
        private string cleContingent;

        public string CleManifestation
        {
            get { return cleManifestation;}
            set {cleManifestation= value;}
        }
        public string CleSeance
        {
            get{ return cleSeance;}
            set{cleSeance=value;}
        }
        public string CleContingent
        {
            get{ return cleContingent;}
            set{cleContingent=value;}
        }

        public CParametreSeances()
        {
        }
    }
}
