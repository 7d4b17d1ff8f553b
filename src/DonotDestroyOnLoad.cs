/*
 * Keeps the first instance alive across scene loads and destroys the GameObject of any later
 * duplicate.
 */
using UnityEngine;

public class DonotDestroyOnLoad : MonoBehaviour
{
 
	public static DonotDestroyOnLoad instance;

	void Awake()
	{
        if (instance == null) 
        {
            instance = this;
        }
		else if (instance != this)
		{
			Destroy(gameObject);
		}
		
		DontDestroyOnLoad(gameObject);
	}
}
