using UnityEngine;

/// <summary>
/// Removes its object 0.45 s after creation.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        Destroy(gameObject, 0.45f);
    }
}
