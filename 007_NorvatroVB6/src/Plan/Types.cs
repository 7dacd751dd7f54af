/*
 * Enumerations shared by the plan's COM interfaces: image types, zoom levels, modes, the checks
 * VerifieSalle can run, and the two render types that Display accepts.
 */
using System;

namespace Norvatro.VB6.Plan
{
	/// <summary>
	/// Values are implicit and sequential from Fond = 0. Inserting or reordering a member therefore
	/// changes the number of every later member as COM callers see it.
	/// </summary>
	public enum TypesImage
	{
		Fond,
		Edite,
		EnCours,
		Euro,
		Fauteuil,
		Fnac,
		Handic,
		Indisp,
		Reserve,
		Strapontin,
		Web,
		MasqueContingent,
		Selection,
		Invalide,
		PhotoContact,
		FondBillet,
		Contingent1,	
		Contingent2,
		Contingent3,	
		Contingent4,
		Contingent5,	
		Contingent6,
		Contingent7,	
		Contingent8,
		Contingent9,	
		Contingent10,
		Contingent11,
		Contingent12,
		Contingent13,	
		Contingent14,
		Contingent15,	
		Contingent16,
		Contingent17,	
		Contingent18,
		Contingent19,	
		Contingent20,
		Image0,
		Image1,
		Image2,
		Image3,
		Image4,
		Image5,
		Image6,
		Image7,
		Image8,
		Image9,
		ImageA,
		ImageB,
		ImageC,
		ImageD,
		ImageE,
		ImageF,
		ImageG,
		ImageH,
		ImageI,
		ImageJ,
		ImageK,
		ImageL,
		ImageM,
		ImageN,
		ImageO,
		ImageP,
		ImageQ,
		ImageR,
		ImageS,
		ImageT,
		ImageU,
		ImageV,
		ImageW,
		ImageX,
		ImageY,
		ImageZ,
		Exporte,
		ImageAcces,
	}

	/// <summary>
	/// COM callers pass these explicit integers, so changing one changes what existing callers
	/// mean.
	/// </summary>
	public enum NiveauZoom
	{
		Tous = 0,
		Ajuste = 0x400,
		Travail = 0x600,
		Rapproche = 0x800
	}

	public enum Modes
	{
		Representation = 0,
		Salle = 1
	}

	[Flags]
	public enum TypesVerification
	{
		NumPlace = 0x1 ,
		NumPlaceBis = 0x2,
	}

	public enum RenderType
	{
		VenteDrawing = 0,
		VenteDirectX = 1,
	}
}
