using UnityEngine;

/// <summary>
/// Base of every popup: Open scales it in from zero, Close scales it out and destroys it.
/// </summary>
public class Popup : MonoBehaviour
{
    private const float TIME_SCALE = 0.2f;

    public void Open()
    {
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, TIME_SCALE);
    }

    public void Close()
    {
        LeanTween.scale(gameObject, Vector3.zero, TIME_SCALE).setOnComplete(() => { Destroy(gameObject); });
    }
}
