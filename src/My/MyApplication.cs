using Microsoft.VisualBasic.ApplicationServices;

namespace WiRNS_RSS.My
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "8.0.0.0")]
    internal class MyApplication : Microsoft.VisualBasic.ApplicationServices.ConsoleApplicationBase
    {
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MyApplication()
            : base()
        {
        }
    }
}
