/*
 * The program's main window. It loads the devices from the program's configuration, holds the
 * current device's parser and the session model, and joins the panels: the control panel starts
 * and stops capture, weather retrieval and upload through the members here, the received lines
 * are parsed here and shown in the buffer, the grid and the chart. The menus open files, select a
 * device, edit its connection, export a map, and show the settings and help windows.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DataDisplayApp.OzoneWebService;
using DataDisplayApp.Properties;
using DataDisplayApp.ViewModels;
using Microsoft.Win32;
using TORMEREX.DataFormat;
using TORMEREX.DataFormatDisplayApp;
using TORMEREX.SerialInterface;

namespace DataDisplayApp
{
    /// <summary>
    /// Interaction logic for Main.xaml
    /// </summary>
    public partial class Main : Window
    {
        /// <summary>
        /// Each weather tick sets the timer's interval to this value, so only the first tick after
        /// the timer is started uses whatever interval it had before.
        /// </summary>
        private static readonly TimeSpan WeatherInterval = TimeSpan.FromSeconds(30);
        private static readonly TimeSpan UploadInterval = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Set in the constructor before InitializeComponent, so it already points at this window
        /// while the XAML-declared panels are being built.
        /// </summary>
        public static Main selfReference;

        public static readonly string AppDataPath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataDisplayApp");

        /// <summary>
        /// Bound as the DataContext of both the session panel and the chart's session display, so
        /// changes to it show in both.
        /// </summary>
        public SessionInfoModel _sessionInfo = new SessionInfoModel();
        public InitialSetup initialSetup;
        public UploadConfig uploadConfig;
        public WeatherLink weatherBox;
        /// <summary>
        /// Public so the control panel can start and stop it; its Tick handler is wired in the
        /// constructor.
        /// </summary>
        public readonly DispatcherTimer RetrieveWeatherDataTimer = new DispatcherTimer();

        /// <summary>
        /// Its Tick handler sends the queued points; StartUpload starts it and StopUpload stops it.
        /// </summary>
        private readonly DispatcherTimer uploadTimer = new DispatcherTimer();
        /// <summary>
        /// Points are added on the UI thread in DeviceInfo_DataReceived and removed only after a
        /// send succeeds, so failed points stay queued for the next tick.
        /// </summary>
        private readonly Queue<OzoneDataPoint> uploadQueue = new Queue<OzoneDataPoint>();
        private readonly IList<IDeviceDefinition> devices;
        private OzoneWebServiceSoapClient uploadClient;
        /// <summary>
        /// Volatile because the UI thread writes it in the weather continuation, while
        /// DeviceInfo_DataReceived reads it on the serial port's thread.
        /// </summary>
        private volatile WeatherDataParms weatherData;
        /// <summary>
        /// Both flags are read and written only on the UI thread. Each one keeps a second
        /// background call from starting while one is still running.
        /// </summary>
        private bool isReadingWeather;
        private bool isSendingUpload;
        private int uploadSchoolID;
        private string uploadPasscode;

        public Main()
        {
            // Assigned first so that code running during InitializeComponent can already reach
            // this window through the static field.
            selfReference = this;
            InitializeComponent();

            var section = (DeviceConfigurationSection) ConfigurationManager.GetSection("deviceConfiguration");
            // Loads the device list from the "deviceConfiguration" section. The list must not be
            // empty, because devices[0] is used below when no device is saved.
            devices = new DeviceDefinitionFactory().LoadDeviceDefinitions(section, new DataFormatFactory());

            initialSetup = new InitialSetup();
            uploadConfig = new UploadConfig();
            weatherBox = new WeatherLink();

            RetrieveWeatherDataTimer.Tick += new EventHandler(RetrieveWeatherDataTimer_Tick);
            uploadTimer.Interval = UploadInterval;
            uploadTimer.Tick += new EventHandler(UploadTimer_Tick);

            // Restores the window state and size saved by Window_Closing.
            WindowState = Settings.Default.MainWindowState;
            Height = Settings.Default.MainWindowHeight;
            Width = Settings.Default.MainWindowWidth;

            sessionPanel.DataContext = _sessionInfo;
            chartsPanel.chartsControl.sessionInfo.DataContext = _sessionInfo;
            // The chart panel is set up before InitializeDevice, which binds the chart's field
            // options for the chosen format.
            chartsPanel.Setup();
            // Uses the device saved by the last device selection or connection change, and falls
            // back to the first configured device.
            InitializeDevice(Settings.Default.DeviceDefinition ?? devices[0]);
        }

        public IRenmeRioParser Parser { get; private set; }

        /// <summary>
        /// The name of the current format's time field, as the parser reckons it.
        /// </summary>
        public string CurrentDateTimeField
        {
            get { return Parser.CurrentDateTimeField; }
        }

        public void InitializeDevice(IDeviceDefinition device)
        {
            // A new parser is created for each device, so any rows parsed under the previous
            // device are no longer shown.
            Parser = new RenmeRioParser(device.Format);
            chartsPanel.chartsControl.BindFieldOptions(device.Format);
            controlPanel.CurrentDevice = device;
            controlPanel.WeatherGroupBox.Visibility = device.EnableWeather ? Visibility.Visible : Visibility.Collapsed;
            controlPanel.UploadGroupBox.Visibility = device.EnableUpload ? Visibility.Visible : Visibility.Collapsed;
            // Map export needs both coordinate columns, so it stays disabled for formats that lack
            // either one.
            ExportMap.IsEnabled = Parser.HasColumn("Latitude") && Parser.HasColumn("Longitude");
            dataGrid.LiveDataList.ItemsSource = Parser.Data;
            _sessionInfo.DeviceName = device.DeviceName;
            SetTitle();
        }

        public void SetTitle()
        {
            // For example, a device named X gives "Data Display - X", and while a file is viewed
            // its path is added after another " - ".
            Title = "Data Display - " + _sessionInfo.DeviceName +
                (_sessionInfo.ViewingFile ? " - " + _sessionInfo.FilePath : string.Empty);
        }

        /// <summary>
        /// Asks for a file to write; returns null when the user cancels.
        /// </summary>
        public SaveFileDialog PromptForFileName(string extension, bool skipOverwritePrompt)
        {
            var dialog = new SaveFileDialog();
            dialog.DefaultExt = extension;
            // For ".csv" the filter reads "CSV files (*.csv)|*.csv|All files (*.*)|*.*", so the
            // extension must include its leading dot.
            dialog.Filter = string.Format("{0} files (*{1})|*{1}|All files (*.*)|*.*", extension.TrimStart('.').ToUpper(), extension);
            // The suggested name is the current local time followed by the extension, so
            // successive saves get different default names.
            dialog.FileName = DateTime.Now.ToString("yyyyMMdd_HHmmss") + extension;
            dialog.OverwritePrompt = !skipOverwritePrompt;
            return dialog.ShowDialog(this) == true ? dialog : null;
        }

        /// <summary>
        /// Runs on the serial port's thread for each run of whole lines from the instrument.
        /// </summary>
        public void DeviceInfo_DataReceived(object sender, DeviceDataEventArgs e)
        {
            // Weather values are passed to the parser only while weather retrieval is on;
            // otherwise null is passed.
            var weather = controlPanel.IsRetrievingWeather ? weatherData : null;
            // Parsing and the conversion to upload points run here on the serial thread, and only
            // the UI work is sent to the dispatcher.
            var rows = Parser.ParseData(new MemoryStream(Encoding.ASCII.GetBytes(e.Data)), weather);
            var points = controlPanel.IsUploading ? rows.Select(ToDataPoint).ToList() : null;

            // BeginInvoke queues the UI update and returns at once, so the serial thread does not
            // wait for the grid and chart to redraw.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                bufferPanel.bufferBlock.AppendText(e.Data);
                bufferPanel.bufferBlock.ScrollToEnd();
                // Each read of Parser.Data copies the whole table, so it is read once.
                var data = Parser.Data;
                dataGrid.LiveDataList.ItemsSource = data;
                if (data.Count > 0)
                {
                    // The last row of the table is taken as the session start each time new data
                    // arrives.
                    _sessionInfo.Start = (DateTime) data[data.Count - 1][CurrentDateTimeField];
                }
                UpdateChart();
                // IsUploading is checked again here, so points parsed just before an upload was
                // stopped are dropped rather than queued.
                if (points != null && controlPanel.IsUploading)
                {
                    foreach (var point in points)
                    {
                        uploadQueue.Enqueue(point);
                    }
                }
            }));
        }

        public void UpdateChart()
        {
            chartsPanel.UpdateChart(chartsPanel.chartsControl.SelectedPrimaryField, chartsPanel.chartsControl.SelectedSecondaryField);
        }

        public bool SendCommand(string command)
        {
            return controlPanel.SendByte(command);
        }

        /// <summary>
        /// Offers to save the capture that just ended: a copy of the raw file, or its CSV.
        /// </summary>
        public void PromptToSaveData()
        {
            var saveType = new SaveTypeDialog { Owner = this };
            saveType.ShowDialog();
            // A result of None means the user chose neither form, and nothing is written.
            if (saveType.Result == SaveTypeDialogResult.None)
            {
                return;
            }

            // Both forms of saving start from the raw log file that the device interface wrote
            // during capture.
            var rawPath = controlPanel.DeviceInterface.LogFilePath;
            var extension = saveType.Result == SaveTypeDialogResult.Raw ? ".txt" : ".csv";
            var dialog = PromptForFileName(extension, false);
            if (dialog == null)
            {
                return;
            }

            if (saveType.Result == SaveTypeDialogResult.Raw)
            {
                // The copy overwrites an existing file, and the dialog has already asked the user
                // about that.
                File.Copy(rawPath, dialog.FileName, true);
            }
            else
            {
                var format = controlPanel.CurrentDevice.Format;
                // Creates a separate parser for the CSV conversion, so the rows shown in the
                // window are not changed. The last argument is a header text built from the device
                // name and the current time.
                new DefaultStreamFilter(new RenmeRioParser(format), format).StripMetaData(rawPath, dialog.FileName,
                    _sessionInfo.DeviceName + " session " + DateTime.Now.ToString("dd/MM/yy HH:mm:ss"));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The startup window is shown as a modal dialog only when its "hide" option is not
            // set.
            if (!initialSetup.GetHideStartupBox())
            {
                initialSetup.Owner = this;
                initialSetup.ShowDialog();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Capture, upload and weather polling are all stopped before the window settings are
            // saved.
            if (controlPanel.IsCapturing)
            {
                controlPanel.StopCapturingData();
            }
            StopUpload();
            RetrieveWeatherDataTimer.Stop();

            // A minimized window is saved as Normal so that the next start does not open
            // minimized.
            Settings.Default.MainWindowState = WindowState == WindowState.Minimized ? WindowState.Normal : WindowState;
            // RestoreBounds gives the normal-state size even when the window is maximized, so the
            // saved size is still useful after a restart.
            Settings.Default.MainWindowHeight = RestoreBounds.Height;
            Settings.Default.MainWindowWidth = RestoreBounds.Width;
            Settings.Default.Save();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Shuts down the whole application, even while modeless windows such as the weather or
            // upload settings window are still open.
            Application.Current.Shutdown();
        }

        #region Menu

        private void OpenFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog();
            dialog.Filter = "Raw capture (*.txt)|*.txt|CSV files (*.csv)|*.csv";
            if (dialog.ShowDialog(this) != true)
            {
                return;
            }

            // Clears the parser's rows first so that the file's rows replace the current data
            // instead of being added to it.
            Parser.Reset();
            using (var reader = new StreamReader(dialog.FileName))
            {
                // The extension check ignores case, so ".CSV" also loads as CSV. Any other file is
                // parsed as a raw capture without weather values.
                if (Path.GetExtension(dialog.FileName).Equals(".csv", StringComparison.OrdinalIgnoreCase))
                {
                    Parser.LoadCSVData(reader);
                }
                else
                {
                    Parser.ParseData(reader, null);
                }
            }

            _sessionInfo.ViewingFile = true;
            _sessionInfo.FilePath = dialog.FileName;
            // Start and End are cleared first, so a file that yields no rows leaves both of them
            // null.
            _sessionInfo.Start = null;
            _sessionInfo.End = null;
            var data = Parser.Data;
            if (data.Count > 0)
            {
                // The code takes the last row as the start and the first row as the end.
                _sessionInfo.Start = (DateTime) data[data.Count - 1][CurrentDateTimeField];
                _sessionInfo.End = (DateTime) data[0][CurrentDateTimeField];
            }
            SetTitle();
            dataGrid.LiveDataList.ItemsSource = data;
            UpdateChart();
        }

        private void SelectDevice_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new global::DataDisplayApp.SelectDevice { Owner = this };
            dialog.DeviceDropDown.ItemsSource = devices;
            dialog.DeviceDropDown.DisplayMemberPath = "DeviceName";
            // The current device is found again by name, because the list holds the definitions
            // loaded at startup and not the instance in the control panel.
            dialog.DeviceDropDown.SelectedItem = devices.FirstOrDefault(d => d.DeviceName == controlPanel.CurrentDevice.DeviceName);
            if (dialog.ShowDialog() != true || dialog.DeviceDropDown.SelectedItem == null)
            {
                return;
            }

            var device = (IDeviceDefinition) dialog.DeviceDropDown.SelectedItem;
            // ViewingFile is cleared before InitializeDevice, so the title it sets no longer shows
            // a file path.
            _sessionInfo.ViewingFile = false;
            InitializeDevice(device);
            // The setting expects the concrete DeviceDefinition type, so the cast throws for any
            // other implementation of the interface.
            Settings.Default.DeviceDefinition = (DeviceDefinition) device;
            Settings.Default.Save();
        }

        private void ConnectionSettings_Click(object sender, RoutedEventArgs e)
        {
            var device = controlPanel.CurrentDevice;
            // The port name comes from the general configuration and the framing values come from
            // the device, and the dialog edits this model in place.
            var model = new ConnectionSettingsModel
            {
                PortName = initialSetup.generalConfiguration.InstrumentPortName,
                BaudRate = device.BaudRate,
                Parity = device.Parity,
                DataBits = device.DataBits,
                StopBits = device.StopBits
            };
            var dialog = new global::DataDisplayApp.ConnectionSettings { Owner = this, Settings = model };
            if (dialog.ShowDialog() != true)
            {
                return;
            }

            // The factory is given the device's current upload and weather flags, so a connection
            // change does not alter them.
            var updated = new DeviceDefinitionFactory().UpdateConnectionSettings(device, model.PortName, model.BaudRate,
                model.Parity, model.DataBits, model.StopBits, device.EnableUpload, device.EnableWeather);
            controlPanel.CurrentDevice = updated;
            // The port is saved in the general configuration and the rest in the saved device
            // definition, so both stores are written.
            initialSetup.generalConfiguration.InstrumentPortName = model.PortName;
            initialSetup.SaveGeneralConfiguration();
            Settings.Default.DeviceDefinition = (DeviceDefinition) updated;
            Settings.Default.Save();
        }

        private void ExportMap_Click(object sender, RoutedEventArgs e)
        {
            var kml = new KMLCreator();
            kml.GenerateKml();
            kml.AddStyle("yellowLineGreenPoly", "7f00ff00");

            var coordinates = new StringBuilder();
            var culture = CultureInfo.InvariantCulture;
            var data = Parser.Data;
            // Rows are walked from the last one to the first, and each becomes a point and a
            // vertex of the line.
            for (var i = data.Count - 1; i >= 0; i--)
            {
                var row = data[i];
                var lat = Convert.ToSingle(row["Latitude"]);
                var lon = Convert.ToSingle(row["Longitude"]);
                var time = (DateTime) row[CurrentDateTimeField];
                kml.AddPoint(lat, lon, time.ToString(culture), Convert.ToSingle(row["Ozone"]), time);
                // KML lists coordinates as longitude, latitude, altitude, with a space between
                // tuples. Using the invariant culture keeps the decimal separator a dot.
                coordinates.AppendFormat(culture, "{0},{1},0 ", lon, lat);
            }
            // Trim removes the space left after the last tuple.
            kml.AddLineString(coordinates.ToString().Trim());
            kml.SaveKml();

            // The message builds the path from the application's base directory and the name
            // "name.kml".
            MessageBox.Show(this, "Map saved to " + AppDomain.CurrentDomain.BaseDirectory + "name.kml", "Export Map");
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void WeatherStation_Click(object sender, RoutedEventArgs e)
        {
            weatherBox.Show();
        }

        private void UploadConfig_Click(object sender, RoutedEventArgs e)
        {
            uploadConfig.Show();
        }

        private void EmailExceptionLog_Click(object sender, RoutedEventArgs e)
        {
            new Email().SendExceptionLogEmail();
        }

        private void About_Click(object sender, RoutedEventArgs e)
        {
            new aboutBox { Owner = this }.ShowDialog();
        }

        #endregion

        #region Weather

        private void RetrieveWeatherDataTimer_Tick(object sender, EventArgs e)
        {
            // Setting the interval here makes every later tick come WeatherInterval apart.
            RetrieveWeatherDataTimer.Interval = WeatherInterval;
            // A tick that comes while a read is still running is skipped, not queued.
            if (isReadingWeather)
            {
                return;
            }

            isReadingWeather = true;
            var portName = initialSetup.generalConfiguration.WeatherPortName;
            // The port name is read on the UI thread before the task starts, and the continuation
            // runs back on the UI thread, so the flag and the status display are only touched
            // there.
            Task.Factory.StartNew(() => new WeatherStation().ReadSample(portName)).ContinueWith(task =>
            {
                isReadingWeather = false;
                if (task.IsFaulted)
                {
                    // After a failed read the previous weatherData is kept, so capture keeps using
                    // the last good sample.
                    controlPanel.WeatherStatusDisplay("Weather station error: " + task.Exception.GetBaseException().Message);
                    return;
                }

                weatherData = task.Result;
                controlPanel.WeatherStatusDisplay(string.Format("{0:0.0} °F, {1} %, {2:0.000} inHg, {3} mph from {4}°, rain {5:0.00} in",
                    weatherData.OutsideTemperature, weatherData.OutsideHumidity, weatherData.Barometer,
                    weatherData.AvgWindSpeed, weatherData.WindDirection, weatherData.DailyRain));
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion

        #region Upload

        public bool StartUpload()
        {
            var configuration = uploadConfig.uploadConfiguration;
            int serialNumber = 0;
            string reason = null;
            // The serial number must parse as an int, because it is sent as the school ID.
            if (!configuration.IsValid || !int.TryParse(configuration.SerialNumber, out serialNumber))
            {
                reason = "Enter a valid model number and serial number under Settings > Upload.";
            }
            else if (!controlPanel.CurrentDevice.EnableUpload)
            {
                reason = "The current device does not upload data.";
            }

            if (reason != null)
            {
                MessageBox.Show(this, reason, "Upload", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // The ID and passcode are copied here and then reused for every send until the next
            // StartUpload.
            uploadSchoolID = serialNumber;
            uploadPasscode = configuration.ModelNumber;
            // Points left over from an earlier upload session are discarded when a new one starts.
            uploadQueue.Clear();
            uploadClient = new OzoneWebServiceSoapClient("OzoneWebServiceSoap");
            uploadTimer.Start();
            return true;
        }

        public void StopUpload()
        {
            uploadTimer.Stop();
            if (uploadClient != null)
            {
                // Abort closes the client at once instead of waiting for a clean close. A send
                // that is still running keeps its own copy of the reference.
                uploadClient.Abort();
                uploadClient = null;
            }
        }

        private OzoneDataPoint ToDataPoint(DataRow row)
        {
            // Each of the four columns must hold a value that Convert.ToDecimal accepts, and the
            // time is written in the invariant sortable pattern, which carries no time zone.
            return new OzoneDataPoint
            {
                Ozone = Convert.ToDecimal(row["Ozone"]),
                Temperature = Convert.ToDecimal(row["Cell Temp"]),
                Pressure = Convert.ToDecimal(row["Cell Pressure"]),
                FlowRate = Convert.ToDecimal(row["Flow Rate"]),
                DateTimeRecorded = ((DateTime) row[CurrentDateTimeField]).ToString("s", CultureInfo.InvariantCulture)
            };
        }

        private void UploadTimer_Tick(object sender, EventArgs e)
        {
            var statusMonitor = controlPanel.statusMonitor;
            // Nothing is sent while a send is still running, while the status monitor's error wait
            // is set, or when the queue is empty.
            if (isSendingUpload || statusMonitor.UploadErrorWaitFlag || uploadQueue.Count == 0)
            {
                return;
            }

            // The snapshot fixes which points this send covers; points queued during the send are
            // not part of it.
            var points = uploadQueue.ToArray();
            // The client, ID and passcode are copied to locals so the background task does not
            // read fields that StopUpload or StartUpload may change.
            var client = uploadClient;
            var schoolID = uploadSchoolID;
            var passcode = uploadPasscode;

            isSendingUpload = true;
            Task.Factory.StartNew(() => client.SaveOzoneDataPoints(points, schoolID, passcode)).ContinueWith(task =>
            {
                isSendingUpload = false;
                string error = null;
                if (task.IsFaulted)
                {
                    // A fault and a service reply flagged as an error are handled the same way:
                    // they are logged, the error wait is set, and the queue is left whole.
                    error = task.Exception.GetBaseException().Message;
                }
                else if (task.Result.IsInError)
                {
                    error = task.Result.Response;
                }

                if (error != null)
                {
                    statusMonitor.HandleUploadError();
                    statusMonitor.WriteExceptionLog("Upload failed: " + error);
                    return;
                }

                // Removes exactly as many points as were sent. Because the queue is first in,
                // first out, these are the snapshot's points, and points added during the send
                // stay queued.
                for (var i = 0; i < points.Length; i++)
                {
                    uploadQueue.Dequeue();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
