/*
 * Bridges Unity input and the HurtLogic player. Each frame it forwards key presses and releases to
 * HurtInput, turns the player with horizontal mouse movement, and copies the logic position onto
 * the transform. Its two fists raise HitBody, which is passed on as a left or right hit on the
 * struck enemy. Player must be assigned before Start runs, and WorldScript does that right after
 * instantiating the prefab.
 */
using UnityEngine;
using System;

public class PlayerScript : MonoBehaviour
{
    public HurtLogic.Player Player { get; set; }

    [SerializeField]
    private FistScript FistLeft;
    [SerializeField]
    private FistScript FistRight;

	// Use this for initialization
	void Start () {
        // Locks and hides the cursor for mouse-look turning.
        Screen.lockCursor = true;
        Screen.showCursor = false;
        this.Player.DamageTakenCallback += Player_DamageTakenCallback;

        // Fists are optional, and a missing one simply gets no handler.
        if (this.FistLeft != null)
        {
            this.FistLeft.HitBody += FistLeft_HitBody;
        }

        if (this.FistRight != null)
        {
            this.FistRight.HitBody += FistRight_HitBody;
        }
	}

    void Player_DamageTakenCallback(HurtLogic.Character obj)
    {
    }

    void FistRight_HitBody(HurtLogic.Enemy enemy)
    {
        this.Player.HitRight(enemy);
    }

    void FistLeft_HitBody(HurtLogic.Enemy enemy)
    {
        this.Player.HitLeft(enemy);
    }

    public void OnDrawGizmos()
    {
        if (Player != null)
        {
            Gizmos.DrawWireSphere(this.transform.position, this.Player.Radius * 0.01f);
        }
    }

    public float GetDamageProcent()
    {
        // Fraction of the damage limit already taken, e.g. 30 of 100 gives 0.3; WorldScript treats
        // 1 or more as death.
        return (float)this.Player.DamangeTaken / this.Player.DamangeLimit;
    }
	
	// Update is called once per frame
	void Update () {
        // Each key is checked for a press first, so a release is forwarded only in a frame without
        // a new press of the same key.
        if (Input.GetKeyDown(KeyCode.W))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.W);
        }
        else if (Input.GetKeyUp(KeyCode.W))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.W);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.A);
        }
        else if (Input.GetKeyUp(KeyCode.A))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.A);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.S);
        }
        else if (Input.GetKeyUp(KeyCode.S))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.S);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.D);
        }
        else if (Input.GetKeyUp(KeyCode.D))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.D);
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.P);
        }
        else if (Input.GetKeyUp(KeyCode.P))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.P);
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.Space);
        }
        else if (Input.GetKeyUp(KeyCode.Space))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.Space);
        }

        // Q and E are forwarded as the logic's LeftMouseButton and RightMouseButton keys.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.LeftMouseButton);
        }
        else if (Input.GetKeyUp(KeyCode.Q))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.LeftMouseButton);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            HurtLogic.HurtInput.InvokePress(HurtLogic.Key.RightMouseButton);
        }
        else if (Input.GetKeyUp(KeyCode.E))
        {
            HurtLogic.HurtInput.InvokeRelease(HurtLogic.Key.RightMouseButton);
        }

        var pos = this.transform.position;
        // There are 100 logic units per Unity unit, and logic Y maps to Unity z; the height stays
        // as the prefab set it.
        pos.x = this.Player.Position.X * 0.01f;
        pos.z = this.Player.Position.Y * 0.01f;
        this.transform.position = pos;

        // Mouse X is scaled by -0.05 and added to the logic rotation in radians, e.g. an axis
        // value of 2 turns the player by -0.1. Unlike the enemy scripts, no 90 degree offset is
        // added when converting to the transform.
        this.Player.SetRotation(this.Player.Rotation + Input.GetAxis("Mouse X") * -0.05f);
        this.transform.rotation = Quaternion.AngleAxis(this.Player.Rotation * 180 / (float)Math.PI, Vector3.down);
	}
}
