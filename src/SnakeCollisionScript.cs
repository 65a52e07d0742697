using UnityEngine;

public class SnakeCollisionScript : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Only logs the contact; SnakeScript's own trigger handler ends the game.
	/// </summary>
	void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Player")
			Debug.Log("Self Hit");
	}
}
