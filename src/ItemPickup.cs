using UnityEngine;
using UnityEngine.Events;


/// <summary>
/// Power-core pickup: the first matching proximity picks it up and a second one cancels, so a
/// third picks it up again.
/// </summary>
public class ItemPickup : ItemBase {

    public UnityEvent activationCallback;
    public UnityEvent cancelActivationCallback;

    void Start() {
        UniqueId = transform.GetInstanceID();
    }


    public override void ProximityActivate(int uniqueId = -1) {
        // Reacts only to the proximity event for this exact instance.
        if (uniqueId != UniqueId) {
            return;
        }

        if (isActivated) {
            isActivated = false;

            // A UnityEvent field that has been serialized is normally non-null, so this branch
            // also sends a cancelled pickup.
            if (cancelActivationCallback != null) {
                cancelActivationCallback.Invoke();
                GameEvents.ItemPickupEvent(Id, ItemData.Type.PowerCore, true);
            }
        }
        else {
            isActivated = true;

            // Sent before the connections are rebuilt so the exit has already counted the core.
            GameEvents.ItemPickupEvent(Id, ItemData.Type.PowerCore, false);

            GameEvents.ClearConnectionsEvent();
            GameEvents.RebuildConnectionsEvent();

            if (activationCallback != null) {
                activationCallback.Invoke();
            }
        }
    }
}
