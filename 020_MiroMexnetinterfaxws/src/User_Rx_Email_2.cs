namespace MiroMex.net.interfax.ws {
    using System.Xml.Serialization;

    /// <summary>User_Rx_Email under the XML type name that the _2 operations give it; no members of its own.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.5420")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://interfax.net/Admin")]
    public class User_Rx_Email_2 : User_Rx_Email {
    }
}
