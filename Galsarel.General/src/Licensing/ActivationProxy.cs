using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.CodeDom.Compiler;


namespace Galsarel.General.Licensing
{


	[GeneratedCode("System.Web.Services", "2.0.50727.308")]
	[DesignerCategory("code")]
	[WebServiceBindingAttribute(Name="ActivationSoap", Namespace="http://service.example/")]
	internal class ActivationProxy : SoapHttpClientProtocol
	{
        private System.Threading.SendOrPostCallback ActivateOperationCompleted;

		public ActivationProxy(string url)
		{
			this.Url = url;
		}
		
		public event ActivateCompletedEventHandler ActivateCompleted;
		
		[SoapDocumentMethodAttribute("http://service.example/Activate", RequestNamespace="http://service.example/", ResponseNamespace="http://service.example/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		public Galsarel.Activation.ActivationInformation Activate(Galsarel.Activation.ActivationInformation activationInformation)
		{
			object[] results = this.Invoke("Activate", new object[] {
                        activationInformation});
			return ((Galsarel.Activation.ActivationInformation)(results[0]));
		}
		
		public void ActivateAsync(Galsarel.Activation.ActivationInformation activationInformation)
		{
			this.ActivateAsync(activationInformation, null);
		}
		
		public void ActivateAsync(Galsarel.Activation.ActivationInformation activationInformation, object userState)
		{
			if ((this.ActivateOperationCompleted == null))
			{
                this.ActivateOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateOperationCompleted);
			}
			this.InvokeAsync("Activate", new object[] {
                        activationInformation}, this.ActivateOperationCompleted, userState);
		}
		
		private void OnActivateOperationCompleted(object arg)
		{
			if ((this.ActivateCompleted != null))
			{
				InvokeCompletedEventArgs invokeArgs = ((InvokeCompletedEventArgs)(arg));
				this.ActivateCompleted(this, new ActivateCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

        public new void CancelAsync(object userState)
        {
            base.CancelAsync(userState);
        }
    }
	
	[GeneratedCode("System.Web.Services", "2.0.50727.308")]
	[DebuggerStepThrough()]
	[DesignerCategory("code")]
	public class ActivateCompletedEventArgs : AsyncCompletedEventArgs
	{
		
		private object[] results;
		
		internal ActivateCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : 
				base(exception, cancelled, userState)
		{
			this.results = results;
		}
		
		public Galsarel.Activation.ActivationInformation Result
		{
			get {
				this.RaiseExceptionIfNecessary();
				return ((Galsarel.Activation.ActivationInformation)(this.results[0]));
			}
		}
	}
}
