namespace Norvatro.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public abstract class ActionCaller : IDisposable
    {
        internal static List<ActionCaller> _lstCallers = new List<ActionCaller>();

        private bool _bAsyncCalling = true;

        public ActionCaller()
        {
            // Enregistrer le caller dans la liste
            lock (_lstCallers)
            {
                _lstCallers.Add(this);
            }
        }

        public static List<ActionCaller> Callers { get { lock (_lstCallers) { return new List<ActionCaller>(_lstCallers); } } }


        public bool AsyncCalling
        {
            get { return _bAsyncCalling; }
            set { _bAsyncCalling = value; }
        }

        #region IDisposable Members

        public abstract void Dispose();

        public abstract bool Call();

        #endregion

    }

    /// <summary>
    /// Permet de gérer des call sur des méthode d'instance avec des callback automatique selon des critère de fréquence.
    /// 
    /// </summary>
    /// <typeparam name="TypeObject">Type de l'instance à utiliser</typeparam>
    public class ActionCaller<TypeObject> : ActionCaller where TypeObject : IActionCallingObject
    {
        public delegate void DActionToCall(TypeObject oInstance);

        private System.Timers.Timer _oTimer;

        private System.DateTime _dtNext;

        private DActionToCall _dDelegue;

        private TypeObject _oObj;

        public ActionCaller(TypeObject oInstance, DActionToCall dAction)
            : this(oInstance, dAction, -1d)
        {
        }

        private bool _bEnabled = true;
        private string _sNameCaller = string.Empty;
        private double _nFrequenceMs = -1d;
        private DateTime? _dtHeureCalling = null;


        public ActionCaller(TypeObject oInstance, DActionToCall dAction, double dFrequence)
        {
            this.Instance = oInstance;
            this.Delegue = dAction;
            this.Frequence = dFrequence;
        }

        public static ActionCaller<TypeObject> Add(TypeObject oObj, DActionToCall dAction)
        {
            return Add(oObj, dAction, -1d);
        }

        public static ActionCaller<TypeObject> Add(TypeObject oObj, DActionToCall dAction, double dFrequence)
        {
            ActionCaller<TypeObject> oClr = new ActionCaller<TypeObject>(oObj, dAction, dFrequence);

            return oClr;
        }

        /// <summary>
        /// Setter getter de l'état activé/désactivé du caller
        /// </summary>
        public bool Enabled
        {
            get { return _bEnabled; }

            set
            {

                // Si il n'y a pas de changement d'état, on arrête
                if (_bEnabled == value)
                {
                    return;
                }

                _bEnabled = value;


                PrepareNextCall();
            }
        }

        /// <summary>
        /// Setter getter du Nom du Caller (juste un libellé)
        /// </summary>
        public string NameCaller
        {
            get { return _sNameCaller; }
            set { _sNameCaller = value; }
        }

        public override void Dispose()
        {
            // Un appel en cours ne reprogramme plus le timer
            _bEnabled = false;
            StopTimer();
            UnFillInstance();

            lock (_lstCallers)
            {
                if (_lstCallers.Contains(this))
                {
                    _lstCallers.Remove(this);
                }
            }
        }

        private void StopTimer()
        {
            // Si le timer existe, on l'arrête
            if (_oTimer == null)
            {
                return;
            }

            _oTimer.Stop();

        }

        /// <summary>
        /// Prépare le prochain évènement Call
        /// </summary>
        public void PrepareNextCall()
        {
            StopTimer();

            // Si mode fréquence non activé ou si le ActionCaller est bloqué, on ne fait rien
            if (!ModeFrequence || !Enabled)
            {
                return;
            }

            _dtNext = CalcNextDate();

            if (_oTimer == null)
            {
                _oTimer = new System.Timers.Timer();
                _oTimer.Elapsed += new System.Timers.ElapsedEventHandler(_oTimer_Elapsed);
            }

            _oTimer.Interval = (NextCall - System.DateTime.Now).TotalMilliseconds;
            _oTimer.Start();

        }

        private void _oTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Call programme lui-même l'appel suivant, y compris après une erreur
            Call();
        }

        private DateTime CalcNextDate()
        {
            // Si pas en mode call, pas de date
            if (!ModeFrequence)
            {
                return DateTime.Now;
            }

            DateTime dtNext;

            // Si HeureCalling existe, on prend cette heure à la mise en route de la journée
            if (HeureCalling != null)
            {

                // svg date et heure de calling
                dtNext = new DateTime(DateTime.Now.Year,
                                      DateTime.Now.Month,
                                      DateTime.Now.Day,
                                      HeureCalling.Value.Hour,
                                      HeureCalling.Value.Minute,
                                      HeureCalling.Value.Second
                    );

                if (dtNext < DateTime.Now)
                {
                    return dtNext.AddDays(1d);
                }
                else
                {
                    return dtNext;
                }
            }
            // Sans l'heure de mise en route, on prend la fréquence pour calculer la prochaine
            else
            {
                return DateTime.Now.AddMilliseconds(Frequence);
            }
        }

        public bool ModeFrequence
        {
            get { return ((_nFrequenceMs > 0d) || (HeureCalling != null)); }
        }

        public double Frequence
        {
            get { return _nFrequenceMs; }

            set
            {
                if (_nFrequenceMs == value)
                {
                    return;
                }

                _nFrequenceMs = value;

                PrepareNextCall();

            }

        }

        public DateTime? HeureCalling
        {
            get { return _dtHeureCalling; }
            set
            {
                if (_dtHeureCalling == value)
                {
                    return;
                }

                _dtHeureCalling = value;

                PrepareNextCall();

            }

        }

        public DateTime NextCall
        {
            get { return _dtNext; }
        }

        public DActionToCall Delegue
        {
            get { return _dDelegue; }
            set { _dDelegue = value; }
        }

        public TypeObject Instance
        {
            get { return _oObj; }
            set
            {
                UnFillInstance();
                _oObj = value;
                FillInstance();
            }
        }

        private void UnFillInstance()
        {
            if (_oObj != null && this._oObj != null)
            {
                this._oObj.SignalStopCallers -= new Action<bool>(_oObj_SignalStopCallers);
            }
        }

        private void FillInstance()
        {
            if (_oObj != null)
            {
                this._oObj.SignalStopCallers += new Action<bool>(_oObj_SignalStopCallers);
            }

        }

        void _oObj_SignalStopCallers(bool bKill)
        {

            if (!bKill)
            {
                return;
            }

            Dispose();
        }

        public override bool Call()
        {
            // Evènement levé sur le temps de la tache
            if (!this.Enabled)
            {
                return false;
            }

            try
            {

                if (this.AsyncCalling)
                {
                    this.Delegue.BeginInvoke(Instance, new AsyncCallback(EndCall), this.Delegue);
                }
                else
                {
                    this.Delegue(Instance);
                }

                PrepareNextCall();

                return true;
            }
            catch (System.Exception e)
            {
                // L'erreur est loggée et l'appel suivant reste programmé, comme pour un appel asynchrone
                Norvatro.Common.LogsManager.Current.Log(e);
                PrepareNextCall();
                return false;
            }

        }

        private static void EndCall(IAsyncResult oResult)
        {
            DActionToCall dAction = (DActionToCall)oResult.AsyncState;
            try
            {
                dAction.EndInvoke(oResult);
            }
            catch (System.Exception)
            {
            }
        }

    }
}
