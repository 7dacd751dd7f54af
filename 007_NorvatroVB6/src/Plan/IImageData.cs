/*
 * COM dual interface describing one image: file path, size, zoom factor, offsets, font size, zoom
 * level and image type, plus a read-only key. IRenderModel returns it for a given image type and
 * zoom level.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan
{
    [GuidAttribute("91f84ab7-db83-4dbf-bc25-297c35f49e64")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IImageData
    {
        float DecalageX { get; set; }

        float DecalageY { get; set; }

        float FacteurZoom { get; set; }

        string FilePath { get; set; }

        NiveauZoom NiveauZoom { get; set; }

        Size Size { get; set; }

        int TaillePolice { get; set; }

        TypesImage Type { get; set; }

        int CleImage { get; }
    }
}
