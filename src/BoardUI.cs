/*
 * Turns the object every frame so its forward axis points at the main camera, doing nothing while
 * no main camera exists.
 */
using UnityEngine;


public class BoardUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Camera.main) {
            transform.LookAt(Camera.main.transform);
        }
    }
}
