/*
 * Starts each character 300 units below its placed position. ShowChar tweens it up to that spot
 * and HideChar moves it back down, each over 0.3 s with a sound effect.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{
    Vector3 posStart;
    Vector3 posAfter;
	// Use this for initialization
	void Start ()
    {
        // The position set in the scene is kept as the shown position.
        posAfter = transform.localPosition;
        posStart = new Vector3(posAfter.x, posAfter.y - 300f, posAfter.z);
        transform.localPosition = posStart;
    }

    public void ShowChar()
    {
        SoundManager.Instance.PlayEffect(enumSound.Get_Item);
        LeanTween.moveLocal(gameObject, posAfter, 0.3f);
    }

    public void HideChar()
    {
        SoundManager.Instance.PlayEffect(enumSound.Get_Item);
        LeanTween.moveLocal(gameObject, posStart, 0.3f);
    }
}
