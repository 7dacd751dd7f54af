/*
 * Pairs one reference-type object with the local time it was stored, so callers can judge its age
 * by comparing CreationTime with the current time.
 */
using System;

namespace Norvatro.Service.Norverex.InterfaceMultiRevendeurs.Caching
{
    public class CacheItem<T>
       where T : class
    {
        private DateTime creationTime = DateTime.Now;
        private T item = null;

        public CacheItem(T item)
        {
            this.item = item;
            creationTime = DateTime.Now;
        }

        public DateTime CreationTime
        {
            get { return creationTime; }
            // Setting this re-stamps the entry without replacing its item.
            set { creationTime = value; }
        }

        public T Item
        {
            get { return item; }
            set { item = value; }
        }
    }
}
