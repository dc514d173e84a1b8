using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

using System.Windows.Threading;

using System.IO;

using DataDisplayApp;

namespace Monitor
{
    /// <summary>
    /// Interaction logic for StatusMonitor.xaml
    /// </summary>
    public partial class StatusMonitor : UserControl
    {
        

        public enum StatusTypes
        {
            GREEN = 0, 
            YELLOW = 1,
            RED = 2, 
        }

        private const int UPLOAD_ERROR_WAIT_MINS = 10;       // wait 10 mins before sending info to posting manager about potential connection problems
        private const int UPLOAD_ERROR_YELLOW_THRESHOLD = 2; // 2 strikes, you're out, into the YELLOW CAUTION ZONE
        private const int UPLOAD_ERROR_RED_THRESHOLD = 4;    // 4 strikes, you're out into the RED DANGER ZONE
        
        
        public StatusTypes Status;


        private readonly DispatcherTimer UploadErrorWaitTimer = new DispatcherTimer();
        private int UploadErrorCount;
        public bool UploadErrorWaitFlag;

        public StatusMonitor()
        {
            InitializeComponent();

            this.UploadErrorWaitTimer.Tick += new EventHandler(this.UploadErrorWaitTimer_Tick);
            this.UploadErrorWaitTimer.Interval = TimeSpan.FromMinutes(UPLOAD_ERROR_WAIT_MINS);
            
            SetStatus();
        }

        
        public void WriteExceptionLog(string logMsg)
        {
            //file directory

            var uploadExceptionLogFile = Main.AppDataPath + "\\UploadExceptionLog.txt";
            string fileDir = Directory.GetParent(uploadExceptionLogFile).ToString();
            if (!Directory.Exists(fileDir))
            {
                Directory.CreateDirectory(fileDir);
            }


            using (TextWriter tw = new StreamWriter(uploadExceptionLogFile, true))
            {
                DateTime date = DateTime.Now;
                var dateString = date.ToShortDateString() + " " + date.ToLongTimeString();
                tw.WriteLine(dateString + " - " + logMsg);
            }

        }
       

        /// <summary>
        /// Adjust status of this monitor when a data upload error occurs.  Reset the timer for
        /// collecting continuous errors (to reset the monitor) and set the wait flag to true.
        /// </summary>
        public void HandleUploadError()
        {
            
            UploadErrorCount++;
            SetStatus();

            this.UploadErrorWaitFlag = true;
            this.UploadErrorWaitTimer.Start(); // restart timer
        }

        /// <summary>
        /// When the upload error wait timer ticks, stop it (save cpu cycles) and set the
        /// error wait flag to false.
        /// </summary>
        private void UploadErrorWaitTimer_Tick(object sender, EventArgs e)
        {
            this.UploadErrorWaitTimer.Stop();
            this.UploadErrorWaitFlag = false;
        }

        /// <summary>
        /// Event handler for when the reset status button is clicked.  This
        /// allows the manual reset of the upload error count in case the counter
        /// has reached the red or yellow warnings after the user has fixed the issue
        /// that was causing the upload errors.
        /// </summary>
        private void ResetButton_Click(object sender, RoutedEventArgs e)
        {
            this.Status = StatusTypes.GREEN;
            this.UploadErrorCount = 0;
            SetStatus();
        }

        /// <summary>
        /// Sets the green/yellow/red indicating lights according to the status of the
        /// upload error counter and also changes the "header" text on the group box.
        /// </summary>
        private void SetStatus()
        {
            GreenLight.Opacity = 0.4;
            YellowLight.Opacity = 0.4;
            RedLight.Opacity = 0.4;

            if (UploadErrorCount >= UPLOAD_ERROR_RED_THRESHOLD)
            {
                this.Status = StatusTypes.RED;
                RedLight.Opacity = 1.0;
            }
            else if (UploadErrorCount >= UPLOAD_ERROR_YELLOW_THRESHOLD)
            {
                this.Status = StatusTypes.YELLOW;
                YellowLight.Opacity = 1.0;
            }
            else
            {
                this.Status = StatusTypes.GREEN;
                GreenLight.Opacity = 1.0;
            }

            MonitorGroupBox.Header = "Upload Errors = " + UploadErrorCount.ToString();
        }
    }
}
