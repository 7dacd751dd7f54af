/*
 * Lists text formatting modes numbered by hand from 1 to 14; no member is 0, so a default value of
 * this enum matches none of them.
 */
namespace Norvatro.Common
{
    public enum ToolTexteFormaterFormats
    {
        DoubleVersPourCent = 1,
        ChiffreSepareParTrois = 2,
        Euros = 3,
        DateVersNumeroJourAnnee = 4,
        DateVersNumeroJourMois = 5,
        DateVersNomJour = 6,
        DateVersHeure = 7,
        DateVersHeureDotDotMinute = 8,
        DateVersNumeroMois = 9,
        DateVersNomMois = 10,
        DateVersAnnee = 11,
        DateVersNumeroSemaine = 12,
        DateVersSecondes = 13,
        DateVersMillisecondes = 14,
    }
}
