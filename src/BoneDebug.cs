/*
 * Draws scene-view gizmo lines along the transform hierarchy under this object to show its
 * skeleton.
 */
using UnityEngine;

public class BoneDebug : MonoBehaviour {

    void drawbone(Transform t) {
        foreach (Transform t1 in t) {
            float s = 0.05f;
            Vector3 x_vec = new Vector3(s, 0, 0);
            Vector3 y_vec = new Vector3(0, s, 0);
            Vector3 z_vec = new Vector3(0, 0, s);
            x_vec = t1.rotation * x_vec;
            y_vec = t1.rotation * y_vec;
            z_vec = t1.rotation * z_vec;
            // Draws only the middle 80% of each parent-to-child segment, so small gaps mark where
            // bones meet.
            Gizmos.DrawLine(
                (t.position) * 0.1f + (t1.position) * 0.9f,
                (t.position) * 0.9f + (t1.position) * 0.1f);
            // Recursion gives every descendant a segment to its parent, however deep the
            // hierarchy.
            drawbone(t1);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnDrawGizmos() {
        drawbone(transform);
    }
}
