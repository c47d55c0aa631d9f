#region


#endregion

namespace ChartboostSDK
{
    /**
     * Enumerated values that describe instances where 
     * a clickthrough has failed to open.
     */
    public enum CBClickError
    {
        /**
         * Clickthrough URI doesn't parse correctly.
         */
        UriInvalid,

        /**
         * Clickthrough URI is one we can't open for some reason; starts with unrecognized scheme
         */
        UriUnrecognized,

        /**
         * Clickthrough content is age gated and the user failed the age gate
         */
        AgeGateFailure,

        /**
         * Internal error - most often caused by failing to load the click URL data
         */
        Internal
    }
}
