/*
 * Declares the two solutions a manager can be requested for and the operations every manager
 * offers: a web service connection check, one initialisation method per mode, methods that add
 * show or subscription parameters, and the send, retrieve and release calls.
 */
namespace Norvatro.Norverex.BilletterieExterne.Interfaces
{
    /// <summary>
    /// Solutions NorverexManagerFactory can give a manager for.
    /// </summary>
    public enum SolutionType
    {
        /// <summary>
        /// Explicit values fix the integer each solution maps to when it is converted to or from
        /// int.
        /// </summary>
        Manager3A = 0,
        ManagerSS = 1
    }

    /// <summary>
    /// The manager's jobs as NorverexManagerFactory hands them out.
    /// </summary>
    public interface INorverexManager
    {
        bool CheckWebServiceConnection(string p_ctnString, int p_type);

        void InitManager(string p_ctnString, int p_type, string cleUtilisateur);

        void InitTransmission(string p_ctnString, int p_type, string cleUtilisateur, bool informationsDetaillees);

        void InitRapatriement(string p_ctnString, int p_type, string cleUtilisateur, bool integrerFraisRetraitRevendeur, bool informationsDetaillees);

        void InitLiberation(string p_ctnString, int p_type, string cleUtilisateur);

        void AddParametreSeance(string cleSpectacle, string cleRepresentation, string cleContingent);

        bool SendContingent();

        void AddParametreAbo(string aCleabo, string aCleCatTarif);

        bool SendAbonnement();

        void RapatrierVentesGlobal(int maxItems);

        bool liberer();
    }
}
