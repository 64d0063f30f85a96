using System;
using UnityEngine;

public class PressStartScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Sin gives -1..1, so adding 2 makes the scale pulse between 1 and 3.
        this.transform.localScale = new Vector3((float)Math.Sin(Time.realtimeSinceStartup * 5) + 2, (float)Math.Sin(Time.realtimeSinceStartup * 5) + 2, (float)Math.Sin(Time.realtimeSinceStartup * 5) + 2);
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Application.LoadLevel("Game");
        }
	}
}
