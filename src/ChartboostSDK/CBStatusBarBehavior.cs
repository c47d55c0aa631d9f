#region


#endregion

namespace ChartboostSDK
{
    /*
     * Specifies how the status bar should be handled in the presence of a CBInterstitialView
     */
    public enum CBStatusBarBehavior
    {
        // Hide creates the CBInterstitialView full screen,
        // covering the system navigation bar at the bottom of 
        // the screen and the OS status bar at the top of the screen
        Ignore,

        // Respect creates the CBInterstitialView that extends 
        // to the bottom of the system navigation bar to cover 
        // the entire screen. Your subview will extend directly 
        // up to the bottom of the OS status bar at the top of 
        // the screen. Recommended for devices with system 
        // navigation buttons on screen instead of bezzeled 
        // areas (iPhone 5) or Android tablets with soft buttons
        RespectButtons,

        // Respect creates the CBInterstitialView below 
        // both the system navigation bar and the OS 
        // status bar at the top of the screen. Your 
        // subview will extend to fill the rest of the 
        // screen. This is appropriate for non-full-screen ads
        Respect
    }
}
