/*
 * IDispatch interface that exposes, as an untyped IList, the SiegeDatas carried by each Siege
 * event of IRenderControllerEvents.
 */
using System.Runtime.InteropServices;
using System.Collections;


namespace Norvatro.VB6.Plan
{
    [GuidAttribute("9F8726E0-0A89-4b6a-B2C9-E62E60AE0AFA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISiegeEventArgs
    {
        IList SiegeDatas { get; }
    }
}
