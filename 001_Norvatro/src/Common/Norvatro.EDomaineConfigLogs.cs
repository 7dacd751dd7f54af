/*
 * Lists log configuration domains as int values; the numbers are set by hand, have gaps and are
 * not in numeric order.
 */
namespace Norvatro.Common
{
    public enum EDomaineConfigLogs : int
    {
        Online = 0,
        Paiement = 8,
        Solution = 1,
        Supervision = 2,
        SupervisionPoint = 21,
        SupervisionParc = 22,
        SupervisionSuperviseur = 23,
        Tadis = 3,
        Device = 4,
        Acces = 26
    }

}
