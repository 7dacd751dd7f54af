using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ICSharpCode.SharpZipLib.Zip;
using System.ComponentModel;
using System.Runtime.CompilerServices;

/// <summary>
/// Contient toutes les collections Discriminees
/// </summary>
namespace Norvatro.Collections
{
    /// <summary>
    /// Collection Nom/Booleen
    /// </summary>
    [Serializable]
    public class NameBooleanCollection : NameObjectCollectionBase
    {
        private bool[] _all;
        private string[] _allKeys;

        /// <summary>
        /// Contructeur standard
        /// </summary>
        public NameBooleanCollection() : base()
        {
        }

        /// <summary>
        /// Constructeur Standard avec comparateur
        /// </summary>
        public NameBooleanCollection(IEqualityComparer comparer) : base(comparer)
        {
        }

        /// <summary>
        /// Constructeur spécialisé avec capacitée
        /// </summary>
        public NameBooleanCollection(int capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Constructeur spécialisé avec capacitée et comparateur
        /// </summary>
        public NameBooleanCollection(int capacity, IEqualityComparer comparer) : base(capacity, comparer)
        {
        }

        /// <summary>
        /// Constructeur protegé
        /// </summary>
        protected NameBooleanCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Ajoute une collection
        /// </summary>
        /// <param name="c">collection à ajouter</param>
        public void Add(NameBooleanCollection c)
        {
            this.InvalidateCachedArrays();
            int count = c.Count;
            for (int i = 0; i < count; i++)
            {
                string key = c.GetKey(i);
                bool[] values = c.GetValues(i);
                if (values != null)
                {
                    for (int j = 0; j < values.Length; j++)
                    {
                        this.Add(key, values[j]);
                    }
                }
            }
        }

        /// <summary>
        /// Ajoute un element dans la collection
        /// </summary>
        /// <param name="name">Nom</param>
        /// <param name="value">Valeur</param>
        public virtual void Add(string name, bool value)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException("CollectionReadOnly");
            }
            this.InvalidateCachedArrays();
            ArrayList list = (ArrayList)BaseGet(name);
            if (list == null)
            {
                list = new ArrayList(1);
                list.Add(value);
                this.BaseAdd(name, list);
            }
            else
            {
                list.Add(value);
            }
        }

