/*
 * Collects per-level and store-screen metrics and sends them as Unity Analytics custom events.
 * Reaching a level's exit stores a snapshot of the tracker's counters in the shared data
 * dictionary. The level-save event then turns that snapshot into a star rating and records the
 * completed level. A later send event adds the average frame rate and posts the snapshot under the
 * current level ID. Store tracking runs separately: StartStoreTracking subscribes to purchase
 * events and starts a real-time clock, and LeaveStore posts the store event and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour {

    /// <summary>
    /// HandleExitReachedEvent fills this snapshot, HandleLevelSaveEvent reads it, and
    /// HandleSendAnalyticsEvent posts and clears it, so null means nothing is waiting to be sent.
    /// </summary>
    Dictionary<string, object> data;

    private string currentLevelID = "none";
    
    private bool purchaseStarted = false;
    private bool purchaseComplete = false;
    private float storeStartTime;
    
    void OnEnable() {
        // Handlers added here are removed in OnDisable, so a disabled manager stops receiving
        // these static events.
        SystemEvents.sendAnalyticsDataEvent += HandleSendAnalyticsEvent;
        SystemEvents.saveLevelDataEvent += HandleLevelSaveEvent;
        GameEvents.exitReachedEvent += HandleExitReachedEvent;
    }

    void OnDisable() {
        SystemEvents.sendAnalyticsDataEvent -= HandleSendAnalyticsEvent;
        SystemEvents.saveLevelDataEvent -= HandleLevelSaveEvent;
        GameEvents.exitReachedEvent -= HandleExitReachedEvent;
    }

    void HandleSendAnalyticsEvent() {
        if (data != null) {
            data["AverageFPS"] = TrackingManager.tracker.averageFPS;
            Analytics.CustomEvent(currentLevelID, data);
            // Clearing the snapshot turns a second send event with no new exit into a no-op, so
            // each level completion is posted at most once.
            data = null;
            Debug.Log("Sending level data to Unity Analytics");
        }
    }

    void HandleExitReachedEvent() {
        data = new Dictionary<string, object>();
        data["Moves"] = TrackingManager.tracker.moves;
        data["TargetMoves"] = TrackingManager.tracker.stars[0];
        data["Tries"] = TrackingManager.tracker.tries;
        data["TimeSpent"] = Time.time - TrackingManager.tracker.levelStartTime;
        data["DeviceModel"] = SystemInfo.deviceModel;
        data["operatingSystem"] = SystemInfo.operatingSystem;
        data["usedHints"] = TrackingManager.tracker.usedHints;
    }

    void HandleLevelSaveEvent() {
        currentLevelID = TrackingManager.tracker.levelID;

        int moves = (int)data["Moves"];
        int tries = (int)data["Tries"];
        float timeSpent = (float)data["TimeSpent"];
        // The first move threshold that the move count does not exceed gives 3 minus its index,
        // and 0 if none matches. For example, with thresholds {10, 15, 20} and 14 moves, 14 > 10
        // fails, 14 <= 15 matches at index 1, so star = 2.
        int star = 0;
        for (int i = 0, size = TrackingManager.tracker.stars.Length; i < size; ++i) {
            if (moves <= TrackingManager.tracker.stars[i]) {
                star = 3 - i;
                break;
            }
        }

        PlayerPrefsManager.instance.AddCompletedLevel(currentLevelID, star, moves, tries, timeSpent);
    }

    public void StartStoreTracking() {
        // Unscaled real time, so the measured store duration ignores Time.timeScale.
        storeStartTime = Time.realtimeSinceStartup;
        
        // Resetting the flags makes each visit report only its own purchase activity; LeaveStore
        // removes the handlers added below.
        purchaseStarted = false;
        purchaseComplete = false;
        StoreEvents.startPurchaseEvent += OnStartPurchaseEvent;
        StoreEvents.purchaseCompleteEvent += OnPurchaseCompleteEvent;
    }

    void OnStartPurchaseEvent() {
        purchaseStarted = true;
    }

    void OnPurchaseCompleteEvent() {
        purchaseComplete = true;
    }

    public void LeaveStore() {
        Dictionary<string, object> storeData= new Dictionary<string, object>();
        
        storeData["TimeSpent"] = Time.realtimeSinceStartup - storeStartTime;
        storeData["DeviceModel"] = SystemInfo.deviceModel;
        storeData["OperatingSystem"] = SystemInfo.operatingSystem;
        storeData["IsMainMenu"] = false;
        storeData["purchaseStarted"] = purchaseStarted;
        storeData["purchaseCompleted"] = purchaseComplete;
        // Chapter and level indices are reported one-based.
        storeData["Chapter"] = TrackingManager.tracker.currChapter + 1;
        storeData["Level"] = TrackingManager.tracker.currLevel + 1;
        Analytics.CustomEvent("StoreScreen", storeData);
        Debug.Log("Sending Store data to Unity Analytics");

        StoreEvents.startPurchaseEvent -= OnStartPurchaseEvent;
        StoreEvents.purchaseCompleteEvent -= OnPurchaseCompleteEvent;
    }

}
