/*
 * Value object identified by five string ids (tariff, channel, quota, series, price category).
 * Equals and GetHashCode both use all five, so equal instances hash alike and can serve as
 * dictionary keys or set members.
 */
namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class TarifFiliereContingent3A
    {
        #region _fields
        private string tarifOid;
        private string filiereOid;
        private string contingentOid;
        private string serieOid;
        private string categorieTarifaireOid;
        #endregion

        #region _properties
        public string TarifOid
        {
            get { return tarifOid; }
            set { tarifOid = value; }
        }

        public string FiliereOid
        {
            get { return filiereOid; }
            set { filiereOid = value; }
        }

        public string ContingentOid
        {
            get { return contingentOid; }
            set { contingentOid = value; }
        }

        public string SerieOid
        {
            get { return serieOid; }
            set { serieOid = value; }
        }

        public string CategorieTarifaireOid
        {
            get { return categorieTarifaireOid; }
            set { categorieTarifaireOid = value; }
        }
        #endregion

        /// <summary>
        /// All five ids start as string.Empty rather than null, so two freshly built instances
        /// compare equal.
        /// </summary>
        public TarifFiliereContingent3A(): base()
        {
            contingentOid = string.Empty;
            filiereOid = string.Empty;
            tarifOid = string.Empty;
            serieOid = string.Empty;
            categorieTarifaireOid = string.Empty;
        }

        public override bool Equals(object obj)
        {
            TarifFiliereContingent3A tfc = obj as TarifFiliereContingent3A;
            // Null or an object of another type is never equal.
            if (tfc == null) return false;

            // String == compares by ordinal value, and all five ids must match; mixing the
            // ContingentOid property with the fields reads the same values.
            return ((contingentOid == tfc.ContingentOid) && 
                (filiereOid == tfc.filiereOid) && 
                (tarifOid == tfc.tarifOid) &&
                (serieOid == tfc.serieOid) && (categorieTarifaireOid == tfc.categorieTarifaireOid));
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications wrap on overflow instead of throwing when the
            // project builds with overflow checking.
            unchecked
            {
                int hash = 17;
                // Null ids contribute 0. The field order matters, so swapping two ids between
                // fields usually changes the hash.
                hash = hash * 31 + (contingentOid == null ? 0 : contingentOid.GetHashCode());
                hash = hash * 31 + (filiereOid == null ? 0 : filiereOid.GetHashCode());
                hash = hash * 31 + (tarifOid == null ? 0 : tarifOid.GetHashCode());
                hash = hash * 31 + (serieOid == null ? 0 : serieOid.GetHashCode());
                hash = hash * 31 + (categorieTarifaireOid == null ? 0 : categorieTarifaireOid.GetHashCode());
                return hash;
            }
        }
    }
}
