#pragma warning disable 1591

namespace U2M7720 {
    
    
    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Grid LayoutRoot;
        
        internal System.Windows.Controls.StackPanel TitlePanel;
        
        internal System.Windows.Controls.TextBlock ApplicationTitle;
        
        internal System.Windows.Controls.Grid ContentPanel;
        
        internal System.Windows.Controls.Button button1;
        
        internal System.Windows.Controls.Button button2;
        
        internal System.Windows.Controls.Button button3;
        
        internal System.Windows.Controls.Button button4;
        
        internal System.Windows.Controls.Button button5;
        
        internal System.Windows.Controls.Button button6;
        
        internal System.Windows.Controls.Button button7;
        
        internal System.Windows.Controls.Button button8;
        
        internal System.Windows.Controls.Button button9;
        
        internal System.Windows.Controls.Button button10;
        
        internal System.Windows.Controls.Button button11;
        
        internal System.Windows.Controls.Button button12;
        
        internal System.Windows.Controls.Button button13;
        
        internal System.Windows.Controls.Button button14;
        
        internal System.Windows.Controls.Button button15;
        
        internal System.Windows.Controls.Button button16;
        
        internal System.Windows.Controls.Button button17;
        
        internal System.Windows.Controls.Button button18;
        
        internal System.Windows.Controls.Button button19;
        
        internal System.Windows.Controls.Button button20;
        
        internal System.Windows.Controls.Button button21;
        
        internal System.Windows.Controls.Button button22;
        
        internal System.Windows.Controls.Button button23;
        
        internal System.Windows.Controls.Button button24;
        
        internal System.Windows.Controls.Button button25;
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/U2M7720;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.ApplicationTitle = ((System.Windows.Controls.TextBlock)(this.FindName("ApplicationTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.button1 = ((System.Windows.Controls.Button)(this.FindName("button1")));
            this.button2 = ((System.Windows.Controls.Button)(this.FindName("button2")));
            this.button3 = ((System.Windows.Controls.Button)(this.FindName("button3")));
            this.button4 = ((System.Windows.Controls.Button)(this.FindName("button4")));
            this.button5 = ((System.Windows.Controls.Button)(this.FindName("button5")));
            this.button6 = ((System.Windows.Controls.Button)(this.FindName("button6")));
            this.button7 = ((System.Windows.Controls.Button)(this.FindName("button7")));
            this.button8 = ((System.Windows.Controls.Button)(this.FindName("button8")));
            this.button9 = ((System.Windows.Controls.Button)(this.FindName("button9")));
            this.button10 = ((System.Windows.Controls.Button)(this.FindName("button10")));
            this.button11 = ((System.Windows.Controls.Button)(this.FindName("button11")));
            this.button12 = ((System.Windows.Controls.Button)(this.FindName("button12")));
            this.button13 = ((System.Windows.Controls.Button)(this.FindName("button13")));
            this.button14 = ((System.Windows.Controls.Button)(this.FindName("button14")));
            this.button15 = ((System.Windows.Controls.Button)(this.FindName("button15")));
            this.button16 = ((System.Windows.Controls.Button)(this.FindName("button16")));
            this.button17 = ((System.Windows.Controls.Button)(this.FindName("button17")));
            this.button18 = ((System.Windows.Controls.Button)(this.FindName("button18")));
            this.button19 = ((System.Windows.Controls.Button)(this.FindName("button19")));
            this.button20 = ((System.Windows.Controls.Button)(this.FindName("button20")));
            this.button21 = ((System.Windows.Controls.Button)(this.FindName("button21")));
            this.button22 = ((System.Windows.Controls.Button)(this.FindName("button22")));
            this.button23 = ((System.Windows.Controls.Button)(this.FindName("button23")));
            this.button24 = ((System.Windows.Controls.Button)(this.FindName("button24")));
            this.button25 = ((System.Windows.Controls.Button)(this.FindName("button25")));
        }
    }
}

#pragma warning restore 1591
