/*
 * Sends the exception log file over SMTP as an e-mail attachment. The Email constructor fills a
 * SiteStatusConfiguration with fixed server, port, account and security settings, and fixes the
 * log path under Main.AppDataPath. SendExceptionLogEmail then sets the subject and body fields and
 * passes that path to CreateMessageAndSend, which builds, authenticates and sends the message.
 * Success and failure are both reported in a message box, so no exception leaves the send.
 */
using System;
using System.Net.Mail;
using System.IO;
using System.Windows;
using System.Net;
using System.Security;

namespace DataDisplayApp
{
    /// <summary>
    /// Plain holder for mail settings. The Email class fills only the address, server, port, user,
    /// password and secure-socket values.
    /// </summary>
    public class SiteStatusConfiguration
    {
        public bool IsValid
        {
            get;
            set;
        }
        public string TechSupportEmailAddress
        {
            get;
            set;
        }
        public string SMTPServer
        {
            get;
            set;
        }
        public int SMTPPort
        {
            get;
            set;
        }
        public string SMTPUser
        {
            get;
            set;
        }
        public string SMTPPassword
        {
            get;
            set;
        }
        public bool SMTPSecureSocket
        {
            get;
            set;
        }
        public string SiteNotificationEmailSubject
        {
            get;
            set;
        }
        public string SiteNotificationEmailBody
        {
            get;
            set;
        }
        public bool SiteNotificationEnableEmails
        {
            get;
            set;
        }
    }

    public class Email
    {
        private readonly String filename;
        private readonly SiteStatusConfiguration siteStatusConfiguration;
        /// <summary>
        /// Set by SendExceptionLogEmail and read by CreateMessageAndSend. A direct call to
        /// CreateMessageAndSend sends whatever these hold, which is null if SendExceptionLogEmail
        /// has not run.
        /// </summary>
        private string Body;
        private string Subject;
        public Email()
        {
            siteStatusConfiguration = new SiteStatusConfiguration();
            siteStatusConfiguration.TechSupportEmailAddress = "techsupport@support.example";

                        siteStatusConfiguration.SMTPServer = "smtp.support.example";
            siteStatusConfiguration.SMTPPort = 25;
            siteStatusConfiguration.SMTPUser = "techsupport@support.example";
            siteStatusConfiguration.SMTPPassword = "<SMTP_PASSWORD>";
            siteStatusConfiguration.SMTPSecureSocket = true;
            filename = Main.AppDataPath + @"\UploadExceptionLog.txt";

        }

        public void SendExceptionLogEmail()
        {
            DateTime currentdate = System.DateTime.Now;
            // The model and serial numbers are joined with no separator between them.
            string Info = "UserID=" + Main.selfReference.uploadConfig.uploadConfiguration.ModelNumber + Main.selfReference.uploadConfig.uploadConfiguration.SerialNumber;
            // The subject carries the current local time, formatted by the current culture.
            Subject = "GALNETEC Data Display - Exception Log - " + currentdate;
            Body = "GALNETEC Data Display - Exception Log Delivery\r\n\r\n" + Info + "\r\n\r\n2B Technologies Automated Email System";
            CreateMessageAndSend(filename);
        }

        public void CreateMessageAndSend(string filename)
        {
            MailMessage msg = null;
            SmtpClient client = null;
            try
            {
                msg = new MailMessage(siteStatusConfiguration.SMTPUser, siteStatusConfiguration.TechSupportEmailAddress, Subject, Body);


                // A null path sends the message with no attachment.
                if (filename != null)
                {
                    // The attachment constructor opens the file, so a missing log throws here and
                    // ends in the failure message box below.
                    Attachment data = new Attachment(filename, "application/octet-stream");

                    // Add time stamp information for the file.
                    System.Net.Mime.ContentDisposition disposition = data.ContentDisposition;
                    // Copies the file's creation, write and access times into the attachment
                    // header, so the receiver can see when the log was written.
                    disposition.CreationDate = System.IO.File.GetCreationTime(filename);
                    disposition.ModificationDate = System.IO.File.GetLastWriteTime(filename);
                    disposition.ReadDate = System.IO.File.GetLastAccessTime(filename);

                    // Add the file attachment to this e-mail message.
                    msg.Attachments.Add(data);
                }


                //Send the message.
                client = new SmtpClient(siteStatusConfiguration.SMTPServer, siteStatusConfiguration.SMTPPort);


                //////////////// for SSL - May be some other port number
                if (siteStatusConfiguration.SMTPSecureSocket)
                    client.EnableSsl = true;
                

                // The sender account also logs in to the server with a user name and password,
                // sent only once SSL, which the configuration turns on above, protects the
                // connection.
                NetworkCredential basicCredential = new NetworkCredential();

                basicCredential.UserName = siteStatusConfiguration.SMTPUser;
                basicCredential.Password = siteStatusConfiguration.SMTPPassword;
                client.Credentials = basicCredential;
                // Send is synchronous, so the caller waits here until the server accepts or
                // rejects the message.
                client.Send(msg);

                MessageBox.Show("Exception log sent!");
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or a refused login, is shown with the full
                // exception text, including its stack trace.
                MessageBox.Show("Attempt to send exception log failed!  Returned error: " + ex.ToString());
            }
            finally
            {
                // Disposing the message also closes the attached log file.
                if (msg != null) msg.Dispose();
                if (client != null) client.Dispose();
            }
        }
    }
}
