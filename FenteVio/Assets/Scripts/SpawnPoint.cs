/*
 * Marks a spawn position for the level exporter and draws it in the editor as a sphere of radius
 * 0.15, colored by character type.
 */
using UnityEngine;
using HurtLogic;

public class SpawnPoint : MonoBehaviour {

    public CharacterType Type;

    public void OnDrawGizmos()
    {
        // A type not listed here keeps whatever gizmo color was set last.
        switch (Type)
        {
            case CharacterType.Player:
                Gizmos.color = Color.blue;
                break;
            case CharacterType.Boss:
                Gizmos.color = Color.red;
                break;
            case CharacterType.Brute:
                Gizmos.color = Color.magenta;
                break;
            case CharacterType.Panda:
                Gizmos.color = Color.green;
                break;
        }
        Gizmos.DrawSphere(this.transform.position, 0.15f);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
