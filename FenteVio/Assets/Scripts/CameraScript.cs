/*
 * Each frame places the camera at an offset from the spawned player, aims it at the player, and
 * tints a screen overlay red by the player's damage fraction.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    [SerializeField]
    private WorldScript World;

    [SerializeField]
    private GameObject RedTintScreen;

    private float CurrentRedAlpha;

    [SerializeField]
    private Vector3 CameraOffset = new Vector3(0.5f, 0.3f, 1);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        var player = World.PlayerScript();

        // CameraOffset.z scales both parts, so with the default (0.5, 0.3, 1) the camera sits 0.5
        // along the player's forward and 0.3 along its up.
        var offset = player.transform.position + player.transform.forward * CameraOffset.x * CameraOffset.z + player.transform.up * CameraOffset.y * CameraOffset.z;
        this.transform.position = offset;

        this.transform.LookAt(player.transform);

        UpdateRedTint(player);
	}

    private void UpdateRedTint(PlayerScript player)
    {
        var damageProcent = player.GetDamageProcent();

        if (damageProcent != 0)
        {
            // The damage fraction is the alpha, so 0.3 gives red at 30% alpha.
            var color = new Color(1, 0, 0, damageProcent);
            RedTintScreen.renderer.material.SetColor("_Color", color);
        }
    }
}
