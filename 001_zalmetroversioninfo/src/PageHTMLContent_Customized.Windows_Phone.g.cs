#pragma warning disable 1591

namespace zalmetro.versioninfo {
    
    
    public partial class PageHTMLContent_Customized : Microsoft.Phone.Controls.PhoneApplicationPage {
        
        internal System.Windows.Controls.Canvas LayoutRoot;
        
        internal System.Windows.Controls.ProgressBar progressBar;
        
        internal Microsoft.Phone.Controls.WebBrowser browser;
    }
}

#pragma warning restore 1591
