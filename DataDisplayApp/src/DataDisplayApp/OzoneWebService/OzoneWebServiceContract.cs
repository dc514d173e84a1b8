namespace DataDisplayApp.OzoneWebService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="DataDisplayApp.WebService", ConfigurationName="OzoneWebService.OzoneWebServiceSoap")]
    public interface OzoneWebServiceSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="DataDisplayApp.WebService/SaveOzoneDataPoint", ReplyAction="*")]
        SaveOzoneDataPointResponse SaveOzoneDataPoint(SaveOzoneDataPointRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="DataDisplayApp.WebService/SaveOzoneDataPoints", ReplyAction="*")]
        SaveOzoneDataPointsResponse SaveOzoneDataPoints(SaveOzoneDataPointsRequest request);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveOzoneDataPointRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveOzoneDataPoint", Namespace="DataDisplayApp.WebService", Order=0)]
        public DataDisplayApp.OzoneWebService.SaveOzoneDataPointRequestBody Body;
        
        public SaveOzoneDataPointRequest() {
        }
        
        public SaveOzoneDataPointRequest(DataDisplayApp.OzoneWebService.SaveOzoneDataPointRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveOzoneDataPointResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveOzoneDataPointResponse", Namespace="DataDisplayApp.WebService", Order=0)]
        public DataDisplayApp.OzoneWebService.SaveOzoneDataPointResponseBody Body;
        
        public SaveOzoneDataPointResponse() {
        }
        
        public SaveOzoneDataPointResponse(DataDisplayApp.OzoneWebService.SaveOzoneDataPointResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="DataDisplayApp.WebService")]
    public class SaveOzoneDataPointResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPointResult;
        
        public SaveOzoneDataPointResponseBody() {
        }
        
        public SaveOzoneDataPointResponseBody(DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPointResult) {
            this.SaveOzoneDataPointResult = SaveOzoneDataPointResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveOzoneDataPointsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveOzoneDataPoints", Namespace="DataDisplayApp.WebService", Order=0)]
        public DataDisplayApp.OzoneWebService.SaveOzoneDataPointsRequestBody Body;
        
        public SaveOzoneDataPointsRequest() {
        }
        
        public SaveOzoneDataPointsRequest(DataDisplayApp.OzoneWebService.SaveOzoneDataPointsRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveOzoneDataPointsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveOzoneDataPointsResponse", Namespace="DataDisplayApp.WebService", Order=0)]
        public DataDisplayApp.OzoneWebService.SaveOzoneDataPointsResponseBody Body;
        
        public SaveOzoneDataPointsResponse() {
        }
        
        public SaveOzoneDataPointsResponse(DataDisplayApp.OzoneWebService.SaveOzoneDataPointsResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="DataDisplayApp.WebService")]
    public class SaveOzoneDataPointsResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPointsResult;
        
        public SaveOzoneDataPointsResponseBody() {
        }
        
        public SaveOzoneDataPointsResponseBody(DataDisplayApp.OzoneWebService.OzoneWebServiceResponse SaveOzoneDataPointsResult) {
            this.SaveOzoneDataPointsResult = SaveOzoneDataPointsResult;
        }
    }
}
