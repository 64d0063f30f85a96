/*
 * Editor helper that draws a red vertical line from height 10 to -10 through the object's x and z.
 * When a physics raycast built from those two points hits a collider, it also marks the hit with a
 * small sphere.
 */
using UnityEngine;

public class CharacterScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(
            new Vector3(transform.position.x, 10, transform.position.z),
            new Vector3(transform.position.x, -10, transform.position.z));
        {
            var ray = new Ray(
                new Vector3(transform.position.x, 10, transform.position.z),
                new Vector3(transform.position.x, -10, transform.position.z));

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Gizmos.DrawSphere(hit.point - transform.position, 0.05f);
            }
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
