/*
 * Declares a callback delegate that takes a single LogsManager.TagLog instance.
 */
using System.Runtime.Serialization.Formatters.Soap;

using Norvatro;
using Norvatro.Utils;
using Norvatro.Collections;

namespace Norvatro.Common
{
    public delegate void DLogsManagerEvent(LogsManager.TagLog oLog);  
}
