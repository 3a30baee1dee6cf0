using System;

namespace GooglePlayGames.BasicApi.Video
{
    public interface IVideoClient
    {
        /// <summary>
        /// Queries answer through callbacks with a ResponseStatus, and only IsCaptureSupported
        /// returns directly.
        /// </summary>
        void GetCaptureCapabilities(Action<ResponseStatus, VideoCapabilities> callback);

        void ShowCaptureOverlay();

        void GetCaptureState(Action<ResponseStatus, VideoCaptureState> callback);

        /// <summary>
        /// Checks if the device supports a video mode.
        /// </summary>
        /// <param name="captureMode">The capture mode to check for support for.</param>
        void IsCaptureAvailable(VideoCaptureMode captureMode, Action<ResponseStatus, bool> callback);

        /// <summary>
        /// Checks if the device supports video capture at all.
        /// </summary>
        bool IsCaptureSupported();

        void RegisterCaptureOverlayStateChangedListener(CaptureOverlayStateListener listener);

        /// <summary>
        /// Unregister takes no listener argument, unlike the register call.
        /// </summary>
        void UnregisterCaptureOverlayStateChangedListener();
    }

}
