/*
 * Event data that carries an unhandled exception, which is read-only, and an ExceptionResult that
 * handlers may read or replace through Result.
 */
using System;

namespace Norvatro.Utils
{
    public class UnhandledExceptionEventArgs : EventArgs
    {
        Exception exception;
        ExceptionResult result;

        public UnhandledExceptionEventArgs(Exception ex, ExceptionResult result)
        {
            exception = ex;
            this.result = result;
        }

        public Exception Exception
        {
            get { return exception; }
        }

        public ExceptionResult Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
