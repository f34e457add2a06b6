/*
 * Sends notifications as single emails over SMTP. The constructor sets up one SmtpClient from
 * configuration, and each Notify call reuses it, taking the sender address and the HTML flag from
 * configuration too. Failures come back through the false result and the reason text, not as
 * exceptions.
 */
using System;
using VdcDAL;
using VdcUtils;
using System.Net;
using System.Net.Mail;

namespace VdcNotification
{
    public class EmailNotificationMethod : INotificationMethod
    {
        readonly SmtpClient _client;

        /// <summary>
        /// An exception while reading settings is printed to the console rather than thrown, so the
        /// object is still created with whatever settings were applied before it.
        /// </summary>
        public EmailNotificationMethod()
        {
            try
            {
                _client = new SmtpClient();
                _client.EnableSsl = Config.GetValue<bool>(ConfigValues.ENMailEnableSsl);
                _client.Host = Config.GetValue<string>(ConfigValues.ENMailHost);
                _client.Port = Config.GetValue<int>(ConfigValues.ENMailPort);
                _client.DeliveryMethod = SmtpDeliveryMethod.Network;
                _client.UseDefaultCredentials = Config.GetValue<bool>(ConfigValues.ENMailUseDefaultCredentials);
                // The credential is chosen in order: a non-empty domain gives user, password and
                // domain; otherwise a non-empty password gives user and password; otherwise an
                // empty NetworkCredential is used.
                if (Config.GetValue<string>(ConfigValues.ENMailDomain) != String.Empty)
                {
                    _client.Credentials = new NetworkCredential(Config.GetValue<string>(ConfigValues.ENMailUser), Config.GetValue<string>(ConfigValues.ENMailPassword), Config.GetValue<string>(ConfigValues.ENMailDomain));
                }
                else
                {
                    _client.Credentials = (Config.GetValue<string>(ConfigValues.ENMailPassword) != String.Empty) ? new NetworkCredential(Config.GetValue<string>(ConfigValues.ENMailUser), Config.GetValue<string>(ConfigValues.ENMailPassword)) : new NetworkCredential();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

        }

        public bool Notify(string subject,
                                    string body,
                                    event_subscriber event_subscriber,
                                    DbUser user,
                                    out string reason)
        {
            bool res = false;
            reason = String.Empty;
            try
            {
                var mailMessage = new MailMessage
                {
                    From = new MailAddress(Config.GetValue<string>(ConfigValues.ENMailUser)),
                    Subject = subject,
                    Body = body,
                    IsBodyHtml = Config.GetValue<bool> (ConfigValues.ENMailIsBodyHtml)
                };
                // The subscriber's own address wins, and the user's stored email is the fallback
                // when method_address is null or empty.
                var userName = String.IsNullOrEmpty(event_subscriber.method_address) ? user.email : event_subscriber.method_address;
                mailMessage.To.Add(new MailAddress(userName));
                _client.Send(mailMessage);
                // This is reached only when Send returns without throwing.
                res = true;
            }
            catch (SmtpFailedRecipientException ex)
            {
                // SmtpFailedRecipientException derives from SmtpException, so it must be caught
                // first; all three handlers store the message in reason, log it and leave the
                // result false.
                reason = ex.Message;
                QLogger.Instance.Error(reason);
            }
            catch (SmtpException ex)
            {
                reason = ex.Message;
                QLogger.Instance.Error(reason);
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                QLogger.Instance.Error(reason);
            }
            return res;
        }


    }
}
