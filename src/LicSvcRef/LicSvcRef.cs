namespace ZenmeNex.Common.LicSvcRef {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LicenseInfo", Namespace="http://schemas.zenmenex.example/webservices")]
    [System.SerializableAttribute()]
    public class LicenseInfo : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid IdentifierField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ValidFromField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime ValidToField;
        
        [global::System.ComponentModel.BrowsableAttribute(false)]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid Identifier {
            get {
                return this.IdentifierField;
            }
            set {
                if ((this.IdentifierField.Equals(value) != true)) {
                    this.IdentifierField = value;
                    this.RaisePropertyChanged("Identifier");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValidFrom {
            get {
                return this.ValidFromField;
            }
            set {
                if ((this.ValidFromField.Equals(value) != true)) {
                    this.ValidFromField = value;
                    this.RaisePropertyChanged("ValidFrom");
                }
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ValidTo {
            get {
                return this.ValidToField;
            }
            set {
                if ((this.ValidToField.Equals(value) != true)) {
                    this.ValidToField = value;
                    this.RaisePropertyChanged("ValidTo");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LicenseWebService.ILicWs")]
    public interface ILicWs
    {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicWs/Ping", ReplyAction="http://tempuri.org/ILicWs/PingResponse")]
        System.DateTime Ping();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicWs/Ping", ReplyAction="http://tempuri.org/ILicWs/PingResponse")]
        System.Threading.Tasks.Task<System.DateTime> PingAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicWs/GetLicenseInfo", ReplyAction="http://tempuri.org/ILicWs/GetLicenseInfoResponse")]
        LicenseInfo GetLicenseInfo(string appName, string customer, string customerIdentifier, int sent, int received);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILicWs/GetLicenseInfo", ReplyAction="http://tempuri.org/ILicWs/GetLicenseInfoResponse")]
        System.Threading.Tasks.Task<LicenseInfo> GetLicenseInfoAsync(string appName, string customer, string customerIdentifier, int sent, int received);
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LicWsClient : System.ServiceModel.ClientBase<ILicWs>, ILicWs {
        
        public LicWsClient() {
        }
        
        public LicWsClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public LicWsClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicWsClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public LicWsClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.DateTime Ping() {
            return base.Channel.Ping();
        }
        
        public System.Threading.Tasks.Task<System.DateTime> PingAsync() {
            return base.Channel.PingAsync();
        }
        
        public LicenseInfo GetLicenseInfo(string appName, string customer, string customerIdentifier, int sent, int received) {
            return base.Channel.GetLicenseInfo(appName, customer, customerIdentifier, sent, received);
        }
        
        public System.Threading.Tasks.Task<LicenseInfo> GetLicenseInfoAsync(string appName, string customer, string customerIdentifier, int sent, int received) {
            return base.Channel.GetLicenseInfoAsync(appName, customer, customerIdentifier, sent, received);
        }
    }
}
