#pragma warning disable 1591

namespace zalmetro.versioninfo {
    
    
    public partial class zalmetroVersionInfo : System.Windows.Controls.UserControl {
        
        internal System.Windows.Controls.Canvas LayoutRoot;
        
        internal System.Windows.VisualStateGroup OrientationStates;
        
        internal System.Windows.VisualState PortraitUp;
        
        internal System.Windows.VisualState LandscapeRight;
        
        internal System.Windows.VisualState LandscapeLeft;
        
        internal System.Windows.Controls.Image zalmetro_LOGO_png;
        
        internal System.Windows.Controls.TextBlock All_Rights_Reserved_;
        
        internal System.Windows.Controls.TextBlock by_zalmetro;
        
        internal System.Windows.Controls.TextBlock Copyright;
        
        internal System.Windows.Controls.HyperlinkButton TechnicalSupport;
        
        internal System.Windows.Controls.TextBlock for_WP7;
        
        internal System.Windows.Controls.TextBlock Version;
        
        internal System.Windows.Controls.TextBlock ProgramName;
        
        internal System.Windows.Controls.Image back_blue_png;
    }
}

#pragma warning restore 1591
