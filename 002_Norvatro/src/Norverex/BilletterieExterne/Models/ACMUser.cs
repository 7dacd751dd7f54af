/*
 * Extends the SOAP user type with two local values and builds instances from a user looked up by
 * id. GetFromNorverexId first checks CacheNorverexUser, then falls back to the access-control web
 * service. It converts the first returned user with CreateFromNorverexUser and caches the result
 * under the requested id. The conversion copies the service fields and replaces null or empty
 * strings with string.Empty.
 */
using System;
using Norvatro.Norverex.BilletterieExterne.Norverex.AccessControl;
using Norvatro.Service.Norverex.InterfaceMultiRevendeurs.Caching;
using Norvatro.Service.Norverex.InterfaceMultiRevendeurs.Caching.Cache;


namespace Norvatro.Norverex.BilletterieExterne.Models
{
    public class ACMUser : SOAPDACnorverexUser
    {
        private long cleClientNorvatro;
        private bool isCleClient;        

        /// <summary>
        /// Only the inherited id is set here; every other field keeps its type default until
        /// CreateFromNorverexUser fills it.
        /// </summary>
        public ACMUser(int id)            
        {
            this.id = id;
        }

        #region _static
        public static ACMUser GetFromNorverexId(int userId, SOAPDACnorverexAccessControlService wsNorverexAccessControl, string sessionId)
        {
            // A cache hit still goes through CreateFromNorverexUser, so each call returns a new
            // ACMUser rather than the cached object itself.
            SOAPDACnorverexUser user = CacheNorverexUser.GetItem(userId);
            if (user != null)
                return ACMUser.CreateFromNorverexUser(user);

            /* Récupération via WS */
            SOAPDACnorverexUser[] usersWS = null;
            try
            {
                usersWS = wsNorverexAccessControl.getNorverexUserList(sessionId, new int[] { userId });
            }
            catch
            {
                // Any exception from the service call is reported as null, the same as "not
                // found", and nothing is cached.
                return null;
            }

            ACMUser userFound = null;

            if (usersWS != null && usersWS.Length > 0)
            {
                // Only the first element is used, even if the service returns several users.
                user = usersWS[0];

                userFound = ACMUser.CreateFromNorverexUser(user);
                // The entry is keyed by the requested userId, not by the id the service returned.
                CacheNorverexUser.AddItem(userId, userFound);
            }

            // Null when the service returned null or an empty array.
            return userFound;
        }

        public static ACMUser CreateFromNorverexUser(SOAPDACnorverexUser user)
        {
            ACMUser tmpACMUser = new ACMUser(user.id);

            tmpACMUser.civilityId = user.civilityId;
            tmpACMUser.firstName = (string.IsNullOrEmpty(user.firstName)) ? string.Empty : user.firstName;
            tmpACMUser.lastName = (string.IsNullOrEmpty(user.lastName)) ? string.Empty : user.lastName;

            // The birth date is copied only when ToolBox.GetDateFromString yields something other
            // than DateTime.MinValue; otherwise the field keeps its default.
            if (ToolBox.GetDateFromString(user.dateOfBirth) != DateTime.MinValue)
                tmpACMUser.dateOfBirth = user.dateOfBirth;

                tmpACMUser.address = (string.IsNullOrEmpty(user.address)) ? string.Empty : user.address;
                tmpACMUser.additionalAddress = (string.IsNullOrEmpty(user.additionalAddress)) ? string.Empty : user.additionalAddress;

                // Copied unchanged, without the empty-string substitution applied to the
                // neighbouring fields.
                tmpACMUser.zipCode = user.zipCode;

                tmpACMUser.city = (string.IsNullOrEmpty(user.city)) ? string.Empty : user.city;
                
                tmpACMUser.countryId = user.countryId;
                tmpACMUser.cellPhoneNumber = (string.IsNullOrEmpty(user.cellPhoneNumber)) ? string.Empty : user.cellPhoneNumber;
                tmpACMUser.email = (string.IsNullOrEmpty(user.email)) ? string.Empty : user.email;
                tmpACMUser.faxPhoneNumber = (string.IsNullOrEmpty(user.faxPhoneNumber)) ? string.Empty : user.faxPhoneNumber;
                tmpACMUser.phoneNumber = (string.IsNullOrEmpty(user.phoneNumber)) ? string.Empty : user.phoneNumber;
                tmpACMUser.isAboNewsletter = user.isAboNewsletter;
                tmpACMUser.optin1 = user.optin1;
                tmpACMUser.optin2 = user.optin2;
            return tmpACMUser;
        }
        #endregion


        #region _property Accessors
        /// <summary>
        /// Neither factory method sets this or IsCleClient, so they stay 0 and false until a caller
        /// assigns them.
        /// </summary>
        public long CleClientNorvatro
        {
            get { return cleClientNorvatro; }
            set { cleClientNorvatro = value; }
        }

        public bool IsCleClient
        {
            get { return isCleClient; }
            set { isCleClient = value; }
        }
        #endregion

        public string GetNomPrenom()
        {
            // Last name first, then first name, separated by one space; with both names empty or
            // null the result is a single space.
            return string.Format("{0} {1}", lastName, firstName);
        }
    }
}
