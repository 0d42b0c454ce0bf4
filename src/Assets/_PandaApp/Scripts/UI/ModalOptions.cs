/*
 * Holds the settings for one modal as a single shared instance: GetSharedInstance creates it once
 * and resets it on every call, so a reference kept from an earlier call also sees its fields
 * cleared.
 */
using UnityEngine;

public class ModalOptions
{
    static ModalOptions self;
    
    public ButtonOptions buttonOptions;
    public float overlayAlpha;
    public string title;
    public string body;
    public ModalManager.Icon icon;
    public Color iconColor = Color.white;
    public bool animation = true;
    public float timeToClose;

    public static ModalOptions GetSharedInstance()
    {
        if (self == null)
            self = new ModalOptions();
        self.Reset();
        return self;
    }

    public void Reset()
    {
        title = null;
        body = null;
        icon = ModalManager.Icon.None;
        animation = true;
        timeToClose = 0f;
        buttonOptions = null;
        // Opacity restored on each reset; an instance made with new and never reset keeps 0 here.
        overlayAlpha = 0.75f;
        iconColor = Color.white;
    }
}
