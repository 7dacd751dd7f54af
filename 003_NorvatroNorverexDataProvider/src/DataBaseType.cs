using System;

namespace Norvatro.Norverex.DataProvider
{
    /**
    * Type du data provider
    */
    public enum DataBaseType
    {
        MySQL,
        SQLServer
    }
}
