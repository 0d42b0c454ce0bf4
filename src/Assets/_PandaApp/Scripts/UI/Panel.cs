/*
 * Opens and closes a UI panel by moving the main camera between configured positions and switching
 * groups of objects on or off at the start and end of each move. Open does nothing unless
 * UiManager.eligibleForClick is set, and it clears that flag until OnOpenFinish or OnCloseFinish
 * sets it again, which blocks further clicks during the transition. A static field holds the most
 * recently opened panel, and any panel's Close resets it to null. Subclasses can override each
 * stage hook to add behaviour.
 */
using System;
using MelvoVel.Foundation;
using UnityEngine;

public class Panel : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    [SerializeField] protected float transitionTime;
    [SerializeField] protected Vector3 start;
    [SerializeField] protected Vector3 end;
    [SerializeField] protected Vector3 home;
    [SerializeField] protected GameObject[] objectsToHideOnOpen;
    [SerializeField] protected GameObject[] objectsToHideOnOpenFinish;
    [SerializeField] protected GameObject[] objectsToHideOnClose;
    [SerializeField] protected GameObject[] objectsToHideOnCloseFinish;
    [SerializeField] protected GameObject[] objectsToShowOnOpen;
    [SerializeField] protected GameObject[] objectsToShowOnOpenFinish;
    [SerializeField] protected GameObject[] objectsToShowOnClose;
    [SerializeField] protected GameObject[] objectsToShowOnCloseFinish;
    [SerializeField] protected bool transition = true;
    protected Transform mainCam;
    private bool init;
    private static Panel current;
    private int total;
    [SerializeField] private bool isOpen;

    protected virtual void Start()
    {
        // Hides the panel at startup unless an Open call has already set init before Start runs.
        if (!init)
            panel.SetActive(false);
    }

    public static Panel GetCurrentPanel()
    {
        return current;
    }
    
    public bool IsOpen()
    {
        return isOpen;
    }

    public virtual void Open()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;

            if (!GameManager.FirstTutorialWasPlayed())
                GameManager.SetFirstTutorial();

            // Flips init on every call, so it is true after the first, third and later
            // odd-numbered opens; only Start reads it.
            init = !init ? true : false;
            panel.SetActive(true);
            current = this;
            OnOpenStart();
            SoundManager.Play(SoundName.Button);

            // With transition on, Helper.Animate drives the camera through Vector3.Lerp(start,
            // end, t) and also receives OnOpenFinish; with it off, OnOpenFinish runs at once and
            // the camera does not move.
            if (transition)
            {
                mainCam = Camera.main.transform;
                Helper.Animate(this, transitionTime, t => mainCam.position = Vector3.Lerp(start, end, t), OnOpenFinish);
            }
            else
                OnOpenFinish();
        }
    }

    void SetObjectsActive(GameObject[] objs, bool active)
    {
        // Every array must be non-null with no null elements, because each element is switched on
        // or off directly.
        total = objs.Length;

        for (int i = 0; i < total; i++)
            objs[i].SetActive(active);
    }

    public virtual void OnOpenStart()
    {
        SetObjectsActive(objectsToHideOnOpen, false);
        SetObjectsActive(objectsToShowOnOpen, true);
    }

    public virtual void OnCloseStart()
    {
        SetObjectsActive(objectsToHideOnClose, false);
        SetObjectsActive(objectsToShowOnClose, true);
    }

    public virtual void OnOpenFinish()
    {
        UiManager.eligibleForClick = true;
        isOpen = true;

        SetObjectsActive(objectsToHideOnOpenFinish, false);
        SetObjectsActive(objectsToShowOnOpenFinish, true);
    }

    /// <summary>
    /// Unlike OnOpenFinish, this leaves isOpen alone, since Close already cleared it before the
    /// animation started.
    /// </summary>
    public virtual void OnCloseFinish()
    {
        UiManager.eligibleForClick = true;
        panel.SetActive(false);

        SetObjectsActive(objectsToHideOnCloseFinish, false);
        SetObjectsActive(objectsToShowOnCloseFinish, true);
    }

    /// <summary>
    /// Shows or hides the panel at once, with no camera move, stage hooks, sound or change to the
    /// click flag.
    /// </summary>
    public virtual void SetActive(bool value)
    {
        isOpen = value;
        panel.SetActive(value);
    }
    
    /// <summary>
    /// Unlike Open, Close neither checks nor clears eligibleForClick, and the camera moves from end
    /// to home rather than back to start.
    /// </summary>
    public virtual void Close()
    {
        isOpen = false;
        OnCloseStart();
        current = null;

        // A panel whose GameObject is named gameplay_panel closes without the button sound.
        if (!name.Equals("gameplay_panel"))
            SoundManager.Play(SoundName.Button);

        if (transition)
        {
            mainCam = Camera.main.transform;
            Helper.Animate(this, transitionTime, t => mainCam.position = Vector3.Lerp(end, home, t), OnCloseFinish);
        }
        else
            OnCloseFinish();
    }
}
