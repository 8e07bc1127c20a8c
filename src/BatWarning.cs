/*
 * Slides the object over ten seconds with LeanTween to its local position mirrored on the x axis,
 * starting from Start, then destroys it. mbMove makes any later Show call do nothing.
 */
using UnityEngine;

public class BatWarning : MonoBehaviour 
{
    private Vector3 posEnd;
    private bool mbMove;

    // Use this for initialization
    void Start()
    {        
        posEnd = new Vector3(this.transform.localPosition.x * (-1.0f), this.transform.localPosition.y, this.transform.localPosition.z);
        Show();
    }

    public void Show()
    {
        if (true == mbMove)
        {
            return;
        }
        mbMove = true;

        LeanTween.moveLocal(this.gameObject, posEnd, 10.0f).setOnComplete(RemoveSelf);
    }

    private void RemoveSelf()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
