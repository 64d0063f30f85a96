/*
 * Drives a brute model from its HurtLogic enemy. Update mirrors position and rotation, and once a
 * half-second hit flash has run out it chooses between the normal and the hurt model. The damage
 * and bad-reaction handlers registered in Start change the material of whichever model
 * CurrentGraphic points at, and play sounds through WorldScript. In the editor it also draws the
 * body radius and the sight cone, colored by whether the logic reports the brute seeing the
 * player.
 */
using System;
using UnityEngine;

public class BruteScript : MonoBehaviour
{
    [HideInInspector]
    public HurtLogic.Enemy Enemy;
    public WorldScript World { private get; set; }

    [SerializeField]
    private Material HurtTexture;
    [SerializeField]
    private Material TakeDamangeTexture;
    [SerializeField]
    private Material NormalTexture;
    [SerializeField]
    private Material HappyTexture;
    [SerializeField]
    private Material AngryTexture;
    [SerializeField]
    private Material HurtAngryTexture;
    [SerializeField]
    private GameObject Graphic;
    [SerializeField]
    private GameObject HurtGraphic;

    /// <summary>
    /// This is the model that material changes go to; Start points it at Graphic, and Update moves
    /// it to HurtGraphic once the brute is hurt.
    /// </summary>
    private GameObject CurrentGraphic;

    [SerializeField]
    private AudioSource AudioSource;

    /// <summary>
    /// Realtime moment at which the hit flash ends; float.MaxValue means no flash is pending.
    /// </summary>
    private float TakeDamageTime = float.MaxValue;

    public void OnDrawGizmos()
    {
        if (this.Enemy != null)
        {
            Gizmos.color = Color.white;
            Gizmos.DrawWireSphere(this.transform.position, this.Enemy.Radius * 0.01f);

            if (World.World.EnemyHandler.EnemyInformations[this.Enemy].SeeingPlayer)
            {
                Gizmos.color = Color.green;
            }
            else
            {
                Gizmos.color = Color.blue;
            }
            // The sight cone is drawn as a triangle joining the brute's position and the two
            // sight-limit points, converted from logic units by 0.01.
            var max = this.Enemy.GetSightPointMax();
            var min = this.Enemy.GetSightPointMin();

            Gizmos.DrawLine(this.transform.position + new Vector3(max.X * 0.01f, this.transform.position.y, max.Y * 0.01f),
                this.transform.position + new Vector3(min.X * 0.01f, this.transform.position.y, min.Y * 0.01f));
            Gizmos.DrawLine(this.transform.position + new Vector3(max.X * 0.01f, this.transform.position.y, max.Y * 0.01f),
                this.transform.position);

            Gizmos.DrawLine(this.transform.position + new Vector3(min.X * 0.01f, this.transform.position.y, min.Y * 0.01f),
                this.transform.position);
        }
    }

	// Use this for initialization
	void Start () {
        this.Enemy.DamageTakenCallback += Enemy_DamageTakenCallback;
        this.Enemy.ReactBadToViolence += Enemy_ReactBadToViolence;
        this.CurrentGraphic = Graphic;
        
	}

    void Enemy_ReactBadToViolence(HurtLogic.Character enemy)
    {
        // A hurt brute answers with spoken dialogue and the hurt-angry material; otherwise it only
        // turns to the angry material.
        if (this.Enemy.IsHurt())
        {
            this.World.PlayBadHitDialogue(AudioSource);
            this.CurrentGraphic.renderer.material = HurtAngryTexture;
        }
        else
        {
            this.CurrentGraphic.renderer.material = AngryTexture;
        }
    }

    void Enemy_DamageTakenCallback(HurtLogic.Character enemy)
    {
        this.CurrentGraphic.renderer.material = TakeDamangeTexture;
        // Realtime is used, so the 0.5 second flash ignores Time.timeScale.
        this.TakeDamageTime = Time.realtimeSinceStartup + 0.5f;
        this.World.PlayHitSound(AudioSource);
    }
	
	// Update is called once per frame
	void Update () {
        var pos = this.transform.position;
        pos.x = this.Enemy.Position.X * 0.01f;
        pos.z = this.Enemy.Position.Y * 0.01f;

        this.transform.rotation = Quaternion.AngleAxis(this.Enemy.Rotation * 180 / (float)System.Math.PI + 90, Vector3.down);
        this.transform.position = pos;

        if (this.TakeDamageTime < Time.realtimeSinceStartup)
        {
            // Resetting the timer to float.MaxValue makes the swap below run once per hit.
            TakeDamageTime = float.MaxValue;

            // A hurt brute swaps to the hurt model with the hurt material; otherwise it returns to
            // the normal model with the happy material.
            if (this.Enemy.IsHurt())
            {
                this.CurrentGraphic = HurtGraphic;
                this.CurrentGraphic.renderer.material = HurtTexture;

                HurtGraphic.SetActive(true);
                Graphic.SetActive(false);
            }
            else
            {
                this.CurrentGraphic = Graphic;
                this.CurrentGraphic.renderer.material = HappyTexture;

                HurtGraphic.SetActive(false);
                Graphic.SetActive(true);
            }
        }
	}
}
