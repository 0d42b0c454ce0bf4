/*
 * Fills an image from empty to full over a set delay, then calls a callback once when the delay
 * has passed. Set must run before Run, because Update reads the image, delay and action that Set
 * stores. The component stays disabled except while running, so Update does no work when idle.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using MelvoVel.Foundation;

public class ModalTimer : MonoBehaviour
{
    public bool isActive
    {
        get { return isRunning; }
    }
    
    bool isRunning;
    float counter;
    float time;
    Action timeOutAction;
    Image timerImage;

    void Awake()
    {
        // Disabled until Run, so Update never reads an image that Set has not yet assigned.
        enabled = false;
    }

    public void Set(Image timerFillImage, float timeOutDelay, Action timeOutAction)
    {
        time = timeOutDelay;
        counter = 0f;
        this.timeOutAction = timeOutAction;
        timerImage = timerFillImage;
        timerImage.fillAmount = 0f;
        enabled = false;
    }

    public void Run()
    {
        enabled = true;
        isRunning = true;
    }

    public void Stop()
    {
        if (isRunning)
        {
            enabled = false;
            isRunning = false;
        }
    }

    void Update()
    {
        if (isRunning)
        {
            counter += Time.deltaTime;
            // Example: with time 2 and counter 0.5 the fill is 0.25; once counter exceeds time the
            // action fires once and the timer disables itself.
            if (counter <= time)
            {
                timerImage.fillAmount = counter / time;
            }
            else
            {
                isRunning = false;
                timeOutAction();
                enabled = false;
            }
        }
        else
        {
            enabled = false;
        }
    }
}