        /// <summary>
        /// Vide la collection
        /// </summary>
        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException("CollectionReadOnly");
            }
            this.InternalClear();
        }

        /// <summary>
        /// Copie la collection à la position donnée
        /// </summary>
        /// <param name="dest">Destination</param>
        /// <param name="index">Position</param>
        public void CopyTo(Array dest, int index)
        {
            if (this._all == null)
            {
                int size = this.Count;
                this._all = new bool[size];
                for (int i = 0; i < size; i++)
                {
                    this._all[i] = this.Get(i);
                }
            }
            this._all.CopyTo(dest, index);
        }

        private static bool[] GetAsBooleanArray(ArrayList list)
        {
            int count = (list != null) ? list.Count : 0;
            if (count == 0)
            {
                return null;
            }
            bool[] destination = new bool[count];
            list.CopyTo(0, destination, 0, count);
            return destination;
        }

        /// <summary>
        /// Obtient la clef à l'index donné
        /// </summary>
        /// <param name="index">Index</param>
        /// <returns>Nom</returns>
        public virtual string GetKey(int index)
        {
            return BaseGetKey(index);
        }

        /// <summary>
        /// Obtient les valeurs de l'index donné
        /// </summary>
        /// <param name="index">Index donnée</param>
        /// <returns>Valeurs (booleen)</returns>
        public virtual bool[] GetValues(int index)
        {
            return GetAsBooleanArray((ArrayList)BaseGet(index));
        }

        /// <summary>
        /// Obtient les valeurs de la clef donnée
        /// </summary>
        /// <param name="name">Nom</param>
        /// <returns>Tableau boolean</returns>
        public virtual bool[] GetValues(string name)
        {
            return GetAsBooleanArray((ArrayList)BaseGet(name));
        }

        /// <summary>
        /// Indique si la collection contient des clefs
        /// </summary>
        public bool HasKeys()
        {
            return this.InternalHasKeys();
        }

        internal virtual void InternalClear()
        {
            this.InvalidateCachedArrays();
            this.BaseClear();
        }

        internal virtual bool InternalHasKeys()
        {
            return BaseHasKeys();
        }

        /// <summary>
        /// Invalide les tableaux en cache
        /// </summary>
        protected void InvalidateCachedArrays()
        {
            this._all = null;
            this._allKeys = null;
        }

        /// <summary>
        /// Efface un élément
        /// </summary>
        public virtual void Remove(string name)
        {
            this.InvalidateCachedArrays();
            this.BaseRemove(name);
        }

        /// <summary>
        /// Définit une valeur
        /// </summary>
        /// <param name="name">Nom</param>
        /// <param name="value">Valeur (booleen)</param>
        public virtual void Set(string name, bool value)
        {
            if (base.IsReadOnly)
            {
                throw new NotSupportedException("CollectionReadOnly");
            }
            this.InvalidateCachedArrays();
            ArrayList list = new ArrayList(1);
            list.Add(value);
            base.BaseSet(name, list);
        }


        /// <summary>
        /// Obtient le tableau d'élément
        /// </summary>
        public virtual string[] AllKeys
        {
            get
            {
                string[] strArray = this._allKeys;
                if (strArray == null){this._allKeys = strArray = this.BaseGetAllKeys();}
                return strArray;
            }
        }


        /// <summary>
        /// Obtient la valeur à l'index donné
        /// </summary>
        /// <param name="index">Index</param>
        public bool Get(int index)
        {
            bool[] values = GetValues(index);
            return ((values != null) && values[0]);
        }

        /// <summary>
        /// Obtient une clef
        /// </summary>
        public bool Get(string name)
        {
            bool[] values = GetValues(name);
            return ((values != null) && values[0]);
        }


        /// <summary>
        /// Index
        /// </summary>
        public bool this[int index]
        { get { return Get(index); } }

        /// <summary>
        /// Index string
        /// </summary>
        public bool this[string name]
        { get { return Get(name); } set { Set(name, value); } }
    }

    /// <summary>
    /// Implémentation de l'objet Queue
    /// avec évènements de file d'attente d'objets
    /// </summary>
    public class Queue : System.Collections.Queue
    {
        /// <summary>
        /// An event. Fired when the item is added to the queue
        /// </summary>
        public event CollectionChangeEventHandler Enqueued;

        /// <summary>
        /// An event. Fired when the item is removed from the queue
        /// </summary>
        public event CollectionChangeEventHandler Dequeued;

        /// <summary>
        /// Constructor
        /// </summary>
        public Queue() : base()
        { }// .ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="col">The <see cref="Collection"></see> to copy elements to the new instance.</param>
        public Queue(ICollection col) : base(col)
        { }// .ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Initial capacity</param>
        /// <param name="growFactor">Grow factor</param>
        public Queue(int capacity, float growFactor) : base(capacity, growFactor)
        { }// .ctor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="capacity">Initial capacity</param>
        public Queue(int capacity) : base(capacity)
        {}// .ctor

        /// <summary>
        /// Enqueues an object Adds an object to the end of the Queue.
        /// </summary>
        /// <param name="obj">The object to add to the Queue. The value can be Null.</param>
        public override void Enqueue(object obj)
        {
            base.Enqueue(obj);
            OnEnqueued(obj);
        }// Enqueue()

        /// <summary>
        /// Dequeues an object Removes and returns the object at the beginning of the Queue.
        /// </summary>
        /// <returns>The object at the beginning of the Queue.</returns>
        public override object Dequeue()
        {
            object obj = base.Dequeue();
            OnDequeued(obj);
            return obj;
        }// Dequeue()

        /// <summary>
        /// OnEnqueued
        /// Fire the event
        /// </summary>
        protected virtual void OnEnqueued(object obj)
        {
            CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Add, obj);
            if (Enqueued != null) { Enqueued(this, args); }
        }

        /// <summary>
        /// OnDequeued
        /// Fire the event
        /// </summary>
        protected virtual void OnDequeued(object obj)
        {
            CollectionChangeEventArgs args = new CollectionChangeEventArgs(CollectionChangeAction.Remove, obj);
            if (Dequeued != null) { Dequeued(this, args); }
        }
    }
    
    /// <summary>
    /// QueueManager
    /// </summary>
    public class QueueManager<T>
    {
        //syncRoot for thread locking
        private Object syncRoot = new Object();

        //Queue which contains objects
        private System.Collections.Generic.Queue<T> file = new System.Collections.Generic.Queue<T>();

        /// <summary>
        /// An event. Fired when the item is added to the queue
        /// </summary>
        public event EnqueueHandler OnEnqueue;

        /// <summary>
        /// QueueManager constructor
        /// </summary>
        public QueueManager()
        {
        }

        /// <summary>
        /// AddItem
        /// Add Item to the Queue
        /// Fire OnEnqueue event
        /// </summary>
        public void AddItem(T item)
        {
            if(item==null) return;
            lock (syncRoot)
            {
                file.Enqueue(item);
                if (OnEnqueue != null) { OnEnqueue(this); }
            }
        }// function: AddItem

        /// <summary>
        /// GetItem
        /// Returns first item in the queue
        /// </summary>
        public T GetItem()
        {
            if (file.Count > 0)
            {
                lock (syncRoot)
                {
                    if (file.Count > 0) { return file.Dequeue(); }
                }
            }
            return default(T);
        }// function : GetItem

        /// <summary>
        /// GetNbItems
        /// Returns Object count in the queue
        /// </summary>
        /// <returns>Object count</returns>
        public int GetNbItems()
        {
            int itemcount;
            lock (syncRoot)
            {
                itemcount = file.Count;
            }
            return itemcount;
        }
    }
}
