using UnityEngine;

public class Ruby : MonoBehaviour
{
    public static Vector3 rubyInitialPosition = new Vector3(0, 0.45f, 0);
    public Rigidbody2D rb;

    /// <summary>
    /// To activate.
    /// </summary>
    /// <param name="value"></param>
    public void SetActive(bool value)
    {
        ResetRuby();
        gameObject.SetActive(value);
    }

    /// <summary>
    /// Is Activated.
    /// </summary>
    /// <returns></returns>
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Platform recyled listesi içerisindeki yeniden atanabilir bir platform tekrar aktif edilmek istendiğinde çağırılır.
    /// Platform tüm parent objelerden bağımsız olması için paltform insancelerinin içinde uygun bir parent obje olacaktın. 
    /// Onun içerisinde bu metot çağırılmalı. Varsa tüm dinamik değişebilecek özellikler burada sıfırlanır.
    /// </summary>
    public void ResetRuby()
    {
        transform.localPosition = rubyInitialPosition;
        rb.isKinematic = true;
    }

    /// <summary>
    /// Is kinematic is false and gravity equation.
    /// </summary>
    public void FallDown()
    {
        rb.isKinematic = false;
    }

    /// <summary>
    /// The ruby is deactivated when it collides with an object on layer 11.
    /// </summary>
    /// <param name="other">Collision object characteristics</param>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 11)
        {
            SetActive(false);
        }
    }

    /// <summary>
    /// After platfrom is settled, min one or max one coin is created randomly on the middle of platform randomly.
    /// </summary>
    /// <returns></returns>
    public static bool IsRubyTime()
    {
        if (Random.Range(0, 2) == 1)
        {
            return true;
        }
        return false;
    }
}
