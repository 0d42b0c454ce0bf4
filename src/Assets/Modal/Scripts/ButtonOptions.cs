/*
 * Holds the callbacks and labels for a modal's buttons in one shared, reusable object.
 */
using System;
using UnityEngine;

public class ButtonOptions
{
    private static ButtonOptions self;

    public Action positiveButtonAction;
    public Action negativeButtonAction;
    public Action neutralButtonAction;
    public Action iconAction;
    public Action fbButtonAction;
    
    public string positiveButtonText;
    public string negativeButtonText;
    public string neutralButtonText;
    public string fbButtonText;

    /// <summary>
    /// Every call resets the single instance, so options a previous caller filled in are cleared;
    /// callers set their values after getting it.
    /// </summary>
    public static ButtonOptions GetSharedInstance()
    {
        if (self == null) self = new ButtonOptions();
        self.Reset();
        return self;
    }

    public void Reset()
    {
        positiveButtonAction = null;
        negativeButtonAction = null;
        neutralButtonAction = null;
        iconAction = null;
        fbButtonAction = null;
        positiveButtonText = null;
        negativeButtonText = null;
        neutralButtonText = null;
        fbButtonText = null;
    }
}
