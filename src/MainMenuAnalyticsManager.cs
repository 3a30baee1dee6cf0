/*
 * Reports how long the player spends on the main menu, its settings screen and its store as Unity
 * Analytics custom events. Each area has a Start method that stores Time.time and a Leave method
 * that sends the elapsed seconds with the device model and operating system, so each Start must
 * come before its Leave. The store pair also listens for purchase events while the store is open
 * and reports whether a purchase was started or completed.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class MainMenuAnalyticsManager : MonoBehaviour
{

    /// <summary>
    /// Source of the AverageFPS value sent when the main menu is left.
    /// </summary>
    public IsbitFPSCounter fpsCounter;

    float mainMenuStartTime;

    float mainMenuSettingsStartTime;

    float mainMenuStoreStartTime;

    bool purchaseStarted;
    bool purchaseComplete;

    public void StartMainMenuTracking()
    {
        mainMenuStartTime = Time.time;
    }

    public void LeaveMainMenu(int choosenChapter, int choosenLevel, string idOverrider = "")
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        // Elapsed game seconds since StartMainMenuTracking: started at 12.5 and left at 20 gives
        // 7.5.
        data["TimeSpent"] = Time.time - mainMenuStartTime;
        data["AverageFPS"] = fpsCounter.GetAverageFPS();

        // The indexes are zero-based, so chapter 0 is reported as 1.
        data["ChapterClicked"] = choosenChapter + 1;
        data["LevelCLicked"] = choosenLevel + 1;

        data["DeviceModel"] = SystemInfo.deviceModel;
        data["OperatingSystem"] = SystemInfo.operatingSystem;

        

        // idOverrider is appended to the event name so callers can send separately named events;
        // the default empty string keeps the base name.
        Analytics.CustomEvent("MainMenu" + idOverrider, data);
    }

    public void StartMainMenuSettingsTracking()
    {
        mainMenuSettingsStartTime = Time.time;
    }

    public void LeaveMainMenuSettings(string idOverrider = "")
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data["TimeSpent"] = Time.time - mainMenuSettingsStartTime;

        data["DeviceModel"] = SystemInfo.deviceModel;
        data["OperatingSystem"] = SystemInfo.operatingSystem;

        Analytics.CustomEvent("MainMenuSettings" + idOverrider, data);
    }

    public void StartMainMenuStoreTracking()
    {
        mainMenuStoreStartTime = Time.time;
        // The flags are reset on each visit so a purchase from an earlier store visit is not
        // reported again.
        purchaseStarted = false;
        purchaseComplete = false;

        // These handlers are added on every store visit and removed when the store is left.
        StoreEvents.startPurchaseEvent += OnStartPurchaseEvent;
        StoreEvents.purchaseCompleteEvent += OnPurchaseCompleteEvent;
    }

    void OnStartPurchaseEvent()
    {
        purchaseStarted = true;
    }

    void OnPurchaseCompleteEvent()
    {
        purchaseComplete = true;
    }

    public void LeaveMainMenuStore(string idOverrider = "")
    {
        Dictionary<string, object> data = new Dictionary<string, object>();

        data["TimeSpent"] = Time.time - mainMenuStoreStartTime;

        data["DeviceModel"] = SystemInfo.deviceModel;
        data["OperatingSystem"] = SystemInfo.operatingSystem;

        data["IsMainMenu"] = true;
        data["purchaseStarted"] = purchaseStarted;
        data["purchaseCompleted"] = purchaseComplete;
        data["Chapter"] = -1;
        data["Level"] = -1;

        Analytics.CustomEvent("StoreScreen" + idOverrider, data);

        // Unsubscribing after the event is sent balances StartMainMenuStoreTracking, so purchases
        // outside the store no longer set the flags.
        StoreEvents.startPurchaseEvent -= OnStartPurchaseEvent;
        StoreEvents.purchaseCompleteEvent -= OnPurchaseCompleteEvent;
    }
}
