using System;

namespace Norvatro.Utils
{
    /// <summary>
    /// Délégué UnhandledExceptionEventHandler.
    /// </summary>
    public delegate void UnhandledExceptionEventHandler(Object sender, UnhandledExceptionEventArgs e);

    public enum ExceptionResult
    {
        /// <summary>
        /// Propagation de l'exception.
        /// </summary>
        Throw,

        /// <summary>
        /// Continue avec le résultat [Null].
        /// </summary>
        Continue,

        Retry
    }
}
