/*
 * COM dual interface over a loaded plan. One lookup returns the IImageData for an image type and
 * zoom level. Each IList property returns one named group, such as Payes, Reserves or Selections.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace Norvatro.VB6.Plan
{
    [GuidAttribute("08e6e25f-e821-42fc-a50c-e7a633f64566")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IRenderModel : IDisposable
    {
        IImageData GetImageDataPourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom);

        IList Fauteuils { get; }
        IList Strapontins { get; }
        IList Edites { get; }
        IList EnCours { get; }
        IList Selections { get; }
        IList Payes { get; }
        IList Exportes { get; }
        IList LesAcces { get; }
        IList Indisponibles { get; }
        IList Reserves { get; }
        IList Invalides { get; }
        IList Sieges { get; }
    }
}
