/*
 * COM dual interface exposing a plan element's Cle_place and Type as read-only values; DecorsData
 * implements it.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan
{
    [GuidAttribute("B22F54FC-B738-471a-A7EC-A1A119A558F0")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsDual)]
    public interface IDecorsData
    {
        int Cle_place { get; }

        int Type { get; }
    }
}
