/*
 * Level exit item whose activation depends on power cores. Each PowerCore item added with the same
 * id raises the count it needs. AllItemsAdded then either marks the exit active in the first frame
 * of activateShort, or hides the activation objects and freezes the activate pose. An exit without
 * cores plays a quick activation once all rooms are shown. Otherwise pickups count toward the
 * total and start the effects after a delay. FXDelayer holds the pending effect coroutine so that
 * a cancel can replace it.
 */
using UnityEngine;
using System.Collections;

public class ItemExit : ItemBase {

    public Renderer[] wallMaterialRenderers;
    public Animation itemAnimation;
    public GameObject particleHolder;
    public GameObject glow;
    public Transform cube;
    public GameObject[] activationObjects;
    public GameObject[] performanceHeavyObjects;


    public bool needPowercore;

    public ItemAudioHandler audioHandler;
    public AudioClip quickActivation;


    private int powerCoreCount;
    private int activatedPowerCores;
    private Material innerWallMat;
    private Coroutine FXDelayer;
    private bool hasBeenCanceled;
    private CharacterEnterWorldFX enterFX;


    // Use this for initialization
    void Start () {

        // Without an ObjectEnableList instance, nothing is registered.
        if (ObjectEnableList.instance != null) {
            foreach (GameObject obj in activationObjects) {
                ObjectEnableList.instance.AddObject(obj);
            }

            foreach(GameObject performaceHeavy in performanceHeavyObjects) {
                ObjectEnableList.instance.AddObject(performaceHeavy);
            }
        }
    }


    /// <summary>
    /// Reached through the id-filtered item-added event, so only cores sharing this exit's id are
    /// counted.
    /// </summary>
    public override void ItemAdded(ItemData.Type type) {
        if(type == ItemData.Type.PowerCore) {
            powerCoreCount++;
            needPowercore = true;
        }
    }

    public override void AllItemsAdded() {
        // With no cores, the exit is active from the start and the clear and rebuild connection
        // events are raised so listeners see it.
        if (!needPowercore) {
            itemAnimation["activateShort"].time = 0f;
            itemAnimation["activateShort"].speed = 0;
            itemAnimation.Play("activateShort");
            itemAnimation.Sample();
            itemAnimation.Stop();

            isActivated = true;
            GameEvents.ClearConnectionsEvent();
            GameEvents.RebuildConnectionsEvent();
        }
        else {
            foreach (GameObject obj in activationObjects) {
                obj.SetActive(false);
            }

            itemAnimation["activate"].time = 0f;
            itemAnimation["activate"].speed = 0;
            itemAnimation.Play("activate");
            itemAnimation.Sample();
            itemAnimation.Stop();
        }
    }

    public override void AllRoomsShown() {
        if (!needPowercore ) {
            // With the first-level intro on, the quick activation waits 5.5 seconds.
            if (Defines.playFirstLevelIntro) {
                StartCoroutine(WaitWithPlayQuickActivation());
            }
            else {
                PlayQuickActivation();
            }
        }
    }

    IEnumerator WaitWithPlayQuickActivation() {
        yield return new WaitForSeconds(5.5f);
        PlayQuickActivation();
    }

    void PlayQuickActivation() {
        itemAnimation["activateShort"].speed = 1f;
        itemAnimation.Play("activateShort");

        GameObject pooledObj = ObjectPooler.instance.GetPooledObject("CharacterEnterFX");
        Transform t = pooledObj.transform;
        enterFX = pooledObj.GetComponent<CharacterEnterWorldFX>();
        enterFX.SetParent(cube);
        t.localPosition = new Vector3(0, -0.177f, 0);
        t.localScale = new Vector3(0.35f, 0.35f, 0.35f);
        pooledObj.SetActive(true);

        // The effects follow 1.2 seconds later without another clip, because activateShort is
        // already playing.
        FXDelayer = StartCoroutine(DelayEffects(1.2f, playAnimation:false));

        SFXTriggersLabel.LogSoundEffect("Exit quick Activation");
        audioHandler.PlayClip(quickActivation);
    }

    public override void ItemActivate(ItemData.Type type, bool canceled = false) {

        if (isActivated) {
            // A cancel after activation is handled once. If the effect coroutine is still pending,
            // it is restarted with a 1.45 second delay and the ActivateShort02 clip.
            if(canceled && !hasBeenCanceled) {
                hasBeenCanceled = true;
                if(FXDelayer != null) {
                    StopCoroutine(FXDelayer);
                    FXDelayer = StartCoroutine(DelayEffects(1.45f, true, false));
                }
            }
            return;
        }
        if (type == ItemData.Type.PowerCore) {
            activatedPowerCores++;
            // Fires when pickups reach the core count. For example, with two cores the second
            // pickup starts the effects 6.15 seconds later.
            if (activatedPowerCores >= powerCoreCount) {
                isActivated = true;
                FXDelayer = StartCoroutine(DelayEffects(6.15f)); //trigger in Blender Animation File
            }
        }
    }

    IEnumerator DelayEffects(float delay, bool playAnimation = true, bool playStandardAnimation = true) {
        yield return new WaitForSeconds(delay);
        // Cleared before StartEffect, so a later cancel finds nothing pending and does not restart
        // the effects.
        FXDelayer = null;
        StartEffect();

        if (playAnimation) {
            itemAnimation[playStandardAnimation ? "activate" : "ActivateShort02"].speed = 1f;
            itemAnimation.Play(playStandardAnimation ? "activate" : "ActivateShort02");
        }
    }

    public override void ProximityActivate(int uniqueId = -1) {
        // Resets both counters when the exit is already active or needs no cores.
        if (isActivated || !needPowercore) {
            powerCoreCount = 0;
            activatedPowerCores = 0;
        }
    }


    void StartEffect() {
        foreach(GameObject obj in activationObjects) {
            obj.SetActive(true);
        }
        glow.SetActive(false);
        particleHolder.SetActive(true);
        // Needs the inner wall material to be set first.
        innerWallMat.SetColor("_EmissionColor", Color.white);
    }

    void StopEffect() {
        foreach (GameObject obj in activationObjects) {
            obj.SetActive(false);
        }
        glow.SetActive(true);
        particleHolder.SetActive(false);
    }

    public override void SetInnerWallMaterial(Material mat) {
        innerWallMat = mat;
        foreach(Renderer r in wallMaterialRenderers) {
            r.material = innerWallMat;
        }
    }

    /// <summary>
    /// Kills the pooled enter effect that was handed the cube, so it does not outlive the exit.
    /// </summary>
    private void OnDestroy() {
        if(enterFX != null) {
            enterFX.Kill();
        }
    }
}
