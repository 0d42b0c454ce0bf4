using UnityEngine;
using MelvoVel.Foundation;

/// <summary>
/// UiViewChanger class is used to set UI views.
/// </summary>
public class UiViewChanger : MonoBehaviour
{
    [SerializeField]
    bool transition = false;
    [SerializeField]
    UiSceneView target;

    public void ChangeView()
    {
        if (UiManager.eligibleForClick)
        {
            UiManager.eligibleForClick = false;

            SoundManager.Play(SoundName.Button);
            UiManager.ChangeView(target, transition);
        }
    }
}
