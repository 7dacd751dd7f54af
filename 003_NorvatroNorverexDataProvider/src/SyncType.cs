using System;

namespace Norvatro.Norverex.DataProvider
{
    /**
* Type des datas a syncoroniser cote Norverex
*/
    public enum SyncType
    {
        NorverexReceive = 1,
        IMR_Rapatriement = 16
    }

}
