/*
 * Declares the internal per-platform contract that builds a platform configuration and a token
 * client, fetches player stats through a native API client pointer, and sets the gravity for
 * popups. Also declares a delegate for reporting progress on an id, with a success callback.
 */
using UnityEngine;
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Android;
using GooglePlayGames.OurUtils;
using GooglePlayGames.IOS;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
        TokenClient CreateTokenClient(bool reset);
        void GetPlayerStats(IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }

    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);

}
