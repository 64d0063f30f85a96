/*
 * Keeps a boss model in step with its HurtLogic enemy. Each frame it copies the logic position and
 * rotation onto the transform and picks a height from the boss's current state. Handlers
 * registered in Start swap materials and play audio through WorldScript when the enemy is hit or
 * reacts to violence.
 */
using UnityEngine;

public class BossScript : MonoBehaviour
{
    [HideInInspector]
    public HurtLogic.Enemy Enemy;
    public WorldScript World { private get; set; }

    [SerializeField]
    private Material BoredTexture;
    [SerializeField]
    private Material DeadTexture;
    [SerializeField]
    private Material NormalTexture;
    [SerializeField]
    private Material AngryTexture;
    [SerializeField]
    private AudioSource AudioSource;
    [SerializeField]
    private GameObject Graphic;

    private float TakeDamageTime = float.MaxValue;

    public void OnDrawGizmos()
    {
        if (this.Enemy != null)
        {
            Gizmos.DrawWireSphere(this.transform.position, this.Enemy.Radius * 0.01f);
        }
    }

	// Use this for initialization
	void Start () {
        // Enemy and World must already be set when Start runs, and WorldScript sets both right
        // after instantiating the prefab.
        this.Enemy.DamageTakenCallback += Enemy_DamageTakenCallback;
        this.Enemy.ReactBadToViolence += Enemy_ReactBadToViolence;
	}

    void Enemy_ReactBadToViolence(HurtLogic.Character obj)
    {
        World.PlayKingDialogue(AudioSource);
        Graphic.renderer.material = AngryTexture;
    }

    void Enemy_DamageTakenCallback(HurtLogic.Character obj)
    {
        // Only a hurt boss switches to the dead material; the hit sound plays either way.
        if (this.Enemy.IsHurt())
        {
            Graphic.renderer.material = DeadTexture;
        }
        World.PlayHitSound(AudioSource);
    }
	
	// Update is called once per frame
	void Update () {
        var pos = this.transform.position;
        pos.x = this.Enemy.Position.X * 0.01f;
        pos.z = this.Enemy.Position.Y * 0.01f;
        // The boss sits higher while its logic is in the throne-sitting state.
        if (this.Enemy.StateMachine.CurrentState is HurtLogic.EnemyComponents.Boss_SitOnThroneState)
        {
            pos.y = 0.3414494f;
        }
        else
        {
            pos.y = 0.1161921f;
        }
        
        // Logic rotation is in radians and becomes degrees about the down axis plus 90, e.g. π/2
        // gives 180 degrees.
        this.transform.rotation = Quaternion.AngleAxis(this.Enemy.Rotation * 180 / (float)System.Math.PI + 90, Vector3.down);
        this.transform.position = pos;
	}
}
