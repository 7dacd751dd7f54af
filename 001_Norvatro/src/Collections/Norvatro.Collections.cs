/*
 * Declares a callback delegate that receives only a sender object.
 */
namespace Norvatro.Collections
{
    public delegate void EnqueueHandler(object sender);
}
