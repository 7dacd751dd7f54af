/*
 * Runs the mail code against a real SMTP server. SmtpListener starts a Python smtpd process that
 * writes each received message to a file, and each MailTests instance points Mail.SenderSmtp at
 * that port. Mail spools a mail to a folder first and removes the spooled file once it is sent, so
 * the tests check both the received message and the spool. One listener serves the whole class, so
 * messages are told apart by a unique subject.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Threading;
using Norvatro.Common;
using Xunit;

namespace Norvatro.Tests.Core
{
    /// <summary>
    /// A real SMTP listener on 127.0.0.1 and a free port: Python's standard smtpd. Each message it gets is
    /// written to a folder as "from", "to", subject, then the decoded body.
    /// </summary>
    public class SmtpListener : IDisposable
    {
        /// <summary>
        /// The Python server binds port 0 so the OS picks a free port, and prints that port as its
        /// first output line. For each message it writes the sender, the recipients joined by ';',
        /// the decoded subject and the body of the first non-multipart part. The file is written as
        /// .tmp and then renamed to .eml, so WaitFor never reads a half-written message.
        /// </summary>
        const string Script = @"
import asyncore, email, email.header, os, smtpd, sys, uuid
class Server(smtpd.SMTPServer):
    def process_message(self, peer, mailfrom, rcpttos, data, **kw):
        msg = email.message_from_bytes(data)
        part = next(p for p in msg.walk() if not p.is_multipart())
        body = part.get_payload(decode=True).decode(part.get_content_charset() or 'utf-8')
        subject = str(email.header.make_header(email.header.decode_header(msg['Subject'])))
        name = os.path.join(sys.argv[1], uuid.uuid4().hex)
        with open(name + '.tmp', 'w', encoding='utf-8') as f:
            f.write('\n'.join([mailfrom, ';'.join(rcpttos), subject, body]))
        os.rename(name + '.tmp', name + '.eml')
server = Server(('127.0.0.1', 0), None, decode_data=False)
print(server.socket.getsockname()[1], flush=True)
asyncore.loop()
";
        readonly Process process;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "norvatro-smtp-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;

        public SmtpListener()
        {
            Directory.CreateDirectory(Folder);
            string script = Path.Combine(Folder, "server.py");
            File.WriteAllText(script, Script);
            // The script and the folder are passed as arguments; -W ignore turns off Python
            // warnings, which the deprecated smtpd and asyncore modules emit.
            process = Process.Start(new ProcessStartInfo("python3", "-W ignore \"" + script + "\" \"" + Folder + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // This blocks until the script prints its port, which it does only after binding, so
            // the server is listening before any test sends.
            Port = int.Parse(process.StandardOutput.ReadLine());
        }

        /// <summary>The lines of the first message whose subject is the one given, waiting for it up to 20 s.</summary>
        public string[] WaitFor(string subject)
        {
            // Polls 200 times at 100 ms, about 20 s, and returns null if no message with this
            // subject turns up.
            for (int i = 0; i < 200; i++)
            {
                foreach (string file in Directory.GetFiles(Folder, "*.eml"))
                {
                    // The split makes at most four parts, so a multi-line body stays whole in the
                    // last element.
                    string[] lines = File.ReadAllText(file).Split(new[] { '\n' }, 4);
                    if (lines[2] == subject) return lines;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        public void Dispose()
        {
            // Kills the server if it is still running, then deletes the folder with every received
            // message.
            if (!process.HasExited) process.Kill();
            Directory.Delete(Folder, true);
        }
    }

    // Mail spools a mail file in RepertoireTmpMails and sends it by SMTP (host from the SmtpServer key).
    public class MailTests : IClassFixture<SmtpListener>
    {
        readonly SmtpListener smtp;

        // Under Mono, HttpUtility.HtmlEncode (SendExceptionByMail) would otherwise load System.Web's configuration,
        // which from then on hides the program's appSettings; .NET Framework does not do this.
        static MailTests() { System.Web.Util.HttpEncoder.Current = new System.Web.Util.HttpEncoder(); }

        public MailTests(SmtpListener smtp)
        {
            this.smtp = smtp;
            // Each test gets a fresh client on the listener's port. One test switches to a closed
            // port, and this resets it for the next test.
            Mail.SenderSmtp = new SmtpClient(Mail.SmtpServeur, smtp.Port);
        }

        static string Unique(string text) { return text + " " + Guid.NewGuid().ToString("N"); }

        [Fact]
        public void SendMailMessage_SpoolsThenSendsBySmtpAndEmptiesTheSpool()
        {
            // The accented subject and the HTML body check that both arrive decoded, exactly as
            // sent.
            string subject = Unique("Réservation");
            Assert.True(Mail.SendMailMessage("client@norvatro.test", subject, "Bonjour <b>é</b>"));

            string[] mail = smtp.WaitFor(subject);
            Assert.NotNull(mail);
            // The sender comes from the program's configuration, not from this call.
            Assert.Equal("billetterie@norvatro.test", mail[0]);
            Assert.Equal("client@norvatro.test", mail[1]);
            Assert.Equal("Bonjour <b>é</b>", mail[3]);
            // Waits up to 5 s for the mail to leave the spool before asserting that it is gone.
            for (int i = 0; i < 50 && Mail.GetMailsInStack().Any(m => m.Sujet == subject); i++) Thread.Sleep(100);
            Assert.DoesNotContain(Mail.GetMailsInStack(), m => m.Sujet == subject);
        }

        [Fact]
        public void SendExceptionByMail_SendsTheExceptionToEMailError()
        {
            Mail.SendExceptionByMail(new InvalidOperationException("panne " + Guid.NewGuid(), new ArgumentException("cause")));

            // The subject is fixed and the recipient comes from configuration. The inner exception
            // is expected in the body as well.
            string[] mail = smtp.WaitFor("[NORVATRO] Erreur NorvatroOnline");
            Assert.NotNull(mail);
            Assert.Equal("erreurs@norvatro.test", mail[1]);
            Assert.Contains("InvalidOperationException: panne", string.Join("\n", mail));
            Assert.Contains("ArgumentException: cause", string.Join("\n", mail));
        }

        [Fact]
        public void SendMailMessage_ToABadAddress_SpoolsNothingAndLogsAMailError()
        {
            string subject = Unique("Refus");
            // An invalid address makes SendMailMessage return false with nothing spooled. The
            // error is logged under the mail error family, with the subject in its text.
            Assert.False(Mail.SendMailMessage("pas une adresse", subject, "x"));
            Assert.DoesNotContain(Mail.GetMailsInStack(), m => m.Sujet == subject);
            Assert.Contains(LogsManager.Current.GetLogs(LogsManager.FAMILY_MAIL_ERROR), t => t.Log.Contains(subject));
        }

        [Fact]
        public void SendMail_KeepsTheSpooledMailWhileTheServerFails()
        {
            // A private spool folder inside the listener's folder keeps this mail apart from the
            // default spool.
            string stack = Path.Combine(smtp.Folder, "stack");
            Directory.CreateDirectory(stack);
            var mail = new Mail.MailSending { Id = Guid.NewGuid().ToString(), EMail = "client@norvatro.test", Encodage = System.Text.Encoding.UTF8, IsBodyHtml = false, Sujet = Unique("Relance"), Body = "ligne 1\r\nligne 2" };
            // The round trip through the spool file keeps the CRLF body and the subject.
            Mail.SerializeMail(mail, stack);
            var spooled = Mail.GetMailsInStack(stack).Single();
            Assert.Equal(mail.Body, spooled.Body);
            Assert.Equal(mail.Sujet, spooled.Sujet);

            // Binding port 0 and stopping at once gives a port with nothing listening on it, so
            // the first send fails.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Mail.SenderSmtp = new SmtpClient(Mail.SmtpServeur, closedPort);
            // A failed send leaves the file in the spool and logs the error. The same spooled mail
            // is then sent again to the real server, which empties the spool.
            Mail.SendMail(spooled, stack);
            Assert.Single(Mail.GetMailsInStack(stack));
            Assert.Contains(LogsManager.Current.GetLogs(LogsManager.FAMILY_MAIL_ERROR), t => t.Log.Contains(mail.Sujet));

            Mail.SenderSmtp = new SmtpClient(Mail.SmtpServeur, smtp.Port);
            Mail.SendMail(spooled, stack);
            Assert.Empty(Mail.GetMailsInStack(stack));
            // The body's CRLF line break comes through unchanged.
            Assert.Equal("ligne 1\r\nligne 2", smtp.WaitFor(mail.Sujet)[3]);
        }
    }
}
