namespace Galsarel.General.Licensing {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.308")]
    public delegate void ActivateCompletedEventHandler(object sender, ActivateCompletedEventArgs e);
}
