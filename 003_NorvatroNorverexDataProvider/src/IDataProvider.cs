/*
 * Declares the data-access contract that DataProviderFactory returns, which MySQLDataProvider and
 * SQLServerDataProvider fulfil so callers use one surface whatever the database type. Reads come
 * back as DataTable, DataRow, List<string> or scalar values. Writes report a bool or a string key
 * of the created record, and several members return extra values through out parameters. Keys are
 * typed as int, Int64 or string depending on the member, so a key obtained from one call may need
 * converting before it is passed to another.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;

namespace Norvatro.Norverex.DataProvider
{
    /**
     * Interface du dataprovider
     */
    public interface IDataProvider
    {
        DataTable getDefaultParametrageNorverex();

        DataTable getPreferencesSites();

        /// <summary>
        /// One call takes a whole array of OIDs together with the query text, a primary-key name
        /// and a parameter name, and returns all the results as a single DataTable.
        /// </summary>
        DataTable ExecuteCommandeWithListOIDs(string p_query, string p_primaryKey, string p_paramName, string[] p_listOIDs);

        DataTable getManifestationsForSeances(string[] p_listSeances);

        DataTable getEspacesForSeances(string[] p_listSeances);

        /// <summary>
        /// Besides the séance array, takes a default category, a default series and an int margin,
        /// all of which go straight to the implementation.
        /// </summary>
        DataTable getTarifsForSeances(string[] p_listSeances, string p_categorieParDefaut, string p_serieParDefaut, int p_dgtMargin);

        DataTable getSeances(string[] p_listSeances, string p_filiere, string p_contingent);

        DataTable getPlacesForSeances(string[] p_listSeances, string p_filiere, string p_contingent, string p_serieParDefaut);

        DataTable getSeanceDetail(string[] p_listSeances);

        DataTable GetListeManifestations(int pClePointControl);

        DataTable GetListeSeances(string pOidManisfestation, int pClePointControl);

        /// <summary>
        /// The first parameter is named p; CreateAccesExterne takes pClePointControl in the same
        /// position, followed by the same three types in the same order.
        /// </summary>
        bool CreateAcces(int p, DateTime l_DateCompostage, string pCodeBar, string pCleNorverex);

        /// <summary>
        /// CreateMultipleAcces and DeleteMultipleAcces have the same shape, a control-point key
        /// plus one string array, so an array built for one call can also be passed to the other.
        /// </summary>
        bool CreateMultipleAcces(int pClePointControle, string[] dateCodebarCleArray);

        bool DeleteMultipleAcces(int pClePointControle, string[] dateCodebarCleArray);

        bool CreateAccesExterne(int pClePointControl, DateTime p_DateCompostage, string pCodeBar, string pCleNorverex);

        DataTable GetListesAdhesions(int pClePointControl, int pCleSeance);

        /// <summary>
        /// In this overload the séances arrive as one String, not as the string[] that the
        /// lowercase getters take. The next overload puts the control point first and takes only
        /// one bool.
        /// </summary>
        DataTable GetBillets(int pClePointControle, DateTime pMinDate, DateTime pMaxDate, bool pVenteDuJour, bool pRepDuJour, int pCleNorverex, String pListeSeances, DateTime pMinDateOpen);

        DataTable GetBillets(int pClePointControl, string pListeSeances, DateTime pMinDate, DateTime pMaxDate, bool pBilletDuJour);

        DataTable GetIdRepIdCaisse(string pListeSeances);

        DataTable GetSeances(int pClePointControl);

        int GetClePointControl(string pIp, string pId);

        /// <summary>
        /// Returns a single DataRow, not a table. The Externe variant below also takes the
        /// control-point key.
        /// </summary>
        DataRow GetBilletOnline(string pCodeBarre);

        DataRow GetBilletOnlineExterne(int pClePointControl, string pCodeBarre);

        List<string> GetListeSeanceOids(int pClePointControl, int pCleDigitck, bool pBilletDuJour, bool pRepDuJour);

        System.DateTime GetServerDate();

        void ReconstruireIndexes();

        /// <summary>
        /// Three independent bool switches, so a single call can combine any of eight flag
        /// settings.
        /// </summary>
        void MaintenanceTable(bool pTruncate, bool pReprise, bool pPurge);

        void CleanReservationsTransmises();

        /// <summary>
        /// Returns nothing and has no out parameters, so any result stays inside the
        /// implementation.
        /// </summary>
        void getListePaysCiviliteNorverex();

        DataTable GetInfosManifestations(string oidManifestation);

        DataTable GetInfosEspace(string oidSeance);

        DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternes(string oidSeance, string contingent, int statutPlace);

        /// <summary>
        /// These two overloads differ only in whether a contingent string comes before the two int
        /// statuses.
        /// </summary>
        DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, string contingent, int statutRepresentation, int statutPlace);

        DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlace(string oidSeance, int statutRepresentation, int statutPlace);

        DataTable GetTarifsForNorverexTransmit(string oidSeance, string cleContingent, bool isNumerote);

        /// <summary>
        /// The overloads take either one contingent string or a List&lt;string&gt; of contingents.
        /// </summary>
        bool IsSeanceNumeroteMixte(string oidSeance, string contingent);

        bool IsSeanceNumeroteMixte(string oidSeance, List<string> listContingent);

        String GetLibelleContingent(string cleContingent);

        String GetLibelleFiliereVente(string cleFiliereVente);

        String GetModeReglement(int cleModeReglement, bool isVEL);

        /// <summary>
        /// Returns a bool, and also both labels through out parameters. Implementations must assign
        /// both strings before any normal return, whatever the bool value.
        /// </summary>
        bool GetLibelleContingentSerie(string cleContingent, string cleSerie, out String libelleCtg, out String libelleSerie);

        DataTable GetInfosSeance(string cleSeance);

        DataTable GetListPlaceRepresentation(string oidSeance, string oidContingent, string oidSerie, string zone);

        DataTable GetPlaceRepresentation(string oidSeance, string oidContingent, string oidSerie, string idPlace);

        DataTable GetListLigneReservationTransmis(string cleReservationTransmise);

        String CreateCommande(string cleClient, string nomCommande, string cleUtilisateur, DateTime dateTransaction);

        /// <summary>
        /// Returns nothing directly; its three results come back through out parameters, the last
        /// one a Boolean.
        /// </summary>
        void GetModeRetrait(int cleModeRetraitNorverex, out string cleModeRetrait, out string libelleModeRetrait, out Boolean isEdite);

        void GetLibelleModeRetraitDigi(int cleModeRetraitNorverex, out string libelleModeRetrait);

        /// <summary>
        /// Takes eighteen parameters, with many String values side by side that the compiler cannot
        /// tell apart if swapped. lCleCommande is Int64 while CreateCommande returns a String, so
        /// callers convert the key between the two calls.
        /// </summary>
        String CreateReservation(String adresse, Int64 lCleCommande, Int64 lCleRepresentation, Int64 lCleUtilisateur, Int64 lCleClient, String codepostal, String email, String nom, String pays, String telmob, String ville, String cleModeRetrait, Int64 cleFiliereVente, String numTransaction, String libelleModeRetrait, String commentairePlace, DateTime Datereservation, DateTime HeureReservation);

        bool ReseravationExist(string sNumTransaction, string sRepresentation);

        DataTable GetLigneReservationAAnnuler(string sNumTransaction, string sRepresentation, string sBarCode);

        String GetCommande(string sNumTransaction);

        /// <summary>
        /// The reservation key is Int64 here, while CreateReservation returns a String, so the key
        /// is converted between the two calls. Price and droitdeGarde are Double.
        /// </summary>
        String CreateLigneReservation(Int64 cleCatTarif, Int64 clePlaceRepresentation, Int64 cleReservation,
            Int64 cleUtilisateur, Double prix, Double droitdeGarde, DateTime date, DateTime heure);

        Int32 GetQuantiteResa(String sCleReservation);

        /// <summary>
        /// Returns a Boolean and also hands back a DataTable through dtFrais.
        /// </summary>
        Boolean GetRemboursementFrais(String sCleCommande, out DataTable dtFrais);

        bool MajPlaceRepresentation(Int64 cleRepresentation, String clePlaceRepresentation);

        bool MajStatutPlaceRepresentation(string clePlaceRepresentation, int numStatut, bool bSetHorsContingent);

        bool MajLigneReservation(String sCleLigneReservation, String sCleReservation, int statut, Double prix, Double dg, String sCleCategorieTarifaire);

        DataTable GetSeancesPourRecuperationVente(List<string> seanceOids, DateTime dateReference);

        bool UpdateDateDernierRapatriement(string oidSeance, DateTime now);

        bool UpdateStatutSeance(string oidSeance, int numStatut);

        bool UpdateStatutLigneCommande(String sCleLigneCommande, int numStatut);

        Int64 GetFirstCategorieTarifaire();

        DataTable FindPersonneFromEmailNomPrenomWeb(String mail, String nom, String prenom, String tel, String telPortable);

        DataTable FindPersonneFromNomWeb(String nom);

        String GetCiviliteFromLibelle(String libelle);

        /// <summary>
        /// Takes twenty-two parameters. CreationClientWeb below takes eighteen: it has cleClient in
        /// first place and lacks ligne4, cleUtilisateur, commentaire, ecrirePerso and emailing, so
        /// an argument list cannot be copied from one call to the other.
        /// </summary>
        String CreationFicheClient(String nom, String prenom, String teldom, String telbureau, String portable, String adresse, String ligne1, String ligne2, String ligne3, String ligne4, String codepostal, String ville, String fax, String email, Int64 cleUtilisateur, String commentaire, Boolean ecrirePerso, Boolean emailing, DateTime dateBirth, String cleTypeContact, String cleCiv, String clePays);

        String CreationClientWeb(String cleClient, String nom, String prenom, String teldom, String telbureau, String portable, String adresse, String ligne1, String ligne2, String ligne3, String codepostal, String ville, String fax, String email, DateTime dateBirth, String cleTypeContact, String cleCiv, String clePays);

        bool MajClientReservation(Int64 lCleReservation, Int64 lCleClient);

        /// <summary>
        /// Identical to the previous overload apart from the added isCleClient flag.
        /// </summary>
        bool MajClientReservation(Int64 lCleReservation, Int64 lCleClient, bool isCleClient);

        DataTable GetReservationTransmise(string sCleRepresentation, string sCleContingent, string sSerie);

        DataTable GetReservationTransmise(string sCleRepresentation, string sNomReservation);

        bool MajInfosReservation(Int64 cleReservation, int quantite, string numStatut);

        DataTable GetInfosTarif(string cleTarif);

        DataTable GetInfosTarifFromRepCatTarifSerie(string cleRep, string cleCatTarif, string cleSerie);

        String CreateMouvementLigne(String sCleLigneReservation, String sCleMvtCaisse, String sCleUtilisateur,
            int typeMvt, DateTime date, DateTime heure, Int32 poste);

        /// <summary>
        /// Returns nothing directly; the amount and two keys come back through out parameters.
        /// </summary>
        void MouvementCaisseSurResa(String sCleModeReglement, String sCleReservation, String sCleUtilisateur,
           DateTime date, DateTime heure, String sCleClient, Boolean utiliseCompteClient, out double montant, out String sCleMvtCaisse, out String sCleEncaissement);

        /// <summary>
        /// sCleLigneReservationout is an ordinary input string despite its suffix; only the two
        /// statuses are out parameters.
        /// </summary>
        bool ModificationStatutLigne(string sCleLigneReservationout, out String sStatutLigneResa, out String sStatutPlaceRep);

        bool MAJChampCalcule(String sCleReservation, String sFiliereVente, String sCleCommande);

        bool MAJCommandeForAbo(String sCleAbonne, String sCleCommande);

        DataTable GetPlacesTransmisesNorverex(String sCleRepresentation, String sCleContingent, int StatutTransmis);

        DataTable GetPlacesTransmisesNorverexByCtgSerie(String sCleRepresentation, String sCleContingent, String sCleSerie, int StatutTransmis);

        int GetJaugeQuantite(string cleRepresentation, string cleContingent);

        int GetJaugeQuantiteByCtgSerie(string cleRepresentation, string cleContingent, string cleSerie);

        bool DeleteReservation(string cle);

        bool DeleteLigneReservation(string cle);

        DataTable GetListeEtagesFromSeance(string cleSeance);

        bool GetIsNumerote(string sCleSalle);

        string InsertBilletEdite(string sCleLigneReservation, string sCleUtilisateur, string sCleClientTiers, string sNumBilletExt, DateTime dateTransaction);

        string InsertNombreAccesBillet(string sCleLigneReservation, string sCleClientTiers, DateTime dateTransaction);

        bool MajClient(string sCleClient, string sAdresse, string sCodePostal, string sVille, string sLigne2, DateTime DateNaissance, string sFax, string sPortable, string sTelDom);

        DataTable GetSpectacleTransmis();

        /// <summary>
        /// sMttE is a double despite its s prefix; the method returns a string.
        /// </summary>
        string MouvementCompteClient(string sTypeMvt, string sCleModeReglement, string sCleReservation, string sCleAbo,
        string sCleAdhesion, string sCleLigneCommande, string sCleUtilisateur, string sCleClient,
        double sMttE, string sLibelle, string sCleEncaissement, DateTime date, DateTime heure);

        string HistoriqueCompteClient(string sTypeMvt, string sCleModeReglement, string sCleMvtCpteClient, string sCleMvtCpteClientDebit,
              string sCleUtilisateur, double sMttE, DateTime date, DateTime heure);

        /// <summary>
        /// Takes twelve List&lt;string&gt; arguments of the same type, so the compiler cannot
        /// detect two lists passed in the wrong order; callers must follow this order exactly.
        /// </summary>
        void RollBack(List<string> listLigneResa, List<string> alListeResa, List<string> alBilletEdite,
            List<string> alNombreAccesBillet, List<string> alMvtCaisse, List<string> alCpteClient,
            List<string> alMvmtLigne, List<string> alCommande, List<string> alLigneCommande, List<string> alAbonnement, List<string> alVentilation, List<string> alAssocTicketReservations);

        double GetMontantProduits(string sCleProduit, string sCleCatTarif);

        double GetMontantTVA(string sCleProduit);

        DataTable GetAllProduitAssocies(string sCleModeRetrait);

        string CreateLigneCommandeFrais(string sCleCommande, string sCleProduit, string sCleCatTarif, string cleUtilisateur
            , string sRepresentation, double montant, string sCleModeRetrait, double taux, DateTime dateTransaction);

        /// <summary>
        /// Unlike MouvementCaisseSurResa, this takes the amount and dg as inputs and returns only
        /// the two keys through out parameters.
        /// </summary>
        void MouvementCaisse(String sCleModeReglement, String sCleReservation, String sCleUtilisateur,
         DateTime date, DateTime heure, double montant, double dg, string sCleLigneCommande, string sEmetteur, Boolean utiliseCompteClient, string sTypeMvtCaisse, out String sCleMvtCaisse, out String sCleEncaissement);

        bool UpdateCompteClient(string cleCompteClient, string sClientUtilise);

        /// <summary>
        /// Overload of the previous method, with a double instead of a string as the second
        /// argument. Example: UpdateCompteClient(k, 0) binds here, because the int 0 converts
        /// implicitly to double and never to string.
        /// </summary>
        bool UpdateCompteClient(string cleCompteClient, double solde);

        bool UpdateOperationNorverex(int typeOperation, string cleRepresentation);

        /// <summary>
        /// Takes a SyncType, whose members have explicit values 1 and 16, not 0 and 1.
        /// </summary>
        DateTime GetLastSyncDate(SyncType syncType);

        bool UpdateSyncDate(SyncType syncType, DateTime syncDate);

        DataTable GetInfosFormuleAbo(string oidFormuleAbo);

        DataTable GetLignesFormuleAbo(string oidFormuleAbo);

        DataTable GetInfosChoixSpectacle(string sOidLigneFormuleAbo);

        DataTable GetInfosChoixRepresentation(string sOidLigneFormuleAbo);

        DataTable GetInfosChoixSerie(string sOidLigneFormuleAbo);

        /// <summary>
        /// The filter lists are List&lt;string&gt;. The two tarif getters below have the same
        /// pattern, adding the formule key or the séance key.
        /// </summary>
        DataTable GetTarifsForLigneAbonnementTransmit(string sOidLigneFormuleAbo, List<string> listOidCatTarif, List<string> ListChoixSerie);

        DataTable GetTarifsForAbonnementTransmit(string sOidFormuleAbo, List<string> listOidCatTarif, List<string> ListOidLigneFormuleAbo, List<string> listSeries);

        DataTable GetTarifsForSeanceTransmit(string sOidLigneFormuleAbo, string oidSeance, List<string> listOidCatTarif, List<string> ListChoixSerie);

        DataTable GetInfosAllotmentForDate(string sOidRepresentation);

        DataTable GetInfosAllotmentForEvent(string sOidSpectacle);

        DataTable GetTRepForSpec(string sOidLigneFormuleAbo, string OidSpectacle);

        DataTable GetTPriceCategoryForAbonnement(string sOidFormuleAbo);

        DataTable GetSeriesForAbonnement(List<string> listOidFormuleLigneAbo);

        DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesPlaceAbo(string oidSeance, string contingent, int statutRepresentation, int statutPlace, List<string> ListChoixSerie);

        DataTable GetFiliereContingentAndNombrePlacesOfSeanceForFilieresExternesAbo(string oidSeance, string contingent, int statutPlace, List<string> ListChoixSerie);

        DataTable GetTarifsForNorverexTransmitAbo(string oidSeance, string cleContingent, bool isNumerote, List<string> ListChoixSerie, List<string> listOidCatTarif);

        /// <summary>
        /// Counts and statuses such as sNbreAbo and sStatutAbo are passed as strings; only the
        /// amount is numeric.
        /// </summary>
        string CreateAbonnement(string sLibelleAbo, string sCleFormuleAbo, string sCleCatTarif, double dMontantEuro, string sNbreAbo,
            string sNomPrenomAbo, string SModeRetrait, string sFilliereVente, string sStatutAbo, string sClientAbo, DateTime dateTransaction, string sCleCommandeForAbo);

        string CreateEncaissement();

        /// <summary>
        /// Returns the amount and two keys through out parameters, like MouvementCaisseSurResa, but
        /// keyed on an abonnement.
        /// </summary>
        void CreateMouvementCaisseSurAbo(string sCleAbo, string cleUtilisateur, String sCleModeReglement, Boolean bUtiliseCompteClient,
            DateTime date, out double montant, out String sCleMvtCaisseAbo, out String sCleEncaissementAbo);

        string CreateEncCaisseAbo();

        /// <summary>
        /// The line number, status and keys are all strings; the two amounts are double.
        /// </summary>
        string CreateLigneAbonnement(string sCleLigneFormuleAbo, string sCleAbonnement, string sCleRepresentation, string sCleSerie,
            string sSatatutLigne, string sNumeroLigne, double dMontant, double dDroitgarde, string sCleCategorieTarifaire, string sCleLigneReservation);

        bool MajLigneReservationPlaceAbo(string sCleLigneReservation, string sCleLigneAbonnement);

        bool MajReservationPlaceAbo(string sCleReservation, string sCleLigneAbonnement);

        String GetResaForLigneResa(string ligneResa);

        String GetLigneResaFromLigneAbo(string LigneAbonne);

        String GetMvtCaisseForLigneAbo(string LigneAbonne);

        String CreateLigneVentilation(string sCleRepresentation, string sCleAbonnement, double montant,
            double dDroitgarde, DateTime Date, string cleUtiliateur, string sCleLigneAbonnement,
            string sCleModeReglement, Boolean utiliseCompteClient);

        bool GetStatutLigneResa(String ligneResa);

        int GetNbreRepTransmiseForAbo(string sCleFormuleAbo);

        int GetNbreRepForAbo(string sCleFormuleAbo);

        /// <summary>
        /// Takes a whole list of abonnement keys and returns one int.
        /// </summary>
        int GetNbreLigneForAllAbo(List<string> lstCleAbo);

        DataTable GetRepNonTransmisesForAbo(string cleFormuleAbo, string cleContingent);

        bool UpdateStatutFormuleAbo(string sOidFormuleAbo, int numStatut);

        DataTable GetAllFormuilesAboTransmises();

        DataTable GetResaForTicketRapatrie(String sCleRepresentation, String numero, String cleEtage, String sNumTransac);

        String isAbonnemntRapatrie(List<string> lstLigneResa);

        DataTable GetResaFormBilletEdite(string sBareCode);

        DataTable GetResaFormTicket(string sNumTransac, string sCleRepresentation);

        DataTable GetInfosLigneResaFromResa(string sCleResa);

        /// <summary>
        /// Takes a single abonnement key, unlike RollBack, which takes twelve lists.
        /// </summary>
        void RollBackAbonnement(String sCleAbo);

        String GetResaFromTicket(String sTicketBareCode);

        /// <summary>
        /// The purchase date is passed as a String rather than a DateTime.
        /// </summary>
        String CreateAssocTicketReservations(String sTicketBareCode, String sCleResa, String sDateAchat, String sNumTransaction);

        String GetTauxConversionFromCleModeRegl(String sCleModeReglement);

        String GetCommandeForTransac(String sNumTransaction);

        String GetCatTarifForAbo(string sCleAbonnement);

        Boolean MajMontantAbo(string sCleAbonnement, double droitGardeAbo);

        bool MajAccesMultiple(bool actif, int cleAccesMultiple);

        String CreateLog(int type, int cleUtilisateur, String message);

        /// <summary>
        /// cleLog is an int while CreateLog returns a String, so the returned key is parsed before
        /// it is passed here.
        /// </summary>
        String CreateJournal(int statutJournal, String titre, int cleLog, String referenceUnicite);

        String GetLastReferenceUniciteJournal(int statutJournal);

        String GetAccesMultipleEnCours();

        DataTable GetMouvementCompteClientNonSoldes(String sCleReservation);

        double GetSoldeMouvementCompteClient(String sCleMouvementCompteClient);

        bool UpdateDatesMiseEnVenteRepresentation(String sCleRepresentation, DateTime dateDebut, DateTime dateFin);

        bool MajSalle(string sCleSalle, string sAdresse, string sCodePostal, string sVille);

        /// <summary>
        /// These four getters share the bool and DateTime filter parameters in the same order; the
        /// manifestation and transmitted-séance getters also take findPeriodDays.
        /// </summary>
        DataTable GetSeancesForNorverexTransmit(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin);

        DataTable GetManifestationsTransmisesANorverex(bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays);

        /// <summary>
        /// p_tableManif is a DataTable, the same type that GetManifestationsTransmisesANorverex
        /// returns.
        /// </summary>
        DataTable GetSeancesTransmisesANorverex(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin, int findPeriodDays);

        DataTable GetSeancesAReTransmettre(DataTable p_tableManif, bool bCanalVenteWeb, bool bDatesPassees, bool bIntervalleEnabled, DateTime debut, DateTime fin);

        DateTime getDateFinVenteForNorverex(string p_seanceOid, bool bCanalVenteWeb);

        /// <summary>
        /// These three getters take the sales-channel bool and a séance key in the same order.
        /// </summary>
        DataTable GetSeanceToTransmit(bool bCanalVenteWeb, string oidSeance);

        DataTable GetContingentTransmit(bool bCanalVenteWeb, string oidSeance);

        DataTable GetContingentATransmettre(bool bCanalVenteWeb, string oidSeance);
    }
}
