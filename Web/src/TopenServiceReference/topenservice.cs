using System;
using System.ServiceModel;

namespace Web.TopenServiceReference
{
    [System.ServiceModel.ServiceContract(ConfigurationName = "TopenServiceReference.MsgSendSoap")]
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface MsgSendSoap
    {
        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/sendMes", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults = true)]
        string sendMes(string userCode, string userPass, string DesNo, string Msg, string Channel);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/GetBalance", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults = true)]
        string GetBalance(string userCode, string userPass);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/GetReport", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults = true)]
        string GetReport(string userCode, string userPass, string batchNumber);

        [System.ServiceModel.OperationContract(Action = "http://tempuri.org/GetMo", ReplyAction = "*")]
        [System.ServiceModel.XmlSerializerFormat(SupportFaults = true)]
        string GetMo(string userCode, string userPass);
    }

    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThrough]
    public class MsgSendSoapClient : System.ServiceModel.ClientBase<MsgSendSoap>, MsgSendSoap
    {
        public MsgSendSoapClient()
        {
        }

        public MsgSendSoapClient(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
        }

        public MsgSendSoapClient(string endpointConfigurationName, string remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public MsgSendSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress)
            : base(endpointConfigurationName, remoteAddress)
        {
        }

        public MsgSendSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string sendMes(string userCode, string userPass, string DesNo, string Msg, string Channel)
        {
            return base.Channel.sendMes(userCode, userPass, DesNo, Msg, Channel);
        }

        public string GetBalance(string userCode, string userPass)
        {
            return base.Channel.GetBalance(userCode, userPass);
        }

        public string GetReport(string userCode, string userPass, string batchNumber)
        {
            return base.Channel.GetReport(userCode, userPass, batchNumber);
        }

        public string GetMo(string userCode, string userPass)
        {
            return base.Channel.GetMo(userCode, userPass);
        }
    }
}
