#pragma warning disable 1591

namespace G2048Plus {
    using System;
    using System.Windows;
    
    
    public partial class App : System.Windows.Application {
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/App.xaml", System.UriKind.Relative));
        }
    }
}

#pragma warning restore 1591
