/*
 * Mirrors a panda's HurtLogic enemy onto its model each frame and adds two visual rules. The panda
 * shows a happy material while the player is within HappyDistance. After being hit, it shows the
 * dead material for half a second, then switches to the dead model if the logic reports it hurt.
 * The hit handling and its sound come from the DamageTakenCallback registered in Start.
 */
using UnityEngine;

public class PandaScript : MonoBehaviour
{
    [HideInInspector]
    public HurtLogic.Enemy Enemy;
    public WorldScript World { private get; set; }

    [SerializeField]
    private Material NormalTexture;
    [SerializeField]
    private Material HappyTexture;
    [SerializeField]
    private Material DeadTexture;
    [SerializeField]
    private GameObject Graphic;
    [SerializeField]
    private GameObject DeadGraphic;
    /// <summary>
    /// Measured in Unity units between the player's and the panda's transforms.
    /// </summary>
    [SerializeField]
    private float HappyDistance = 20.0f;

    [SerializeField]
    private AudioSource AudioSource;

    private float TakeDamageTime = float.MaxValue;

    public void OnDrawGizmos()
    {
        if (this.Enemy != null)
        {
            Gizmos.DrawWireSphere(this.transform.position, this.Enemy.Radius * 0.01f);
        }
    }

    // Use this for initialization
    void Start()
    {
        this.Enemy.DamageTakenCallback += Enemy_DamageTakenCallback;
    }

    void Enemy_DamageTakenCallback(HurtLogic.Character obj)
    {
        Graphic.renderer.material = DeadTexture;
        this.TakeDamageTime = Time.realtimeSinceStartup + 0.5f;
        World.PlayHitPandaSound(AudioSource);
    }

    // Update is called once per frame
    void Update()
    {
        var pos = this.transform.position;
        pos.x = this.Enemy.Position.X * 0.01f;
        pos.z = this.Enemy.Position.Y * 0.01f;

        this.transform.rotation = Quaternion.AngleAxis(this.Enemy.Rotation * 180 / (float)System.Math.PI + 90, Vector3.down);

        this.transform.position = pos;

        // Each branch also checks the current material, so the mood only changes between normal
        // and happy, and once the dead material is set neither branch matches. At exactly
        // HappyDistance nothing changes.
        if (Vector3.Distance(World.PlayerScript().transform.position, this.transform.position) < HappyDistance && this.Graphic.renderer.sharedMaterial == this.NormalTexture)
        {
            this.Graphic.renderer.material = HappyTexture;
        }
        else if (Vector3.Distance(World.PlayerScript().transform.position, this.transform.position) > HappyDistance && this.Graphic.renderer.sharedMaterial == this.HappyTexture)
        {
            this.Graphic.renderer.material = NormalTexture;
        }

        if (TakeDamageTime < Time.realtimeSinceStartup)
        {
            // Cleared so that the model swap below happens once per hit.
            TakeDamageTime = float.MaxValue;

            if (this.Enemy.IsHurt())
            {
                this.DeadGraphic.SetActive(true);
                Graphic.SetActive(false);
            }
            else
            {
                this.DeadGraphic.SetActive(false);
                Graphic.SetActive(true);
            }
        }
    }
}
