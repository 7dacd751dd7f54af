/*
 * Thread-safe in-memory cache holding reference-type items under three independent key spaces
 * (Guid, int and string), each entry carrying a CreationTime. All reads, writes and cleanup passes
 * lock the single syncRoot. A System.Timers.Timer fires every 20 seconds and removes entries whose
 * CreationTime plus the expiration delay is at or before the current time. AddItem on an existing
 * key resets that timestamp and so extends the entry's life. The timer reaches the manager only
 * through a weak reference, so it does not keep an otherwise unreferenced manager alive, and once
 * the manager is collected the next tick stops the timer.
 */
using System;
using System.Collections.Generic;
using System.Timers;

namespace Norvatro.Service.Norverex.InterfaceMultiRevendeurs.Caching
{
    public class CacheManager<T> where T : class
    {

        /// <summary>
        /// The timer raises Elapsed on a thread-pool thread, so cleanup can run concurrently with
        /// callers; this one lock guards all three dictionaries.
        /// </summary>
        private object syncRoot = new Object();

        /// <summary>
        /// The same key value in different dictionaries refers to separate entries; a Guid, int and
        /// string key never see each other's items.
        /// </summary>
        Dictionary<Guid, CacheItem<T>> listItems = new Dictionary<Guid, CacheItem<T>>();

        Dictionary<int, CacheItem<T>> listItemsIntKey = new Dictionary<int, CacheItem<T>>();

        Dictionary<string, CacheItem<T>> listItemsStringKey = new Dictionary<string, CacheItem<T>>();

        /// <summary>
        /// Five minutes is used when the parameterless constructor is called.
        /// </summary>
        int expirationDelayMinute = 5;
        Timer timer = null;

        /// <summary>
        /// The delay is in minutes; zero or a negative value makes every entry expire on the next
        /// tick.
        /// </summary>
        public CacheManager(int expirationDelayMinute)
        {
            this.expirationDelayMinute = expirationDelayMinute;
            startTimer();
        }

        public CacheManager()
        {
            startTimer();
        }

        private void startTimer()
        {
            // Expiry is checked only at each tick, so an entry can outlive its delay by up to
            // about 20 seconds: with a 5-minute delay, an entry added at time t is removed at the
            // first tick at or after t + 5 min.
            timer = new Timer(20000); //20 sec
            // Capturing this directly in the lambda would root the manager through the running
            // timer; the weak reference lets it be collected.
            WeakReference weakSelf = new WeakReference(this);
            timer.Elapsed += (sender, e) => onTimerElapsed(weakSelf, sender, e);
            timer.Start();
        }

        /// <summary>
        /// Static so the handler cannot capture the instance; it must resolve the target through
        /// the weak reference on every tick.
        /// </summary>
        private static void onTimerElapsed(WeakReference weakSelf, object sender, ElapsedEventArgs e)
        {
            CacheManager<T> self = weakSelf.Target as CacheManager<T>;
            if (self != null)
                self.timer_Elapsed(sender, e);
            else
                ((Timer)sender).Stop();
        }

        /// <summary>
        /// The finalizer runs on the finalizer thread and releases the timer when the manager
        /// itself is collected.
        /// </summary>
        ~CacheManager()
        {
            timer.Stop();
            timer.Dispose();
        }

        public T GetItem(Guid key)
        {
            lock (syncRoot)
            {
                // A missing key returns default(T), which is null and indistinguishable from a
                // stored null item.
                if (listItems.ContainsKey(key))
                    return listItems[key].Item;
                return default(T);
            }
        }

        public T GetItem(int key)
        {
            lock (syncRoot)
            {
                if (listItemsIntKey.ContainsKey(key))
                    return listItemsIntKey[key].Item;
                return default(T);
            }
        }

        /// <summary>
        /// As with any Dictionary, a null string key throws ArgumentNullException here and in
        /// AddItem.
        /// </summary>
        public T GetItem(string key)
        {
            lock (syncRoot)
            {
                if (listItemsStringKey.ContainsKey(key))
                    return listItemsStringKey[key].Item;
                return default(T);
            }
        }
     
