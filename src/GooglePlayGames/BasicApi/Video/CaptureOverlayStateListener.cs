namespace GooglePlayGames.BasicApi.Video
{
    /// <summary>
    /// Implement this and register it through IVideoClient to receive overlay state changes.
    /// </summary>
    public interface CaptureOverlayStateListener
    {
        /// <summary>
        /// Called when the capture overlay state changes.
        /// </summary>
        /// <param name="overlayState">The new overlay state.</param>
        void OnCaptureOverlayStateChanged(VideoCaptureOverlayState overlayState);
    }

}
