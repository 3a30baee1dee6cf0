/*
 * Door button item. It holds the first frame of its start animation until all rooms are shown,
 * then plays the intro and its sound. The first matching proximity event raises a button-trigger
 * event with its id, plays the activation animation and sound, and lights the inner wall material
 * shared with its wall renderers.
 */
using UnityEngine;

public class ItemButton : ItemBase {

    public Renderer[] wallMaterialRenderers;
    public Animation itemAnimation;

    public ItemAudioHandler audioHandler;
    public AudioClip startClip;
    public AudioClip activateClip;
    
    private Material innerWallMat;
    private bool introStarted;

    public override void AllRoomsShown() {
        PlayIntro();
    }

    void PlayIntro() {
        introStarted = true;
        itemAnimation["startLevel"].speed = 1;
        itemAnimation.Play("startLevel");

        SFXTriggersLabel.LogSoundEffect("Door Button Intro");
        audioHandler.PlayClip(startClip);
    }

    /// <summary>
    /// If the intro already started before Start, as with Show in edit mode, the animation is left
    /// running. Otherwise frame zero is sampled at speed 0 and stopped, which freezes that pose.
    /// </summary>
    void Start() {
        if(!introStarted) {
            itemAnimation["startLevel"].time = 0f;
            itemAnimation["startLevel"].speed = 0;
            itemAnimation.Play("startLevel");
            itemAnimation.Sample();
            itemAnimation.Stop();
        }
    }

    public override void ProximityActivate(int uniqueId = -1) {
        // Makes activation one-shot.
        if (isActivated) {
            return;
        }

        isActivated = true;

        GameEvents.ButtonTriggerEvent(Id, WallData.State.Open);
        itemAnimation.Play("activate");

        SFXTriggersLabel.LogSoundEffect("Door Button Activation");
        audioHandler.PlayClip(activateClip);

        // Needs SetInnerWallMaterial to have run first.
        innerWallMat.SetColor("_EmissionColor", Color.white);
    }

    public override void SetInnerWallMaterial(Material mat) {
        innerWallMat = mat;
        foreach (Renderer r in wallMaterialRenderers) {
            r.material = innerWallMat;
        }
    }
}
