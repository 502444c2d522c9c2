#pragma warning disable 1591

namespace G2048Plus.Pages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    public partial class AboutPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Media.Animation.Storyboard LoadAnimation;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/Pages/AboutPage.xaml", System.UriKind.Relative));
            this.LoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("LoadAnimation")));
        }
    }
}

#pragma warning restore 1591
