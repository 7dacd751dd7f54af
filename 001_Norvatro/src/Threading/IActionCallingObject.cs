using System;
using Norvatro;

namespace Norvatro.Threading
{
    /// <summary>
    /// Interface IActionCallingObject.
    /// </summary>
    public interface IActionCallingObject
    {
        /// <summary>
        /// Signal stop callers.
        /// </summary>
        event Action<Boolean> SignalStopCallers;
    }
}
