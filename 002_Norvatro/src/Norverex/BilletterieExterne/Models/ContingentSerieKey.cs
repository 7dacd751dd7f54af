/*
 * Composite key of four identifier strings whose Equals and GetHashCode both cover every field, so
 * two instances built from the same values act as one key in a Dictionary or HashSet.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class ContingentSerieKey
    {
        /// <summary>
        /// Fields are public and writable, and changing one while the instance sits in a hashed
        /// collection changes its hash, so the entry can no longer be found.
        /// </summary>
        public string ContingentOid;
        public string FiliereOid;
        public string SerieOid;
        public string SeanceOid;

        public ContingentSerieKey(string contingentOid, string filiereOid, string serieOid, string seanceCle)
        {
            FiliereOid = filiereOid;
            ContingentOid = contingentOid;
            SerieOid = serieOid;
            SeanceOid = seanceCle;
        }

        /// <summary>
        /// FiliereOid becomes empty rather than null, so this key equals a four-argument key given
        /// an empty filiere but not one given null.
        /// </summary>
        public ContingentSerieKey(string contingentOid, string serieOid, string seanceCle)
        {
            FiliereOid = string.Empty;
            ContingentOid = contingentOid;
            SerieOid = serieOid;
            SeanceOid = seanceCle;
        }

        /// <summary>
        /// A null or differently typed argument makes the cast or the field access throw, and the
        /// catch turns that into false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                ContingentSerieKey contingent = (ContingentSerieKey)obj;

                return contingent.FiliereOid == FiliereOid && contingent.ContingentOid == ContingentOid && contingent.SerieOid == SerieOid && contingent.SeanceOid == SeanceOid;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Null and empty both hash to 0, and the XOR of the four hashes ignores which field
            // holds which value.
            int h1 = string.IsNullOrEmpty(ContingentOid) ? 0 : ContingentOid.GetHashCode();
            int h2 = string.IsNullOrEmpty(FiliereOid) ? 0 : FiliereOid.GetHashCode();
            int h3 = string.IsNullOrEmpty(SerieOid) ? 0 : SerieOid.GetHashCode();
            int h4 = string.IsNullOrEmpty(SeanceOid) ? 0 : SeanceOid.GetHashCode();

            return h1 ^ h2 ^ h3 ^ h4;
        }
    }
}
