/*
 * Teleporter button item. Until all rooms are shown it holds the first frame of its start
 * animation with its lights off, then plays the intro with sound. The first matching proximity
 * event raises a button-trigger event with its id, which the teleporter sharing that id handles.
 * It also turns on lights, particles, the activation sound and the inner wall emission.
 */
using UnityEngine;

public class TeleporterButton : ItemBase {

    public Renderer[] wallMaterialRenderers;
    public Animation itemAnimation;
    public ParticleSystem particle;
    public GameObject lightGroup;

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

        SFXTriggersLabel.LogSoundEffect("Teleport Button Intro");
        audioHandler.PlayClip(startClip);
    }

    void Start() {
        // Skipped when the intro already started before Start, so a running intro is not reset to
        // frame zero.
        if (!introStarted) {
            lightGroup.SetActive(false);
            itemAnimation["startLevel"].time = 0f;
            itemAnimation["startLevel"].speed = 0;
            itemAnimation.Play("startLevel");
            itemAnimation.Sample();
            itemAnimation.Stop();
        }
    }

    public override void ProximityActivate(int uniqueId = -1) {

        Debug.Log("ProximityActivate : " + isActivated);

        // One-shot. Later proximity events only log.
        if(isActivated) {
            return;
        }

        isActivated = true;

        GameEvents.ButtonTriggerEvent(Id, WallData.State.Open);
        lightGroup.SetActive(true);
        itemAnimation.Play("activate");
        particle.Play();

        // Needs SetInnerWallMaterial to have run first.
        innerWallMat.SetColor("_EmissionColor", Color.white);

        SFXTriggersLabel.LogSoundEffect("Teleporter Button Activation");
        audioHandler.PlayClip(activateClip);
    }

    public override void SetInnerWallMaterial(Material mat) {
        innerWallMat = mat;
        foreach (Renderer r in wallMaterialRenderers) {
            r.material = innerWallMat;
        }
    }
}
