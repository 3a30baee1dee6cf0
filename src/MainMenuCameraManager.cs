/*
 * Positions and animates the main menu camera rig. Menu state events choose a target camera pose
 * and field of view, which are either applied at once or tweened; in the press-start state the
 * parent group also spins slowly every frame. Scrolling through rooms or chapters moves the group
 * vertically along two curves. These curves are filled point by point through AddYPoint and then
 * given straight segments by AllPointsAdded, which has to run before the curves are evaluated.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MainMenuCameraManager : MonoBehaviour
{  

    public Camera mainCamera;
    public Transform testQuad;

    /// <summary>
    /// Set from code rather than the inspector; roomCount and chapterCount scale the percentages
    /// passed to the curve lookups.
    /// </summary>
    [System.NonSerialized]
    public int roomCount;

    [System.NonSerialized]
    public int chapterCount;

    public float idleRotationSpeed = 1f;

    public AnimationCurve yPosCurve;
    public AnimationCurve chapterYPosCurve;

    public Transform pressStartPosition;

    /// <summary>
    /// The object's own transform is moved and spun as a group, while camTransform is the camera
    /// inside it.
    /// </summary>
    Transform groupTransform;
    Transform camTransform;


    float currXPercentage;
    float currYPercentage;

    Vector3 camStartPosition;
    Vector3 camStartRotation;

    bool idleRotation = false;

    Tween pressStartZoomTween;

    private void OnEnable()
    {
        MainMenuEvents.mainMenuStateEvent += HandleMainMenuState;

        MainMenuEvents.transitionToLoadingScreenEvent += TransitionToLoadingScreen;
        MainMenuEvents.zoomCameraInStartScreenEvent += PressStartZoom;
    }

    private void OnDisable()
    {
        MainMenuEvents.mainMenuStateEvent -= HandleMainMenuState;

        MainMenuEvents.transitionToLoadingScreenEvent -= TransitionToLoadingScreen;
        MainMenuEvents.zoomCameraInStartScreenEvent -= PressStartZoom;
    }
    
	void Awake ()
    {
        groupTransform = transform;
        this.camTransform = this.mainCamera.transform;
        // The start pose is cached once so every state change can build its target from it.
        this.camStartPosition = this.camTransform.localPosition;
        this.camStartRotation = this.camTransform.localEulerAngles;

        // The level curve is replaced with an empty one, so only points added through AddYPoint
        // shape it; chapterYPosCurve keeps its serialized keys.
        yPosCurve = new AnimationCurve();

        mainCamera.fieldOfView = 80f;
    }

    public void AddYPoint(float point, float perc, bool chapter = false)
    {
        if (chapter)
        {
            chapterYPosCurve.AddKey(perc, point);
        }
        else
        {
            yPosCurve.AddKey(perc, point);
        }
    }

    public void AllPointsAdded()
    {
        SetCurveLinear(chapterYPosCurve);
        SetCurveLinear(yPosCurve);
    }

    /// <summary>
    /// Sets each key's in tangent to the slope from the previous key and its out tangent to the
    /// slope to the next key, which turns the curve into straight segments. The first key's in
    /// tangent and the last key's out tangent stay 0. For keys (0,0), (1,10) and (2,14), the middle
    /// key gets an in tangent of 10 and an out tangent of 4.
    /// </summary>
    public void SetCurveLinear(AnimationCurve curve)
    {

        for (int i = 0; i < curve.keys.Length; i++)
        {
            float intTan = 0f;
            float outTan = 0f;

            bool preSet = false;
            bool postSet = false;

            if (i == 0)
            {
                intTan = 0f;
                preSet = true;
            }
            if (i == curve.keys.Length - 1)
            {
                outTan = 0f;
                postSet = true;
            }

            Vector2 my_P1;
            Vector2 my_P2;
            Vector2 my_dif;

            if (!preSet)
            {

                my_P1.x = curve.keys[i - 1].time;
                my_P1.y = curve.keys[i - 1].value;

                my_P2.x = curve.keys[i].time;
                my_P2.y = curve.keys[i].value;

                my_dif = my_P2 - my_P1;
                intTan = my_dif.y / my_dif.x;
            }


            if (!postSet)
            {
                my_P1.x = curve.keys[i].time;
                my_P1.y = curve.keys[i].value;
                my_P2.x = curve.keys[i + 1].time;
                my_P2.y = curve.keys[i + 1].value;

                my_dif = my_P2 - my_P1;
                outTan = my_dif.y / my_dif.x;

            }

            // The indexer returns a copy of the Keyframe, so the edited key has to be written back
            // with MoveKey.
            Keyframe myKey = curve[i];
            myKey.inTangent = intTan;
            myKey.outTangent = outTan;
            curve.MoveKey(i, myKey);
        }
    }

    private void HandleMainMenuState(MainMenuEvents.MainMenuState state, float time, Hashtable data)
    {
        
        // Every state starts from the cached start pose, so each branch sets only the values it
        // changes.
        Vector3 newPos = camStartPosition;
        Vector3 newRotation = camStartRotation;



        if (state == MainMenuEvents.MainMenuState.PressStart)
        {
            idleRotation = true;

            newPos = pressStartPosition.localPosition;

            newRotation = pressStartPosition.localEulerAngles;
        }
        else if (state == MainMenuEvents.MainMenuState.ChapterSelect)
        {
            // The press-start zoom tween is killed here so it stops driving the field of view.
            if (pressStartZoomTween != null)
            {
                pressStartZoomTween.Kill();
                pressStartZoomTween = null;
            }

            idleRotation = false;

            // Chapter select pulls the camera further back than level select, which uses -15, and
            // narrows the view from the 80 set in Awake.
            newPos.z = -25f;
            mainCamera.fieldOfView = 60f;
        }
        else if (state == MainMenuEvents.MainMenuState.LevelSelect)
        {
            if (pressStartZoomTween != null)
            {
                pressStartZoomTween.Kill();
                pressStartZoomTween = null;
            }

            idleRotation = false;

            newPos.z = -15f;
        }


        // A zero time snaps the camera into place. Otherwise the camera tweens, and the group is
        // rotated back to zero to undo any idle spin.
        if (time == 0)
        {
            camTransform.localPosition = newPos;
            camTransform.localEulerAngles = newRotation;
        }
        else
        {
            camTransform.DOLocalMove(newPos, time).SetEase(Ease.InOutSine);
            camTransform.DOLocalRotate(newRotation, time).SetEase(Ease.InOutSine);
            groupTransform.DOLocalRotate(Vector3.zero, time).SetEase(Ease.InOutSine);
        }
    }

    void PressStartZoom(float time = 10f)
    {
        float start = mainCamera.fieldOfView;
        // The view jumps 5 degrees tighter and then widens back over the given time, for example
        // from 80 to 75 and back to 80 over 10 seconds.
        mainCamera.fieldOfView = start - 5f;

        pressStartZoomTween = mainCamera.DOFieldOfView(start, time).SetEase(Ease.Linear);
    }

    void TransitionToLoadingScreen(float time = .8f)
    {
        mainCamera.DOFieldOfView(mainCamera.fieldOfView - 10f, time).SetEase(Ease.OutQuad);
    }

    // Update is called once per frame
    void Update()
    {
        if (idleRotation)
        {
            // idleRotationSpeed is in degrees per second around the group's y axis.
            groupTransform.Rotate(new Vector3(0f, idleRotationSpeed * Time.deltaTime, 0f));
        }
    }

    public float xPercentage
    {
        get
        {
            return currXPercentage;
        }
        set
        {
            currXPercentage = value;

            // Dividing by roomCount - 1 maps the last room to 1: with 5 rooms, an xPercentage of 2
            // evaluates the curve at 0.5.
            this.groupTransform.localPosition = new Vector3(0f, yPosCurve.Evaluate(currXPercentage / (this.roomCount - 1)), 0f);
        }
    }

    public float yPercentage
    {
        get
        {
            return currYPercentage;
        }
        set
        {
            currYPercentage = value;

            // Chapters are divided by chapterCount instead, so with 4 chapters a value of 2
            // evaluates at 0.5 and the last index, 3, at 0.75.
            this.groupTransform.localPosition = new Vector3(0f, chapterYPosCurve.Evaluate(currYPercentage / this.chapterCount), 0f);
        }
    }

    public float yPosition
    {
        get
        {
            return groupTransform.localPosition.y;
        }
        set
        {
            groupTransform.localPosition = new Vector3(0f, value, 0f);
        }
    }

    /// <summary>
    /// Uses the same mapping as xPercentage but returns the target height without moving the group.
    /// </summary>
    public float getLevelTargetPosition(float percentage)
    {
        return yPosCurve.Evaluate(percentage / (this.roomCount - 1));
    }

    public float getChapterTargetPosition(float percentage)
    {
        return chapterYPosCurve.Evaluate(percentage / this.chapterCount);
    }
}
