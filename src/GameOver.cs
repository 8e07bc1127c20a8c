/*
 * Hides its own GameObject 2.5 seconds after each activation.
 */
using UnityEngine;

public class GameOver : MonoBehaviour
{

	void OnEnable()
	{
		Invoke( "Hide", 2.5f );
	}

	void Hide()
    {
        gameObject.SetActive( false );
    }
}
