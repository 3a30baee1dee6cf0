/*
 * Teleporter item that either runs from the start or waits for a portal button. A PortalButton
 * added with its id sets needButton. If none was added, AllItemsAdded activates the teleporter at
 * once in its final pose. Otherwise a button-trigger event with its id activates it, plays the
 * animation and swaps the activation objects after a short delay. Both paths raise the clear and
 * rebuild connection events.
 */
using UnityEngine;
using System.Collections;

public class ItemTeleporter : ItemBase {
    public GameObject[] activationObjects;
    public GameObject[] deactivationObjects;
    public Renderer[] wallMaterialRenderers;
    public Animation itemAnimation;

    private bool needButton;
    private Material innerWallMat;


    void Start() {

        if (ObjectEnableList.instance != null) {
            foreach (GameObject obj in activationObjects) {
                ObjectEnableList.instance.AddObject(obj);
            }
        }
    }

    /// <summary>
    /// Only a PortalButton sharing this teleporter's id gets here, through the id-filtered event.
    /// </summary>
    public override void ItemAdded(ItemData.Type type) {
        if(type == ItemData.Type.PortalButton) {
            needButton = true;
        }
    }

    public override void AllItemsAdded() {
        if (!needButton) {
            StartEffect(false);
            isActivated = true;
            // normalizedTime 1 at speed 0 samples the last frame, so the teleporter appears
            // already activated without playing the animation.
            itemAnimation["activate"].normalizedTime = 1;
            itemAnimation["activate"].normalizedSpeed = 0;
            itemAnimation.Play("activate");
            itemAnimation.Sample();
            itemAnimation.Stop();
            GameEvents.ClearConnectionsEvent();
            GameEvents.RebuildConnectionsEvent();
        }
    }

    public override void ButtonActivate() {
        // One-shot. An item that needed no button is already active and ignores button events.
        if (isActivated) {
            return;
        }
        isActivated = true;
        StartEffect();

        itemAnimation.Play("activate");

        GameEvents.ClearConnectionsEvent();
        GameEvents.RebuildConnectionsEvent();
    }

    /// <summary>
    /// Without delay the objects switch at once, and with it they switch after 0.8 seconds. The
    /// emission turns white immediately in both cases, so the inner wall material must already be
    /// set.
    /// </summary>
    void StartEffect(bool delayObjects = true) {
        if (!delayObjects) {
            foreach (GameObject obj in activationObjects) {
                obj.SetActive(true);
            }
            foreach(GameObject obj in deactivationObjects) {
                obj.SetActive(false);
            }
        }
        else {
            StartCoroutine(DelayShowObjects(0.8f));
        }
        innerWallMat.SetColor("_EmissionColor", Color.white);
    }

    IEnumerator DelayShowObjects(float delay) {
        yield return new WaitForSeconds(delay);
        foreach (GameObject obj in activationObjects) {
            obj.SetActive(true);
        }
        foreach (GameObject obj in deactivationObjects) {
            obj.SetActive(false);
        }
    }

    void StopEffect() {
        foreach (GameObject obj in activationObjects) {
            obj.SetActive(false);
        }
        innerWallMat.SetColor("_EmissionColor", Color.black);
    }

    public override void SetInnerWallMaterial(Material mat) {
        innerWallMat = mat;
        foreach (Renderer r in wallMaterialRenderers) {
            r.material = innerWallMat;
        }
    }
}
