/*
 * COM dual interface giving read-only access to one Siege record. It exposes its keys (place,
 * bloc, poste, etage, denomination, serie, image, contingent, point of access, reservation and
 * reservation line), row and in-row numbers, status, labels and an Acces flag. Nothing can be set
 * through it; the Change methods of IRendererControler take it as their target.
 */
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan
{
    [GuidAttribute("2BF16931-56E7-493d-9279-66E4106376D5")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface ISiegeData
    {
        int Cle_Poste { get; }

        int Cle_Bloc { get; }

        string LibelleEtage { get; }

        string LibelleDenomination { get; }

        string LibelleSerie { get; }

        string LibelleContingent { get; }

        string NumeroPlace { get; }

        int Cle_PlaceRep { get; }

        int Statut { get; }

        int Cle_etage { get; }

        int Cle_denomination { get; }

        int Cle_PointAcces { get; }

        int Cle_serie { get; }

        int Cle_Image { get; }

        int Cle_contingent { get; }

        int NumeroDeRang { get; }

        int NumeroDansRang { get; }

        string LibelleZone { get; }

        string NumeroBis { get; }

        int Cle_place { get; }

        int Cle_Reservation { get; }

        int Cle_LigneReservation { get; }

        bool Acces { get; }
    }
}
