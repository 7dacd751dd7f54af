/*
 * Holds a solution type that Initialise sets for the whole process; GetNorverexManager throws
 * until Initialise has been called. Both fields are static, so a second Initialise call overwrites
 * the first.
 */
using System;
using System.Collections.Generic;
using Norvatro.Norverex.BilletterieExterne.Interfaces;

namespace Norvatro.Norverex.BilletterieExterne
{
    public static class NorverexManagerFactory
    {
        private static bool _IsInitialise = false;
        private static SolutionType _SolutionType;
        public static void Initialise(SolutionType pSolutionType) 
        { 
            _SolutionType = pSolutionType;
            _IsInitialise = true;
        }
        private static Dictionary<string, INorverexManager> _INorverexManager = new Dictionary<string, INorverexManager>();
        public static INorverexManager GetNorverexManager()
        {
            if (!_IsInitialise)
                throw new Exception("Call Initialise(SolutionType pSolutionType) Methode first");
            string key = _SolutionType.ToString();
            if (!_INorverexManager.ContainsKey(key) && _SolutionType == SolutionType.Manager3A)
                _INorverexManager.Add(key, new NorverexManager3A());
            if (_INorverexManager.ContainsKey(key))
                return _INorverexManager[key];
            throw new Exception("Enabled to get the dataprovider");
        }
        
    }
}
