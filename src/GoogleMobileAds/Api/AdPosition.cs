namespace GoogleMobileAds.Api
{
    // Indicates the Banner ad position.
    public enum AdPosition
    {
        /// <summary>
        /// Place the ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Place the ad at the bottom of the screen.
        /// </summary>
        Bottom,

        /// <summary>
        /// Place the ad in the top left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Place the ad in the top right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Place the ad in the bottom left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Place the ad in the bottom right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Place the ad in the center of the screen.
        /// </summary>
        Center
    }
}
