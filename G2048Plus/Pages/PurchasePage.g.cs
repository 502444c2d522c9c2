#pragma warning disable 1591

namespace G2048Plus.Pages {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    
    
    public partial class PurchasePage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Media.Animation.Storyboard LoadAnimation;
        
        internal System.Windows.Controls.Grid xModeX;
        
        internal System.Windows.Controls.Grid xModeSix;
        
        internal System.Windows.Controls.TextBlock Title;
        
        internal System.Windows.Controls.TextBlock Description;
        
        private bool _contentLoaded;
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Windows", "4.0.0.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/G2048Plus;component/Pages/PurchasePage.xaml", System.UriKind.Relative));
            this.LoadAnimation = ((System.Windows.Media.Animation.Storyboard)(this.FindName("LoadAnimation")));
            this.xModeX = ((System.Windows.Controls.Grid)(this.FindName("xModeX")));
            this.xModeSix = ((System.Windows.Controls.Grid)(this.FindName("xModeSix")));
            this.Title = ((System.Windows.Controls.TextBlock)(this.FindName("Title")));
            this.Description = ((System.Windows.Controls.TextBlock)(this.FindName("Description")));
        }
    }
}

#pragma warning restore 1591
