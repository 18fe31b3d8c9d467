/*
 * Callers construct an engine, may set EmailSubject and, for frost monitoring, fill
 * FrostMonitorStations with DataBlock_FieldStationDownloadImmediate entries, then call SendEmail.
 * Each call reads the sender address, host, port and login from RegistryManager. It then builds
 * the body and subject, sends one message, and only after a successful send writes the frost alarm
 * state back through DatabaseControl.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Mail;
using CyveVo.Library;
using CyveVo.Library.SystemEnviromentManager;

namespace CyveVo
{
    /// <summary>
    /// Sends one email through the SMTP server set in the registry. A frost monitor email lists
    /// the stations that crossed a frost threshold and records in the station database that their
    /// alerts were sent. SendEmail never throws: the result is in EmailSentOK and ExceptionMessages.
    /// </summary>
    public class EmailEngine
    {
        public ArrayList FrostMonitorStations = new ArrayList();
        public string ToEmailAddress;
        public string EmailSubject;
        public string BodyMessage;
        public bool EmailSentOK;
        public bool IsFrostMonitor;
        public string ExceptionMessages = string.Empty;

        public EmailEngine(string address, string body, bool isFrostMonitor)
        {
            ToEmailAddress = address;
            BodyMessage = body;
            IsFrostMonitor = isFrostMonitor;
        }

        public void SendEmail()
        {
            // Reset first so that an engine sent more than once reports only this call's outcome.
            EmailSentOK = false;
            ExceptionMessages = string.Empty;
            try
            {
                RegistryManager rm = new RegistryManager();
                if (IsFrostMonitor)
                {
                    // A frost email replaces the constructor's body completely, with one line for
                    // each station. An empty station list sends an empty body.
                    BodyMessage = string.Empty;
                    foreach (DataBlock_FieldStationDownloadImmediate station in FrostMonitorStations)
                    {
                        BodyMessage += "Frost alert: station " + station.StationName + " (number " + station.StationNumber + ") is at or below the " + (station.IsCritical ? "critical" : "warning") + " threshold" + Environment.NewLine;
                    }
                }
                // The generated subject is stored in the field, so a later call on the same engine
                // keeps it even if IsFrostMonitor changed.
                if (EmailSubject == null)
                {
                    EmailSubject = (IsFrostMonitor ? "Frost alert from Cyvevo - " : "Message from Cyvevo - ") + rm.NameInEmailSubject;
                }

                using (MailMessage message = new MailMessage(rm.SMTPServerFromEmailAddress, ToEmailAddress, EmailSubject, BodyMessage))
                using (SmtpClient client = new SmtpClient(rm.SMTPServerHost, rm.SMTPServerPort))
                {
                    // Credentials are set only when a user name is configured; with an empty user
                    // name none are assigned.
                    if (rm.SMTPServerUser.Length > 0)
                    {
                        client.Credentials = new NetworkCredential(rm.SMTPServerUser, rm.SMTPServerPassword);
                    }
                    client.Send(message);
                }
                EmailSentOK = true;

                // Reached only after Send returned, so a failed send leaves the station flags
                // untouched. A database failure here still leaves EmailSentOK true, with the error
                // in ExceptionMessages.
                if (IsFrostMonitor)
                {
                    DatabaseControl db = new DatabaseControl();
                    foreach (DataBlock_FieldStationDownloadImmediate station in FrostMonitorStations)
                    {
                        // Each flag stays set if it was already sent. For example, IsCritical
                        // false with CriticalAlarmSent true still passes true for critical.
                        db.Update_FrostMonitor_ReArm(station.IsCritical || station.CriticalAlarmSent, station.IsWarning || station.WarningAlarmSent, station.StationDatabaseID);
                        db.Update_FrostMonitor_AlertSentDate(station.StationDatabaseID);
                    }
                }
            }
            catch (Exception e)
            {
                // Walks the inner-exception chain outermost first, one line for each message.
                for (Exception ex = e; ex != null; ex = ex.InnerException)
                {
                    ExceptionMessages += ex.Message + Environment.NewLine;
                }
            }
        }
    }
}
