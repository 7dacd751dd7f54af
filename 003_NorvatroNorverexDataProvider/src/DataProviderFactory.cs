/*
 * Hands out IDataProvider instances backed by either MySQLDataProvider or SQLServerDataProvider,
 * chosen from a database type and connection string held in static fields. Initialise stores both
 * values, and the parameterless GetDataProvider then builds one shared instance per database type
 * on first use, under a lock. The keyed overload keeps a separate provider for each id in a
 * dictionary, built from the same stored type and connection string.
 */
using System;
using System.Collections.Generic;
using Norvatro.Norverex.DataProvider;

namespace Norvatro.Norverex.DataProvider
{
    /**
 * Usine à dataProvider
 */
    public static class DataProviderFactory
    {
        /// <summary>
        /// Built on first request and then reused; a built provider keeps the connection string it
        /// was created with, so a later Initialise with another string leaves it unchanged.
        /// </summary>
        private static IDataProvider _MySQLDataProvider;
        private static IDataProvider _SQLServerDataProvider;
        private static DataBaseType _DataBaseType;
        private static string _ConnectionString;
        private static bool _IsInitialise = false;
        private static readonly object _ProviderLock = new object();

        /// <summary>
        /// Providers keyed by caller id; nothing here removes entries, so each distinct id keeps
        /// its own provider from then on.
        /// </summary>
        static Dictionary<string, IDataProvider> _IDataProviders = new Dictionary<string, IDataProvider>();

        /**
         * IsInitialise
         */
        public static bool IsInitialise
        {
            get
            {
                return _IsInitialise;
            }
        }

        /**
         * Initialise
         */
        public static void Initialise(string pConnectionString, DataBaseType pDataBaseType)
        {
            // Can be called again: later calls then use the new type and string, but providers
            // already built stay in place.
            _ConnectionString = pConnectionString;
            _DataBaseType = pDataBaseType;
            _IsInitialise = true;
        }

        /**
         * GetDataProvider
         */
        public static IDataProvider GetDataProvider()
        {
            // Precondition: Initialise must have run, otherwise this throws before any provider is
            // built.
            if (!_IsInitialise)
                throw new Exception("Call Initialise(String pConnectionString,DataBaseType pDataBaseType) Methode first");

            lock (_ProviderLock)
            {
                switch (_DataBaseType)
                {
                    case DataBaseType.MySQL:
                        // The null check sits inside the lock, so two first calls at the same time
                        // still create only one instance.
                        if (_MySQLDataProvider == null)
                            _MySQLDataProvider = new MySQLDataProvider(_ConnectionString);
                        return _MySQLDataProvider;
                    case DataBaseType.SQLServer:
                        if (_SQLServerDataProvider == null)
                            _SQLServerDataProvider = new SQLServerDataProvider(_ConnectionString);
                        return _SQLServerDataProvider;
                    default:
                        throw new Exception("Enabled to get the dataprovider");
                }
            }
        }

        /**
         * GetDataProvider
         */
        public static IDataProvider GetDataProvider(string pId)
        {
            // Locks on the dictionary itself, separately from _ProviderLock. Example: the first
            // call with "A" adds a new provider, and a second call with "A" returns that same
            // instance.
            lock (_IDataProviders)
            {
                if (!_IDataProviders.ContainsKey(pId))
                {
                    switch (_DataBaseType)
                    {
                        case DataBaseType.MySQL:
                            _IDataProviders.Add(pId, new MySQLDataProvider(_ConnectionString));
                            break;
                        case DataBaseType.SQLServer:
                            _IDataProviders.Add(pId, new SQLServerDataProvider(_ConnectionString));
                            break;
                        default:
                            throw new Exception("Enabled to get the dataprovider");
                    }
                }
                return _IDataProviders[pId];
            }
        }
    }
}