        public void AddItem(Guid key, T item)
        {
            lock (syncRoot)
            {
                // An existing entry is updated in place: its timestamp is refreshed and its item
                // is replaced, so the entry object stays the same.
                if (listItems.ContainsKey(key))
                {
                    listItems[key].CreationTime = DateTime.Now;
                    listItems[key].Item = item;
                }
                else
                {
                    listItems.Add(key, new CacheItem<T>(item));
                }
            }
        }

        public void AddItem(int key, T item)
        {
            lock (syncRoot)
            {
                if (listItemsIntKey.ContainsKey(key))
                {
                    listItemsIntKey[key].CreationTime = DateTime.Now;
                    listItemsIntKey[key].Item = item;
                }
                else
                {
                    listItemsIntKey.Add(key, new CacheItem<T>(item));
                }
            }
        }

        public void AddItem(string key, T item)
        {
            lock (syncRoot)
            {
                if (listItemsStringKey.ContainsKey(key))
                {
                    listItemsStringKey[key].CreationTime = DateTime.Now;
                    listItemsStringKey[key].Item = item;
                }
                else
                {
                    listItemsStringKey.Add(key, new CacheItem<T>(item));
                }
            }
        }

        /// <summary>
        /// now is taken once, so all three dictionaries are judged against the same instant. The
        /// three separate locks let other callers get in between passes. tmpDate is only a scratch
        /// value that each pass overwrites.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            DateTime now = DateTime.Now;
            DateTime tmpDate = DateTime.MinValue;
            lock (syncRoot)
            {
                cleanListGuidKeysToDelete(now, tmpDate);
            }
            lock (syncRoot)
            {
                cleanListIntKeysToDelete(now, tmpDate);
            }
            lock (syncRoot)
            {
                cleanListStringKeysToDelete(now, tmpDate);
            }
        }

        private void cleanListGuidKeysToDelete(DateTime now, DateTime tmpDate)
        {

            List<Guid> listToDelete = new List<Guid>();

            // Expired keys are collected first because removing from a Dictionary while
            // enumerating it throws InvalidOperationException.
            foreach (KeyValuePair<Guid, CacheItem<T>> elt in listItems)
            {
                tmpDate = elt.Value.CreationTime.AddMinutes(expirationDelayMinute);
                // <= means an entry whose deadline equals now already counts as expired.
                if (tmpDate <= now)
                    listToDelete.Add(elt.Key);
            }

            if (listToDelete.Count > 0)
            {
                foreach (Guid key in listToDelete)
                {
                    try
                    {
                        listItems.Remove(key);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        private void cleanListIntKeysToDelete(DateTime now, DateTime tmpDate)
        {

            List<int> listToDelete = new List<int>();

            // Same two-phase scan as for Guid keys, applied to the int-keyed dictionary.
            foreach (KeyValuePair<int, CacheItem<T>> elt in listItemsIntKey)
            {
                tmpDate = elt.Value.CreationTime.AddMinutes(expirationDelayMinute);
                if (tmpDate <= now)
                    listToDelete.Add(elt.Key);
            }

            if (listToDelete.Count > 0)
            {
                foreach (int key in listToDelete)
                {
                    try
                    {
                        listItemsIntKey.Remove(key);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
        private void cleanListStringKeysToDelete(DateTime now, DateTime tmpDate)
        {

            List<string> listToDelete = new List<string>();

            // Same two-phase scan applied to the string-keyed dictionary.
            foreach (KeyValuePair<string, CacheItem<T>> elt in listItemsStringKey)
            {
                tmpDate = elt.Value.CreationTime.AddMinutes(expirationDelayMinute);
                if (tmpDate <= now)
                    listToDelete.Add(elt.Key);
            }

            if (listToDelete.Count > 0)
            {
                foreach (string key in listToDelete)
                {
                    try
                    {
                        listItemsStringKey.Remove(key);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
    }
}
