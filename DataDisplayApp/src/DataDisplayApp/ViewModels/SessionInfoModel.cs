/*
 * Holds the state of one display session for binding. Every setter raises its change notifications
 * even when the value is unchanged. DisplayState and Duration are computed rather than stored, so
 * the setters they depend on announce them: ViewingFile and ConnectionState raise DisplayState,
 * and Start and End raise Duration.
 */
namespace DataDisplayApp.ViewModels {
    using System;
    using System.ComponentModel;
    using TORMEREX.SerialInterface;
    public class SessionInfoModel : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;
        private void InvokePropertyChanged( string propertyName ) {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler( this, new PropertyChangedEventArgs( propertyName ) );
        }

        public string FilePath { get; set; }

        bool _file;
        public bool ViewingFile {
            get { return _file; }
            set { 
                _file = value;
                // Leaving file view clears FilePath, but FilePath raises no notification of its
                // own, so bound views will not see it change.
                if (!_file)
                    this.FilePath = string.Empty; // reset path if necessary
                // Only DisplayState is announced here, not ViewingFile, because DisplayState is
                // derived from this flag together with the connection state.
                InvokePropertyChanged( "DisplayState" ); 
            }
        }

        ConnectionState _state;
        public ConnectionState ConnectionState {
            get {
                return _state;
            }
            set { 
                _state = value;
                InvokePropertyChanged( "DisplayState" );
            }
        }

        public string DisplayState {
            get {
                // File viewing takes precedence over any connection state, and an enum value not
                // listed below yields an empty string.
                if (this.ViewingFile)
                    return "File";

                switch (_state) {
                    case ConnectionState.Disconnected:
                        return "Offline";
                    case ConnectionState.Connecting:
                        return "Connecting...";
                    case ConnectionState.ConnectedWaiting:
                        return "Waiting for data...";
                    case ConnectionState.ConnectedReceiving:
                        return "Receiving...";
                    default:
                        return string.Empty;
                }
            }
        }

        string _deviceName;
        public string DeviceName {
            get {
                return _deviceName;
            }
            set { 
                _deviceName = value;
                InvokePropertyChanged( "DeviceName" );                
            }
        }

        DateTime? _start;
        public DateTime? Start {
            get {
                return _start;
            }
            set { 
                _start = value;
                InvokePropertyChanged( "Start" );
                InvokePropertyChanged( "Duration" );
            }
        }

        DateTime? _end;
        public DateTime? End {
            get {
                return _end;
            }
            set { 
                _end = value;
                InvokePropertyChanged( "End" );
                InvokePropertyChanged( "Duration" );
            }
        }

        public TimeSpan? Duration {
            get {
                // Null unless both ends are set; for example, Start 10:00 and End 10:30 give
                // 00:30:00, and an End before Start gives a negative span.
                return ( this._start.HasValue && this._end.HasValue) ? (TimeSpan?) this._end.Value.Subtract( this._start.Value ) : null;
            }
        }
    }
}
