using UnityEngine;
using UnityScript.Lang;

// This code collides the colliders from the left side of the bingo wheel to the right side and changes their 
//position and scale.(19/6/2015)
public class Ball_Selector : MonoBehaviour
{
public GameObject pipe;
public int PrefabCount = 0;
public int PrefabLimit = 0;
public float rnd;

	/// <summary>
	/// The list is static, so it is shared by every selector and survives scene reloads.
	/// </summary>
	[System.NonSerialized]
	public static UnityScript.Lang.Array colliders = new UnityScript.Lang.Array();									// adds collided chips in array
	
	/// <summary>
	/// The x offset is rolled each frame so caught chips spread out under the pipe.
	/// </summary>
	void Update () {
	rnd = Random.Range(-1.2f, 1.2f);						// small x position to the chips on the right after collision. (random).
	}

	/// <summary>
	/// Only chips are moved; they shrink and drop just below the pipe.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other){			// called when collision has occurred.
	if(other.transform.tag == "Chip"){
	colliders.Add(other.gameObject);
	other.gameObject.transform.position = new Vector3(pipe.transform.position.x + rnd, pipe.transform.position.y -0.5f, pipe.transform.position.z);
	other.gameObject.transform.localScale = new Vector3(0.015f, 0.015f, 1);
	}
	}
	
	/// <summary>
	/// Removing the picked entry means each collected chip is emitted at most once.
	/// </summary>
	public GameObject SpawnRandom (){									// spawns a random chip from 'colliders' at the pipe.
		int index = Random.Range(0, colliders.length);
		GameObject node = (GameObject)colliders[index];                
		colliders.RemoveAt(index);
		GameObject chip = (GameObject)Instantiate (node, pipe.transform.position, Quaternion.identity);
		PrefabCount++;
		return chip;
	}
}
