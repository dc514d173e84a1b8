/*
 * Drives the capture, weather and upload panels as START/STOP toggles, and each toggle switches a
 * public flag, the button text and an ON/OFF indicator together. Starting a capture asks the main
 * window for an output file, builds a new device interface, connects it to the configured
 * instrument port and sends the received data to the main window's handler. Stopping it records
 * the session end, then leaves saving and the chart update to the main window. The weather and
 * upload toggles only start or stop work owned by the main window, which is reached through
 * Main.selfReference.
 */
using TORMEREX.SerialInterface;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Threading;
using System.Windows.Threading;
using Monitor;


namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for ControlPanel.xaml
    /// </summary>
    public partial class ControlPanel : UserControl
    {

        
        /// <summary>
        /// Indicates whether the device is currently collecting data.
        /// </summary>
        public bool IsCapturing;

        /// <summary>
        /// Indicates whether the program is getting the weather data.
        /// </summary>
        public bool IsRetrievingWeather;

        /// <summary>
        /// Indicates whether the program is currently uploading data to the server.
        /// </summary>
        public bool IsUploading;


        /// <summary>
        /// Creates a new ControlPanel instance.
        /// </summary>
        public ControlPanel()
        {
            InitializeComponent();
            // Makes the control its own binding source, so bindings in its XAML resolve against
            // these public members.
            DataContext = this;
        }


        #region Properties

        /// <summary>
        /// Gets or sets the opened device.
        /// </summary>
        public IDeviceDefinition CurrentDevice { get; set; }

        /// <summary>
        /// Gets or sets the information that describes the interface with the
        /// opened device.
        /// </summary>
        public IDeviceInterface DeviceInterface { get; set; }

        #endregion




        /* Methods and private members relating to the CAPTURE panel. */
        #region CAPTURE PANEL

        /// <summary>
        /// Handles the Click event for the CaptureButton.
        /// </summary>
        /// <param name="sender">
        /// Event sender.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        private void CaptureButton_Click(object sender, RoutedEventArgs e)
        {
            // IsCapturing alone picks the branch; StartCapturingData leaves it false when the file
            // prompt is cancelled or Start throws, so the next click tries to start again.
            if (!IsCapturing)
            {
                StartCapturingData();
            }
            else
            {
                StopCapturingData();
            }
        }

        /// <summary>
        /// Prompts for an output file and starts capturing data from the device.
        /// </summary>
        private void StartCapturingData()
        {
            // All capture state (parser, session info, device setup) lives on the main window, and
            // this panel only drives it and updates its own display.
            Main main = Main.selfReference;

            // Create a new device interface to establish communication with the device
            DeviceInterface = new DefaultDeviceInterface();

            // Prompt to overwrite file if it exists
            SaveFileDialog saveFileDialog = main.PromptForFileName(".txt", false);
            // Continues only when the prompt returned a dialog with a chosen file name; a null
            // dialog or an empty name ends the method with nothing started.
            if (saveFileDialog != null && !string.IsNullOrEmpty(saveFileDialog.FileName))
            {
                // Reset the data parser
                main.Parser.Reset();

                // Reassigns the current device that's being captured
                if (main._sessionInfo.ViewingFile)
                {
                    // When the session was showing a loaded file, the main window initializes
                    // CurrentDevice again before connecting; ViewingFile is cleared further down
                    // once Start succeeds, so later starts skip this step.
                    main.InitializeDevice(CurrentDevice);
                }
                // Establish and configure the device interface
                DeviceInterface.Connect(CurrentDevice, saveFileDialog.FileName, Main.selfReference.initialSetup.generalConfiguration.InstrumentPortName);
                // Received data goes straight to the main window's handler, and the panel itself
                // never reads it.
                DeviceInterface.DataReceived += new EventHandler<DeviceDataEventArgs>(main.DeviceInfo_DataReceived);
                // Bind to various connection state-related event handlers
                DeviceInterface.ConnectionStateChanged += new EventHandler(DeviceInterface_ConnectionStateChanged);
                // These handlers are attached before Start, so state changes raised once Start
                // runs reach them.
                DeviceInterface.ConnectionTimedOut += new EventHandler(DeviceInterface_ConnectionTimedOut);

                // Connect to the device using the specified interface object and settings
                try
                {
                    DeviceInterface.Start();

                    // Update the capture state and its display.
                    IsCapturing = true;
                    CaptureButton.Content = "STOP";
                    CaptureOzoneIndicator.Content = "ON";
                    CaptureOzoneIndicator.Foreground = Brushes.Green;
                    main.SelectDevice.IsEnabled = false;
                    main.ConnectionSettings.IsEnabled = false;

                    // Update session info and data grid
                    main._sessionInfo.DeviceName = CurrentDevice.DeviceName;
                    main._sessionInfo.End = null; // "End time" gets set after capture session ends (when we have the final data within the session)
                    main._sessionInfo.ViewingFile = false;
                    main.SetTitle();
                }
                catch (System.IO.IOException exception)
                {
                    // Reached when Start throws an IOException, which skips every state update
                    // above, so the panel keeps showing OFF and the device and connection controls
                    // stay enabled.
                    System.Windows.MessageBox.Show(Application.Current.MainWindow, 
                        string.Format("{0}\nConnection settings can be modified using the 'Connection...' item under the 'File' menu.", exception.Message), "I/O Error",
                        System.Windows.MessageBoxButton.OK, MessageBoxImage.Hand
                        );
                }
            }
        }

        /// <summary>
        /// Logs that the lost device connection could not be restored.
        /// </summary>
        private void DeviceInterface_ConnectionTimedOut(object sender, EventArgs e)
        {
            // Only logs: IsCapturing and the indicator are left as they are, so the panel still
            // shows ON.
            Logger.Log("Device connection was lost; attempted to reconnect to the device, but the connection could not be restored");
        }

        /// <summary>
        /// Respond to connection state changes.
        /// </summary>
        void DeviceInterface_ConnectionStateChanged(object sender, EventArgs e)
        {
            // Update session info as well
            Main.selfReference._sessionInfo.ConnectionState = DeviceInterface.ConnectionState;

            // Give the instrument time to resume outputting data after the interface reports that it has resumed
            if (DeviceInterface.ConnectionState == ConnectionState.ConnectedWaiting)
            {
                // Blocks the thread that raised the event for 1000 ms before the handler returns;
                // the session's ConnectionState has already been updated, so it is current during
                // the wait.
                System.Threading.Thread.Sleep(1000);
            }
        }
 
        /// <summary>
        /// Sends some byte to the device through the device interface.
        /// </summary>
        /// <param name="sendChar">
        /// The command byte.
        /// </param>
        public bool SendByte(string sendChar)
        {
            // DeviceInterface is null until the first capture start creates one, and its port is
            // closed after a stop, so this returns false then, or when the write fails.
            if (DeviceInterface != null && DeviceInterface.ConnectionState != ConnectionState.Disconnected)
            {
                try
                {
                    DeviceInterface.PortDataSend(sendChar);
                }
                catch (System.IO.IOException)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops outputting the device data and writes all data to file.
        /// </summary>
        public void StopCapturingData()
        {
            // Requires DeviceInterface to have been set by StartCapturingData, because Stop is
            // called on it without a null check.
            Main main = Main.selfReference;

            // Stops the data capture
            DeviceInterface.Stop();

            // Update the capture state and its display.
            IsCapturing = false;
            CaptureButton.Content = "START";
            CaptureOzoneIndicator.Content = "OFF";
            CaptureOzoneIndicator.Foreground = Brushes.Red;
            main.SelectDevice.IsEnabled = true;
            main.ConnectionSettings.IsEnabled = true;

            // Update session info with the end time
            if (main.Parser.Data.Count > 0)
            {
                // Uses the time field of the first parsed record, cast to DateTime, so that field
                // must hold a DateTime; with no records, End keeps the null set at start, and
                // either way it is set before the save prompt and chart update run.
                main._sessionInfo.End = (DateTime)main.Parser.Data[0][main.CurrentDateTimeField];
            }

            // Prompt to save the capture session
            main.PromptToSaveData();
            // Update the data charts
            main.UpdateChart();
        }

        #endregion




        /* Methods and private members relating to the UPLOAD panel. */
        #region UPLOAD PANEL

        /// <summary>
        /// Handles the Click event for the UploadButton.
        /// </summary>
        /// <param name="sender">
        /// Event sender.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        private void UploadButton_Click(object sender, RoutedEventArgs e)
        {
            if (!IsUploading)
            {
                // The state turns ON only when StartUpload returns true, so a failed start leaves
                // the button on START for another try.
                if (Main.selfReference.StartUpload())
                {
                    IsUploading = true;
                    UploadButton.Content = "STOP";
                    UploadIndicator.Content = "ON";
                    UploadIndicator.Foreground = Brushes.Green;
                }
            }
            else
            {
                // Stopping resets the state unconditionally, and no result from StopUpload is
                // used.
                Main.selfReference.StopUpload();
                IsUploading = false;
                UploadButton.Content = "START";
                UploadIndicator.Content = "OFF";
                UploadIndicator.Foreground = Brushes.Red;
            }
        }

        #endregion




        /* Methods and private members relating to the WEATHER panel. */
        #region WEATHER PANEL

        /// <summary>
        /// Handles the Click event for the DisplayWeatherButton.
        /// </summary>
        /// <param name="sender">
        /// Event sender.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        private void DisplayWeatherButton_Click(object sender, RoutedEventArgs e)
        {
            // Only shows the weather window; it neither starts nor stops retrieval.
            Main.selfReference.weatherBox.Show();
        }

        /// <summary>
        /// Handles the Click event for the RetrieveWeatherButton.
        /// </summary>
        /// <param name="sender">
        /// Event sender.
        /// </param>
        /// <param name="e">
        /// Event data.
        /// </param>
        private void RetrieveWeatherButton_Click(object sender, RoutedEventArgs e)
        {
            if (!IsRetrievingWeather)
            {
                IsRetrievingWeather = true;
                RetrieveWeatherButton.Content = "STOP";
                RetrieveWeatherIndicator.Content = "ON";
                RetrieveWeatherIndicator.Foreground = Brushes.Green;

                // The interval is set again on every start; at one second, the first tick comes
                // about a second after the click.
                Main.selfReference.RetrieveWeatherDataTimer.Interval = new TimeSpan(0, 0, 1);
                Main.selfReference.RetrieveWeatherDataTimer.Start();
                // The label keeps this text until WeatherStatusDisplay posts a new one or
                // retrieval is stopped.
                WeatherStatusLabel.Content = "Waiting for data...";
            }
            else
            {
                IsRetrievingWeather = false;
                RetrieveWeatherButton.Content = "START";
                RetrieveWeatherIndicator.Content = "OFF";
                RetrieveWeatherIndicator.Foreground = Brushes.Red;
                WeatherStatusLabel.Content = "Offline";
                Main.selfReference.RetrieveWeatherDataTimer.Stop();
            }
        }

        /// <summary>
        /// Can be called from any thread: the label update is queued on the control's dispatcher at
        /// Normal priority and runs later on the UI thread, so the call returns before the text
        /// changes.
        /// </summary>
        public void WeatherStatusDisplay(string data)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(() => {
                WeatherStatusLabel.Content = data;
            }));
        }

        #endregion
    }
}
