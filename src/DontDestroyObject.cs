/*
 * Keeps the first instance alive across scene loads and destroys later duplicates.
 */
using UnityEngine;

public class DontDestroyObject: MonoBehaviour{
	private static DontDestroyObject _instance;
	void Awake () {
		if (!_instance) {
			_instance = this;
		} else {
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
}
