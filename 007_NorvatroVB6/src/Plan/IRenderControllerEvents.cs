/*
 * Declares the delegate signatures and the IDispatch event interface through which COM clients
 * receive mouse notifications. Siege events carry an ISiegeEventArgs whose SiegeDatas list holds
 * the Siege entries involved. PlanMouseMove instead passes raw coordinates together with the
 * plan's width and height.
 */
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan
{
    /// <summary>
    /// This delegate takes SiegeMouseEventArgs, whereas SiegeEventHandler and the event interface
    /// use ISiegeEventArgs.
    /// </summary>
    public delegate void SiegeMouseEventHandler(object sender, SiegeMouseEventArgs e);
    public delegate void PlanMouseMoveEventHandler(object sender, int x, int y, int planWidth, int planHeight);
    public delegate void SiegeEventHandler(object sender, ISiegeEventArgs e);

    [GuidAttribute("3E437275-9F68-49cf-92B0-CCDCF11FB81A")]
    [InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface IRenderControllerEvents
    {
        void SiegeMouseMove(object sender,
                            ISiegeEventArgs e
            );
        void PlanMouseMove(object sender,
                            int x,
                            int y,
                            int planWidth,
                            int planHeight
            );
        void SiegeMouseEnter(object sender,
                            ISiegeEventArgs e
            );
        void SiegeMouseLeave(object sender,
                            ISiegeEventArgs e
            );
        void SiegeClick(object sender,
                            ISiegeEventArgs e
            );
        void SiegeDoubleClick(object sender,
                            ISiegeEventArgs e
            );
    }
}
