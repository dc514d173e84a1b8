namespace DataDisplayApp.OzoneWebService {
    using System.Runtime.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="DataDisplayApp.WebService")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class SaveOzoneDataPointRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public int schoolID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=1)]
        public string datetimeRecorded;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=2)]
        public decimal ozone;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=3)]
        public decimal temperature;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=4)]
        public decimal pressure;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=5)]
        public decimal flowRate;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=6)]
        public decimal analog1;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=7)]
        public decimal analog2;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=8)]
        public decimal analog3;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=9)]
        public string passcode;
        
        public SaveOzoneDataPointRequestBody() {
        }
        
        public SaveOzoneDataPointRequestBody(int schoolID, string datetimeRecorded, decimal ozone, decimal temperature, decimal pressure, decimal flowRate, decimal analog1, decimal analog2, decimal analog3, string passcode) {
            this.schoolID = schoolID;
            this.datetimeRecorded = datetimeRecorded;
            this.ozone = ozone;
            this.temperature = temperature;
            this.pressure = pressure;
            this.flowRate = flowRate;
            this.analog1 = analog1;
            this.analog2 = analog2;
            this.analog3 = analog3;
            this.passcode = passcode;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="DataDisplayApp.WebService")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class SaveOzoneDataPointsRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DataDisplayApp.OzoneWebService.OzoneDataPoint[] dataList;
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public int schoolID;
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=2)]
        public string passcode;
        
        public SaveOzoneDataPointsRequestBody() {
        }
        
        public SaveOzoneDataPointsRequestBody(DataDisplayApp.OzoneWebService.OzoneDataPoint[] dataList, int schoolID, string passcode) {
            this.dataList = dataList;
            this.schoolID = schoolID;
            this.passcode = passcode;
        }
    }
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class OzoneWebServiceSoapClient : System.ServiceModel.ClientBase<DataDisplayApp.OzoneWebService.OzoneWebServiceSoap>, DataDisplayApp.OzoneWebService.OzoneWebServiceSoap {
        
        public OzoneWebServiceSoapClient() {
        }
        
#if NETFRAMEWORK
        public OzoneWebServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public OzoneWebServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public OzoneWebServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        
        public OzoneWebServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveOzoneDataPointResponse DataDisplayApp.OzoneWebService.OzoneWebServiceSoap.SaveOzoneDataPoint(SaveOzoneDataPointRequest request) {
            return base.Channel.SaveOzoneDataPoint(request);
        }

        public DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPoint(int schoolID, string datetimeRecorded, decimal ozone, decimal temperature, decimal pressure, decimal flowRate, decimal analog1, decimal analog2, decimal analog3, string passcode) {
            SaveOzoneDataPointRequest inValue = new SaveOzoneDataPointRequest();
            inValue.Body = new SaveOzoneDataPointRequestBody();
            inValue.Body.schoolID = schoolID;
            inValue.Body.datetimeRecorded = datetimeRecorded;
            inValue.Body.ozone = ozone;
            inValue.Body.temperature = temperature;
            inValue.Body.pressure = pressure;
            inValue.Body.flowRate = flowRate;
            inValue.Body.analog1 = analog1;
            inValue.Body.analog2 = analog2;
            inValue.Body.analog3 = analog3;
            inValue.Body.passcode = passcode;
            SaveOzoneDataPointResponse retVal = ((DataDisplayApp.OzoneWebService.OzoneWebServiceSoap)(this)).SaveOzoneDataPoint(inValue);
            return retVal.Body.SaveOzoneDataPointResult;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        SaveOzoneDataPointsResponse DataDisplayApp.OzoneWebService.OzoneWebServiceSoap.SaveOzoneDataPoints(SaveOzoneDataPointsRequest request) {
            return base.Channel.SaveOzoneDataPoints(request);
        }
        
        public DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPoints(DataDisplayApp.OzoneWebService.OzoneDataPoint[] dataList, int schoolID, string passcode) {
            SaveOzoneDataPointsRequest inValue = new SaveOzoneDataPointsRequest();
            inValue.Body = new SaveOzoneDataPointsRequestBody();
            inValue.Body.dataList = dataList;
            inValue.Body.schoolID = schoolID;
            inValue.Body.passcode = passcode;
            SaveOzoneDataPointsResponse retVal = ((DataDisplayApp.OzoneWebService.OzoneWebServiceSoap)(this)).SaveOzoneDataPoints(inValue);
            return retVal.Body.SaveOzoneDataPointsResult;
        }
    }
}
