/*
 * Shakes the object's local position randomly around its Awake position, stepping every 0.01 s
 * until the shake time runs out, then restores that position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public float shake = 0.0f;
	public float shakeAmount = 0.1f;
	public float decreaseFactor = 1.0f;

	Vector3 originalPos;

	void Awake() {
	
		originalPos = transform.localPosition;
	}

	public void StartShake( float _time )
	{
		shake = _time;
        CancelInvoke("Shake");
        InvokeRepeating("Shake", 0.0f, 0.01f);
    }

    void Shake() {
		if (shake > 0) {
			transform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
			shake -= Time.deltaTime * decreaseFactor;
		} else {
			shake = 0.0f;
			transform.localPosition = originalPos;

			CancelInvoke("Shake");
		}
	}
}
