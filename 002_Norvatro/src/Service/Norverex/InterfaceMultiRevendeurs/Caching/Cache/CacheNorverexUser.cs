using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;

namespace Norvatro.Service.Norverex.InterfaceMultiRevendeurs.Caching.Cache
{
    /// <summary>
    /// Process-wide cache of the partner's users by id (entries expire after the CacheManager delay).
    /// </summary>
    public static class CacheNorverexUser
    {
        private static readonly CacheManager<SOAPDACnorverexUser> cache = new CacheManager<SOAPDACnorverexUser>();

        public static SOAPDACnorverexUser GetItem(int userId)
        {
            return cache.GetItem(userId);
        }

        public static void AddItem(int userId, SOAPDACnorverexUser user)
        {
            cache.AddItem(userId, user);
        }
    }
}
