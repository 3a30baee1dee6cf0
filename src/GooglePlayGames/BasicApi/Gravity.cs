namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Numbers are explicit, and changing them changes the value SetGravityForPopups receives.
    /// </summary>
    public enum Gravity
    {
        /** Constant for the top edge of a view. */
        TOP = 48 ,

        /** Constant for the bottom edge of a view. */
        BOTTOM = 80 ,

        /** Constant for the left edge of a view. */
        LEFT = 3 ,
        /** Constant for the right edge of a view. */
        RIGHT = 5 ,
        /** Constant for centering a view. */
        CENTER_HORIZONTAL = 1
    }
}
