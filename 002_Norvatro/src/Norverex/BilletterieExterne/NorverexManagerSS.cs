/*
 * Declares an empty class with no members or behavior.
 */
using System.Xml.Serialization;
using Norvatro.Norverex.BilletterieExterne.Models;
using System.Web.Services;


namespace Norvatro.Norverex.BilletterieExterne
{
    public class NorverexManagerSS
    {

    }
}
