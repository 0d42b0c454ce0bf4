/*
 * Shows a spinning loader with a text label whose trailing dots cycle every two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoaderBox : MonoBehaviour
{
    [SerializeField] GameObject modal;
    [SerializeField] Image loaderImage;
    [SerializeField] Text loaderText;
    [SerializeField] float speed;

    bool active = false;
    float counter = 0;
    string[] texts = { "WORKING", "WORKING.", "WORKING..", "WORKING..." };

    /// <summary>
    /// Update stays off until SetActive(true) turns the component on.
    /// </summary>
    void Awake()
    {
        enabled = false;
    }

    public void SetText(string text)
    {
        this.texts[0] = text;
        this.texts[1] = text + ".";
        this.texts[2] = text + "..";
        this.texts[3] = text + "...";
    }

    void Update()
    {
        if (active) loaderImage.transform.Rotate(new Vector3(0, 0, Time.deltaTime * speed));

        counter += Time.deltaTime;
        // counter wraps back to zero at 2 seconds.
        if (((int)counter) >= 2) counter = 0;

        TextAnimation(counter);
    }

    void TextAnimation(float value)
    {
        // Doubling maps 0–2 seconds onto indices 0–3, so each text lasts half a second; e.g.
        // counter 1.3 gives index 2.
        value = value * 2;
        loaderText.text = texts[(int)value];
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
        modal.SetActive(value);
        
        enabled = value;
        active = value;
        
        // Rotation and timer are reset so each showing starts from the same frame.
        loaderImage.transform.localRotation = Quaternion.Euler(Vector3.zero);
        counter = 0;
    }
}
