/*
 * COM dual interface for a plan renderer that a host drives through window handles. It groups
 * setup calls, drawing calls, hit tests that return ISiegeData, and edit calls. Setup covers
 * InitializeDatabase with server, database, user, password and port; LoadData with representation,
 * salle and bloc keys; and InitializeWindow, InitializeMire and InitializeEcranPublic with an
 * HWND. Drawing covers Display, PrintBMP and UpdateFacteurs. Each edit comes in two forms, one
 * taking an ISiegeData and one ending in Selection that takes none, and both carry a changeEnBase
 * flag.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan
{
    [GuidAttribute("2BF16921-56E7-493d-9279-66E4106376D5")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IRendererControler : IDisposable
    {
        /// <summary>
        /// Returns a string rather than an image. The zoom level and the representation, salle and
        /// bloc keys are the same kinds that Display and LoadData take.
        /// </summary>
        string PrintBMP(
                    bool printBackground,
                    bool imprimeContingent,
                    bool imprimeStatut,
                    bool imprimeNumPlace,
                    int taillePolice,
                            int cleReservationFiltrage,
                            NiveauZoom niveauZoom,
                            int cleRepresentation,
                            int cleSalle,
                            int cleBloc
        );

        /// <summary>
        /// Connection values are passed as separate arguments, not as a connection string.
        /// </summary>
        void InitializeDatabase(
                    string strServeur,
                    string strDatabase,
                    string strUsername,
                    string strPassword,
                    int iPort
        );

        /// <summary>
        /// renderType takes VenteDrawing or VenteDirectX, and niveauZoom takes one of the
        /// NiveauZoom values.
        /// </summary>
        void Display(
                    int cleContingentFiltrage,
                    NiveauZoom niveauZoom,
                    bool displayNumSiege,
                    RenderType renderType,
                    bool clignotement
        );

        void LoadData(
                    int cleRepresentation,
                    int cleSalle,
                    int cleBloc,
                    int numPoste,
                    int cleUtilisateur,
                    bool modeDegrade,
                    bool Acces
        );

        /// <summary>
        /// The window is passed as a raw IntPtr handle, so a COM host can hand over its own window.
        /// </summary>
        void InitializeWindow(
                    IntPtr hwnd
        );

        /// <summary>
        /// Each per-Siege edit takes the ISiegeData to change, the new value as either a key or a
        /// text value, and changeEnBase.
        /// </summary>
        void ChangeZone(
                    ISiegeData siege,
                    string zone,
                    bool changeEnBase
        );

        void ChangeSerie(
                    ISiegeData siege,
                    int cle_Serie,
                    bool changeEnBase
        );

        void ChangeImage(
                    ISiegeData siege,
                    int cle_Image,
                    bool changeEnBase
        );

        void ChangeEtage(
                    ISiegeData siege,
                    int cle_Etage,
                    bool changeEnBase
        );

        void ChangeDenomination(
                    ISiegeData siege,
                            int cle_Denomination,
                            bool changeEnBase
        );

        void ChangeNumPlace(
                    ISiegeData siege,
                            string numPlace,
                            bool changeEnBase
        );

        void ChangeNumPlaceBis(
                    ISiegeData siege,
                            string numPlaceBis,
                            bool changeEnBase
        );

        void ChangeNumRang(
                    ISiegeData siege,
                            int numRang,
                             bool changeEnBase
        );

        void ChangeNumDansRang(
                    ISiegeData siege,
                            int numDansRang,
                             bool changeEnBase
        );

        void ChangeStatut(
                    ISiegeData siege,
                            int statut,
                             bool changeEnBase
        );

        void ChangeContingent(
                    ISiegeData siege,
                            int cleContingent,
                             bool changeEnBase
        );

        /// <summary>
        /// Each of these Selection forms mirrors a per-Siege edit above, with the same value and
        /// flag but no ISiegeData argument.
        /// </summary>
        void ChangeZoneSelection(
                    string zone,
                            bool changeEnBase
        );

        void ChangeSerieSelection(
                    int cle_Serie,
                            bool changeEnBase
        );

        void ChangeImageSelection(
                    int cle_Image,
                            bool changeEnBase
        );

        void ChangeEtageSelection(
                    int cle_Etage,
                            bool changeEnBase
        );

        void ChangeDenominationSelection(
                    int cle_Denomination,
                            bool changeEnBase
        );

        void ChangeNumPlaceSelection(
                    string numPlace,
                            bool changeEnBase
        );

        void ChangeNumPlaceBisSelection(
                    string numPlaceBis,
                            bool changeEnBase
        );

        void ChangeNumRangSelection(
                    int numRang,
                            bool changeEnBase
        );

        void ChangeNumDansRangSelection(
                    int numDansRang,
                            bool changeEnBase
        );

        void ChangeStatutSelection(
                    int statut,
                            bool changeEnBase
        );

        void ChangeContingentSelection(
                    int cleContingent,
                            bool changeEnBase
        );

        /// <summary>
        /// decalageX and decalageY are int here, while IImageData exposes DecalageX and DecalageY
        /// as float.
        /// </summary>
        void UpdateFacteurs(float facteurSiegeSalle,
                    float facteurZoom,
                    int decalageX,
                    int decalageY
        );

        /// <summary>
        /// Takes an int point, in the same form as the PlanMouseMove coordinates, and returns one
        /// ISiegeData.
        /// </summary>
        ISiegeData GetSiegeAtLocation(int x,
                    int y
        );

        void Cleanup();

        /// <summary>
        /// Returns an untyped IList, as GetSelection and the IRenderModel lists do.
        /// </summary>
        IList GetSiegeBeetweenCtrlClick();

        void InitializeMire(
                    IntPtr hwnd
        );

        /// <summary>
        /// Takes the same handle form as InitializeWindow, plus a uniquementdispo flag.
        /// </summary>
        void InitializeEcranPublic(
                    IntPtr hwnd,
                            bool uniquementdispo
        );

        IList GetSelection();

        IRenderModel RenderModel { get; }

        /// <summary>
        /// TypesVerification is a flags enum, so NumPlace | NumPlaceBis (value 3) requests both
        /// checks in one call. The result comes back as an int.
        /// </summary>
        int VerifieSalle(TypesVerification typeVerification);
    }
}
