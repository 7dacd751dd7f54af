/*
 * Queues outgoing e-mails as text files in a stack directory and sends them from one background
 * thread, with settings read lazily from appSettings. SendMailMessage validates the recipients,
 * writes one file per copy through AddMailToStack, then signals _oManualMail. CheckMailInStack
 * wakes, reloads the files with GetMailsInStack and passes each to SendMail. SendMail deletes a
 * file only after a successful SMTP send, so a failed mail stays on disk for a later wake-up,
 * throttled by the per-Id timestamps in _mailsSending. SendExceptionByMail builds an HTML report
 * of the current request and exception chain and queues it through the same path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Mail;
using System.Web;
using System.Configuration;
using System.IO;
using System.Threading;

namespace Norvatro.Common
{
    /// <summary>
    /// Utilitaire pour les mails.
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// Client SMTP
        /// </summary>
        private static SmtpClient _oSmtpClient = null;

        /// <summary>
        /// Sujet des mails envoyés.
        /// </summary>
        public static string EMailSujet
        {
            // Read on every access with no caching, so the result is null when the eMailSubject
            // key is absent.
            get { return ConfigurationManager.AppSettings["eMailSubject"]; }
        }


        /// <summary>
        /// Liste des mails où envoyer les exceptions.
        /// </summary>
        private static string _sEmailError = string.Empty;
        public static string EmailError
        {
            get
            {
                // Null or empty counts as not loaded, so a missing key is looked up again on each
                // access, and setting an empty string makes the property fall back to the config
                // value.
                if (string.IsNullOrEmpty(_sEmailError))
                {
                    _sEmailError = ConfigurationManager.AppSettings["eMailError"];
                }
                return _sEmailError;
            }
            set { _sEmailError = value; }
        }

        /// <summary>
        /// Nombre de retry à faire pour envoyer un mail.
        /// </summary>
        private static int _nEmailRetry = -1;
        public static int EmailRetry
        {
            get
            {
                // -1 marks the value as not read yet; assigning -1 through the setter forces a
                // re-read of eMailRetry on the next access.
                if (_nEmailRetry == -1)
                {
                    string sVal = ConfigurationManager.AppSettings["eMailRetry"];
                    if (string.IsNullOrEmpty(sVal) || int.TryParse(sVal, out _nEmailRetry) == false)
                    {
                        _nEmailRetry = 1;
                    }
                }
                // Clamps every result, from config or from the setter, to at least one so
                // SendMail's attempt loop runs at least once: "0" or "-3" gives 1.
                if (_nEmailRetry < 1)
                {
                    _nEmailRetry = 1;
                }
                return _nEmailRetry;
            }
            set { _nEmailRetry = value; }
        }

        /// <summary>
        /// Nombre facteur de multiplication de mails à envoyer.
        /// </summary>
        private static int _nEmailFactor = -1;
        public static int EMailFactor
        {
            get
            {
                // Same lazy load and clamp as EmailRetry: a missing, unparsable or non-positive
                // eMailFactor gives 1 copy per SendMailMessage call, while "3" makes each call
                // queue three files.
                if (_nEmailFactor == -1)
                {
                    string sVal = ConfigurationManager.AppSettings["eMailFactor"];
                    if (string.IsNullOrEmpty(sVal) || int.TryParse(sVal, out _nEmailFactor) == false)
                    {
                        _nEmailFactor = 1;
                    }
                }
                if (_nEmailFactor < 1)
                {
                    _nEmailFactor = 1;
                }
                return _nEmailFactor;
            }
            set { _nEmailFactor = value; }
        }

        /// <summary>
        /// Delai de retry en secondes.
        /// </summary>
        private static int _nEmailDelaiForRetry = -1;
        public static int EmailDelaiForRetry
        {
            get
            {
                // Unlike the retry and factor settings there is no lower bound: a missing or
                // unparsable key gives 0, which CheckMailInStack treats as no wait between
                // attempts.
                if (_nEmailDelaiForRetry == -1)
                {
                    string sVal = ConfigurationManager.AppSettings["eMailDelaiForRetry"];
                    if (int.TryParse(sVal, out _nEmailDelaiForRetry) == false)
                    {
                        _nEmailDelaiForRetry = 0;
                    }
                }
                return _nEmailDelaiForRetry;
            }
            set { _nEmailDelaiForRetry = value; }
        }


        /// <summary>
        /// email de l'envoyeur des mails.
        /// </summary>
        private static string _sEmailFrom = string.Empty;
        public static string EmailFrom
        {
            get
            {
                // SendMail uses this as the sender of every MailMessage, so a null or malformed
                // value makes each send end in SendMail's outer catch.
                if (string.IsNullOrEmpty(_sEmailFrom))
                {
                    _sEmailFrom = ConfigurationManager.AppSettings["eMailFrom"];
                }
                return _sEmailFrom;
            }
            set { _sEmailFrom = value; }
        }

        /// <summary>
        /// Serveur SMTP à utiliser.
        /// </summary>
        private static string _sSmtpServeur = string.Empty;
        public static string SmtpServeur
        {
            get
            {
                // Only read when SenderSmtp first builds its client; changing it afterwards has no
                // effect until SenderSmtp is set to null.
                if (string.IsNullOrEmpty(_sSmtpServeur))
                {
                    _sSmtpServeur = ConfigurationManager.AppSettings["SmtpServer"];
                }
                return _sSmtpServeur;
            }
            set { _sSmtpServeur = value; }
        }


        /// <summary>
        /// Méthode permettant d'envoyer les exceptions par mail de manière configurable depuis le fichier de configuration XML (clé eMailError).
        /// Les exceptions sont également écrites dans les logs.
        /// </summary>
        public static void SendExceptionByMail(Exception ex)
        {
            try
            {
                // The report is HTML: pieces are separated by <br/> and every value taken from the
                // session, request or exception is HtmlEncoded before being appended.
                StringBuilder oSb = new StringBuilder();
                oSb.Append("Date : ");
                oSb.Append(DateTime.Now.ToString());
                oSb.Append("<br/>\n");

                HttpContext oCo = HttpContext.Current;
                // Outside an ASP.NET request HttpContext.Current is null, so the report holds only
                // the date and the exception chain.
                if (oCo != null)
                {
                    if (oCo.Session != null)
                    {
                        // Infos sur la session
                        oSb.Append("Session ID : ");
                        oSb.Append(oCo.Session.SessionID);
                        oSb.Append("<br/>\n");
                        oSb.Append("Session IsNewSession : ");
                        oSb.Append(oCo.Session.IsNewSession);

                        // Infos de la session sur les variables de session.
                        oSb.Append("<br/>\n");
                        oSb.Append("Valeurs en session :");
                        // Each session value is turned into text with Convert.ToString, so objects
                        // show whatever their ToString returns.
                        foreach (string sCle in oCo.Session.Keys)
                        {
                            oSb.Append("<br/><b>" + HttpUtility.HtmlEncode(sCle) + "</b> : " + HttpUtility.HtmlEncode(Convert.ToString(oCo.Session[sCle])));
                        }
                    }

                    // Infos de la request
                    HttpRequest oRequest = oCo.Request;
                    if (oRequest != null)
                    {
                        oSb.Append(HttpUtility.HtmlEncode(oRequest.Url.AbsolutePath));
                        oSb.Append("<br/>\n");
                        oSb.Append(HttpUtility.HtmlEncode(oRequest.RawUrl));
                        oSb.Append("<br/>\n");
                        // RequestToString returns the raw request including headers; it is encoded
                        // as one block, so its line breaks are not turned into <br/>.
                        oSb.Append(HttpUtility.HtmlEncode(RequestToString(oRequest)));
                    }
                }

                // Walks the exception chain from outermost to innermost, appending each full
                // ToString (message and stack trace) with its newlines turned into HTML breaks.
                while (ex != null)
                {
                    oSb.Append("<br/>\n");
                    oSb.Append(HttpUtility.HtmlEncode(ex.ToString()).Replace(Environment.NewLine, "<br/><br/>\n"));

                    ex = ex.InnerException;
                }

                // The same HTML text is logged, wrapped in a new Exception, before the mail is
                // queued, so the log call happens even when queuing fails.
                LogsManager.Current.Log(new Exception(oSb.ToString()));

                // The boolean result is ignored; an invalid EmailError list only leads to the
                // Mail-Error entry that SendMailMessage writes.
                SendMailMessage(EmailError, "[NORVATRO] Erreur NorvatroOnline", oSb.ToString());

            }
            catch (Exception e)
            {
                // Only the message of the failure is logged and nothing is rethrown to the caller.
                LogsManager.Current.Log("Echec de l'envoie d'un mail d'erreur : " + e.Message);
            }
        }

        /// <summary>
        /// Méthode permettant d'envoyer une information par email
        /// </summary>
        /// <param name="emailAddressTo">Adresse email de destination</param>
        /// <param name="emailSubject">Sujet du mail</param>
        /// <param name="emailBody">Corps du message (peut être formaté en HTML)</param>
        public static bool SendMailMessage(string emailAddressTo, string emailSubject, string emailBody)
        {
            // Starts the single background sender on first use, before validation, so even a
            // rejected call leaves the worker running.
            StartAsynchroneMail();

            MailSending oMailSend = new MailSending();

            oMailSend.Encodage = Encoding.UTF8;
            Guid idNew = Guid.NewGuid();
            oMailSend.Id = idNew.ToString();
            oMailSend.IsBodyHtml = true;
            // Newlines are removed because the stack file keeps the subject on one line;
            // emailSubject must not be null since Replace is called on it.
            oMailSend.Sujet = emailSubject.Replace(Environment.NewLine, " ");
            oMailSend.Body = emailBody;
            oMailSend.EMail = emailAddressTo;

            // emailAddressTo may hold several comma-separated addresses; if any fails to parse as
            // a MailAddress nothing is queued and false is returned.
            if(string.IsNullOrEmpty(emailAddressTo) || !CheckEmailsValide(emailAddressTo)) 
            {
                LogsManager.Current.Log("Erreur lors d'une demande d'envoi de mail, l'adresse mail de destination est incorrecte : " + GetDescrip(oMailSend), "Mail-Error");
                return false;    
            }
            LogsManager.Current.Log("Demande d'envoi de mail (x" + EMailFactor.ToString() + ") " + GetDescrip(oMailSend), "Mail");
            // MailSending is a struct, so AddMailToStack writes the current values and changing Id
            // afterwards only affects the next copy: with EMailFactor 2, two files with distinct
            // GUID names and identical content are written.
            for(int i=0;i < EMailFactor;i++)
            {
                LogsManager.Current.Log("Demande d'envoi de mail (" + (i + 1).ToString() + "/" + EMailFactor.ToString() + ") " + GetDescrip(oMailSend), "Mail");
                AddMailToStack(oMailSend);
                // SerializeMail logs write errors instead of throwing, so checking for the file is
                // how a failed write is detected; the method then returns false, copies already
                // written stay queued and the worker is not signaled.
                if (!File.Exists(Path.Combine(UtilConfig.RepertoireTmpMails, oMailSend.Id + ".mail")))
                    return false;
                oMailSend.Id = Guid.NewGuid().ToString();
            }
            // Wakes CheckMailInStack once for all copies; the event stays set until the worker
            // resets it, so a signal sent while it is busy is not lost.
            _oManualMail.Set();
            return true;
        }


        /// <summary>
        /// Client SMTP.
        /// </summary>
        public static SmtpClient SenderSmtp
        {
            get
            {
                // Created once from SmtpServeur and reused by every later SendMail call; assigning
                // a client through the setter replaces it.
                if (_oSmtpClient == null)
                {
                    _oSmtpClient = new SmtpClient(SmtpServeur);
                }
                return _oSmtpClient;
            }
            set
            {
                _oSmtpClient = value;
            }
        }

        /// <summary>
        /// Méthode pour envoyer un mail.
        /// </summary>
        public static void SendMail(MailSending oMailSend)
        {
            SendMail(oMailSend, UtilConfig.RepertoireTmpMails);
        }


        /// <summary>
        /// Méthode pour envoyer un mail.
        /// </summary>
        public static void SendMail(MailSending oMailSend, string sPathStack)
        {
            try
            {
                // The sender comes from EmailFrom and the comma-separated recipient list from the
                // stored EMail; if either does not parse, the outer catch logs it and the file
                // stays on the stack.
                MailMessage oMail = new MailMessage(EmailFrom, oMailSend.EMail);
                oMail.IsBodyHtml = oMailSend.IsBodyHtml;
                oMail.Subject = oMailSend.Sujet;
                oMail.Body = oMailSend.Body;
                oMail.BodyEncoding = oMailSend.Encodage;
                Boolean isSendWithoutFail = false;
                // Attempts follow each other with no pause and the first success stops the loop:
                // with EmailRetry 3, a mail failing twice then succeeding goes out on the third
                // try.
                for (int i = 0; i < EmailRetry; i++)
                {
                    try
                    {
                        SenderSmtp.Send(oMail);
                        isSendWithoutFail = true;
                        break;
                    }
                    catch (Exception exSend)
                    {
                        LogsManager.Current.Log(exSend);
                        LogsManager.Current.Log("Erreur envoi mail : " + exSend.Message + GetDescrip(oMailSend), "Mail-Error");
                    }
                }

                // Only a successful send removes the file and the _mailsSending entry; after
                // EmailRetry failures both remain, so CheckMailInStack tries the mail again once
                // the retry delay has passed.
                if (isSendWithoutFail)
                {
                    LogsManager.Current.Log("Mail envoyé!" + GetDescrip(oMailSend), "Mail");

                    // sPathStack must be the directory the file was loaded from, since the file
                    // name is rebuilt from it and the Id.
                    DeleteMailAtStack(oMailSend, sPathStack);
                }
                oMail.Dispose();
            }
            catch (Exception e)
            {
                LogsManager.Current.Log(e);
                LogsManager.Current.Log("Erreur envoi mail : " + e.Message + GetDescrip(oMailSend), "Mail-Error");
            }
        }

        private static string GetDescrip(MailSending oMail)
        {
            // Log description made of the serialized header lines without the body, prefixed by a
            // newline.
            return Environment.NewLine + SerializeMail(oMail, false);
        }

        /// <summary>
        /// Méthode de fin d'envoi de mail en mode asynchrone.
        /// </summary>
        private static void smtp_SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // Has the signature of an SmtpClient.SendCompleted handler and expects the MailSending
            // as UserState; the file is deleted only when the send was neither cancelled nor
            // failed.
            MailSending oMail = (MailSending)e.UserState;

            if (e.Cancelled)
            {
                LogsManager.Current.Log("Abandon envoi mail" + GetDescrip(oMail), "Mail-Error");
            }

            else if (e.Error != null)
            {
                LogsManager.Current.Log("Erreur envoi mail :" + e.Error.Message + GetDescrip(oMail), "Mail-Error");
            }
            else
            {
                LogsManager.Current.Log("Mail envoyé!" + GetDescrip(oMail), "Mail");

                DeleteMailAtStack(oMail);
            }
        }


        public static void AddMailToStack(MailSending oMail)
        {
            // Writes into the configured stack directory, which GetRep creates if it is missing.
            SerializeMail(oMail, UtilConfig.RepertoireTmpMails);
        }

        public static void SerializeMail(MailSending oMail, string sPath)
        {
            string sVal = SerializeMail(oMail);
            try
            {
                // The file name is the Id plus .mail, so two mails with the same Id would share
                // one file; the GUIDs from SendMailMessage give one file per copy.
                File.WriteAllText(Path.Combine(sPath, oMail.Id + ".mail"), sVal);
            }
            catch (Exception ex)
            {
                LogsManager.Current.Log("Ecriture fichier mail : " + ex.Message + GetDescrip(oMail), "Mail-Error");
            }
        }

        public static void DeleteMailAtStack(MailSending oMail, string sPathStack)
        {
            try
            {
                // Takes the same lock as CheckMailInStack so the timestamp dictionary is not
                // changed while the worker reads it.
                lock (_mailsSending)
                {
                    if (_mailsSending.ContainsKey(oMail.Id))
                    {
                        _mailsSending.Remove(oMail.Id);
                    }
                }
                // File.Delete does not throw when the file is already gone, so a second delete of
                // the same mail only repeats nothing.
                File.Delete(Path.Combine(sPathStack, oMail.Id + ".mail"));
            }
            catch (Exception ex)
            {
                LogsManager.Current.Log("Suppression fichier mail : " + ex.Message + GetDescrip(oMail), "Mail-Error");
            }
        }

        private static void DeleteMailAtStack(MailSending oMail)
        {
            DeleteMailAtStack(oMail, UtilConfig.RepertoireTmpMails);
        }

        /// <summary>
        /// Convertir un encoding en string.
        /// </summary>
        private static string SerializeEncoding(Encoding oEnc)
        {
            // Stores the EncodingName, which UnSerializeEncoding compares back against five known
            // encodings.
            return oEnc.EncodingName + "";
        }


        /// <summary>
        /// Convertir un string en encoding.
        /// </summary>
        private static Encoding UnSerializeEncoding(string sName)
        {
            if (sName == Encoding.ASCII.EncodingName) return Encoding.ASCII;
            if (sName == Encoding.Unicode.EncodingName) return Encoding.Unicode;
            if (sName == Encoding.UTF8.EncodingName) return Encoding.UTF8;
            if (sName == Encoding.UTF7.EncodingName) return Encoding.UTF7;
            if (sName == Encoding.UTF32.EncodingName) return Encoding.UTF32;

            // Any other name falls back to Encoding.Default, so a mail stored with an encoding not
            // listed above is reloaded with a different one.
            return Encoding.Default;
        }


        /// <summary>
        /// Convertir un mail en string.
        /// </summary>
        public static string SerializeMail(MailSending oMail)
        {
            return SerializeMail(oMail, true);
        }

        private static string SerializeMail(MailSending oMail, Boolean bContent)
        {
            string valRetour = string.Empty;
            try
            {
                // One field per line: Id, EMail, encoding name, IsBodyHtml, Sujet, then the body,
                // which may span more lines; a null Encodage throws here and the method returns an
                // empty string.
                valRetour = oMail.Id + Environment.NewLine +
                    oMail.EMail + Environment.NewLine +
                    SerializeEncoding(oMail.Encodage) + Environment.NewLine +
                    oMail.IsBodyHtml.ToString() + Environment.NewLine +
                    oMail.Sujet;

                // bContent false leaves out the body, which is how GetDescrip keeps log entries
                // short.
                if (bContent)
                    valRetour += Environment.NewLine + oMail.Body;
            }
            catch (Exception e)
            {
                LogsManager.Current.Log("SerializeMail : " + e.Message, "Mail-Error");
            }
            return valRetour;
        }

        /// <summary>
        /// Convertir un string en mail.
        /// </summary>
        private static MailSending UnserializeMail(string sVal)
        {
            MailSending oRetour = new MailSending();

            string[] valSpliter = sVal.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            // At least six parts are needed because the body line always exists: an empty body
            // still leaves a trailing empty sixth part. With fewer parts the returned MailSending
            // has a null Id, which GetMailsInStack discards.
            if (valSpliter.Length < 6)
            {
                LogsManager.Current.Log("Deserialisation fichier mail : " + sVal, "Mail-Error");
            }
            else
            {
                oRetour.Id = valSpliter[0];
                oRetour.EMail = valSpliter[1];
                oRetour.Encodage = UnSerializeEncoding(valSpliter[2]);
                // Parses the True/False text written by bool.ToString; any other text throws,
                // which GetMailsInStack catches and logs.
                oRetour.IsBodyHtml = Convert.ToBoolean(valSpliter[3]);
                oRetour.Sujet = valSpliter[4];
                oRetour.Body = "";
                // Rejoins the body lines with the separator used to split, so a body of a,
                // newline, b stored as parts 5 and 6 comes back unchanged.
                for (int i = 5; i < valSpliter.Length; i++)
                {
                    oRetour.Body += valSpliter[i];
                    if (i + 1 != valSpliter.Length)
                        oRetour.Body += Environment.NewLine;
                }
            }
            return oRetour;
        }


        /// <summary>
        /// Value type: each assignment or call works on a copy, so changing a received MailSending
        /// does not reach the caller's copy.
        /// </summary>
        public struct MailSending
        {
            public string Id;
            public string EMail;
            public bool IsBodyHtml;
            public Encoding Encodage;
            public string Sujet;
            public string Body;
            public int nbrSending;
        }

        public static List<MailSending> GetMailsInStack(string sPathRepMail)
        {
            List<MailSending> valRetour = new List<MailSending>();
            // Every file in the directory is read, not only .mail files; a file that cannot be
            // read or parsed is logged and skipped without stopping the others.
            string[] listeFichier = Directory.GetFiles(sPathRepMail);
            foreach (string sFile in listeFichier)
            {
                try
                {
                    MailSending oMail = UnserializeMail(File.ReadAllText(sFile));
                    if (string.IsNullOrEmpty(oMail.Id) == false)
                        valRetour.Add(oMail);
                }
                catch (Exception e)
                {
                    LogsManager.Current.Log("GetMailsInStack : " + e.Message, "Mail-Error");
                }
            }
            return valRetour;
        }

        /// <summary>
        /// Récuperer la liste des mails dans la pile
        /// </summary>
        public static List<MailSending> GetMailsInStack()
        {
            return GetMailsInStack(UtilConfig.RepertoireTmpMails);
        }


        /// <summary>
        /// Manual-reset event, initially unset, that SendMailMessage sets to wake the worker; it is
        /// also the lock object of StartAsynchroneMail.
        /// </summary>
        static ManualResetEvent _oManualMail = new ManualResetEvent(false);

        /// <summary>
        /// permet de savoir si l'asynchronisme d'envoi de mail est déjà demarré on le démarre que s'il la pile n'est pas vide.
        /// </summary>
        static bool _bAsynchroneMailStarted = false;

        /// <summary>
        /// Maps a mail Id to the time of its last send attempt; CheckMailInStack reads it to
        /// throttle retries and DeleteMailAtStack drops entries after success. Every access is
        /// under lock (_mailsSending).
        /// </summary>
        private static Dictionary<string, DateTime> _mailsSending = new Dictionary<string, DateTime>();

        /// <summary>
        /// Méthode pour démarrer le processus d'envoi de mail si la pile n'est pas déjà lancé.
        /// </summary>
        private static void StartAsynchroneMail()
        {
            lock (_oManualMail)
            {
                // Checked and set inside the lock so concurrent first calls start one thread only;
                // the thread is a background thread so it does not keep the process alive.
                if (_bAsynchroneMailStarted)
                    return;
                _bAsynchroneMailStarted = true;
                Thread oThread = new Thread(CheckMailInStack);
                oThread.IsBackground = true;
                oThread.Start();
            }
        }

        /// <summary>
        /// Méthode pour verifier la pile de mail et la vider en envoyant les mails.
        /// </summary>
        private static void CheckMailInStack()
        {
            while (true)
            {
                // Resets right after waking, so a Set arriving while the list is processed
                // triggers another full pass; files left from earlier passes or a previous run are
                // sent on the first wake.
                _oManualMail.WaitOne();
                _oManualMail.Reset();
                List<MailSending> listMail = GetMailsInStack();
                foreach (MailSending oMailSend in listMail)
                {
                    lock (_mailsSending)
                    {
                        // Skips a mail attempted less than EmailDelaiForRetry seconds ago: with 60
                        // and an attempt at 10:00:00, a pass at 10:00:30 skips it and one at
                        // 10:01:05 retries it. A delay of 0 or less retries on every pass.
                        if (_mailsSending.ContainsKey(oMailSend.Id))
                        {
                            if (EmailDelaiForRetry > 0)
                            {
                                if (DateTime.Now < _mailsSending[oMailSend.Id].AddSeconds((double)EmailDelaiForRetry))
                                    continue;
                            }
                        }
                        // Records the attempt time before sending, so the delay for a failed mail
                        // counts from this moment.
                        _mailsSending[oMailSend.Id] = DateTime.Now;
                    }
                    // Sends synchronously on this thread; because a pass only runs after a Set, a
                    // failed mail is only retried when a later SendMailMessage call wakes the
                    // worker.
                    SendMail(oMailSend);
                }
            }
        }

        /// <summary>
        /// permet de savoir si l'adresse email est valide.
        /// </summary>
        public static bool CheckEmailValide(string sEmail)
        {
            MailAddress m = null;
            try
            {
                // MailAddress throws on a null, empty or malformed address, which ends as false.
                m = new MailAddress(sEmail);
            }
            catch (Exception) { }

            return m != null;
        }

        private static bool CheckEmailsValide(string sEmails)
        {
            // Each comma-separated entry is trimmed and checked, so two valid addresses joined by
            // ", " pass, while a trailing comma adds an empty entry that fails.
            foreach (string sEmail in sEmails.Split(','))
            {
                if (!CheckEmailValide(sEmail.Trim()))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Converti une request en string.
        /// </summary>
        protected static string RequestToString(HttpRequest request)
        {
            if (request == null)
            {
                return string.Empty;
            }

            // The request is saved with its headers to a temporary file and read back as text; the
            // finally block closes the reader and deletes the file even when saving or reading
            // throws.
            String sFile = Path.GetTempFileName();
            StreamReader sr = null;
            try
            {
                request.SaveAs(sFile, true);
                sr = File.OpenText(sFile);
                return sr.ReadToEnd();
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                if (File.Exists(sFile))
                {
                    File.Delete(sFile);
                }
            }
        }
    }
}
