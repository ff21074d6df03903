/*
 * Sends session reports and a test message by SMTP using stored mail options.
 * IsNeedSendSessionReport decides from the enabled flag and a per-status switch whether a report
 * is wanted. SendSessionReport then builds an HTML message whose body comes from CReportGenerator
 * and whose subject is a template with its placeholders filled in. Both send paths share the
 * recipient parsing and the SMTP setup.
 */
using System;
using DBManager;
using CommonTools;
using System.Net.Mail;
using System.Net;

namespace SyraVo
{
    public class CReportMailer
    {
        DBManager.CMailOptions _options;

        public CReportMailer(DBManager.CMailOptions options)
        {
            _options = options;
        }

        public bool IsNeedSendSessionReport(DBManager.CDBSession session)
        {
            if (!_options.Enabled)
            {
                return false;
            }

            // Only Success, Failed and Warning can trigger a report, each behind its own switch,
            // and any other status returns false.
            if (((session.Status == DBManager.CDBSession.EStatus.Success) && _options.OnSuccess) ||
                ((session.Status == DBManager.CDBSession.EStatus.Failed) && _options.OnFailure) ||
                ((session.Status == DBManager.CDBSession.EStatus.Warning) && _options.OnWarning))
            {
                return true;
            }

            return false;
        }

        public void SendSessionReport(DBManager.CDBSession session)
        {
            MailMessage message = new MailMessage();
            // From must parse as a mail address, or the MailAddress constructor throws before
            // anything is sent.
            message.From = new MailAddress(_options.From);

            FillAddressCollection(_options.To, message.To);
            FillAddressCollection(_options.Cc, message.CC);
            FillAddressCollection(_options.Bcc, message.Bcc);
            
            message.Subject = GenerateSubject(session);
            message.Body = DBManager.CReportGenerator.GenerateSessionReport(session);
            message.IsBodyHtml = true;

            SendMessage(message);
        }

        public void SendTestReport()
        {
            MailMessage message = new MailMessage();
            message.From = new MailAddress(_options.From);

            FillAddressCollection(_options.To, message.To);
            FillAddressCollection(_options.Cc, message.CC);
            FillAddressCollection(_options.Bcc, message.Bcc);

            message.Subject = "Cyleno Backup";
            message.Body = "This is test e-mail message sent by Cyleno Backup.";
            message.IsBodyHtml = true;

            SendMessage(message);
        }

        private void SendMessage(MailMessage message)
        {
            LogFile.AppendToLog(LogFile.Severity.Information, "Sending email notification, server \"{0}\", port {1}, timeout {2}", _options.Server, _options.Port, _options.Timeout);

            SmtpClient client = new SmtpClient(_options.Server, _options.Port);
            // SmtpClient.Timeout is in milliseconds.
            client.Timeout = _options.Timeout;
            // Explicit credentials are set only when the options carry credentials not marked
            // CurrentUser; otherwise the client keeps its default credentials.
            if (_options.Credentials != null && !_options.Credentials.CurrentUser)
            {
                client.Credentials = new NetworkCredential(_options.Credentials.UserName, _options.Credentials.GetPassword());
            }
            
            client.Send(message);
        }

        private void FillAddressCollection(string addrString, MailAddressCollection addrCol)
        {
            // Accepts lists separated by commas or semicolons. Example: "one; two,," yields the
            // entries "one" and "two" after trimming. An entry that MailAddress cannot parse
            // throws.
            string[] addrStrings = addrString.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string _addr in addrStrings)
            {
                if (_addr.Trim().Length > 0)
                {
                    addrCol.Add(new MailAddress(_addr.Trim()));
                }
            }
        }

        private string GenerateSubject(DBManager.CDBSession session)
        {
            string _subject = _options.Subject;
            // The placeholders %JobName% and %JobResult% are replaced case-sensitively, and
            // %JobResult% becomes the name of the status enum value.
            _subject = _subject.Replace("%JobName%", session.JobName);
            _subject = _subject.Replace("%JobResult%", session.Status.ToString());

            return _subject;
        }
    }
}
