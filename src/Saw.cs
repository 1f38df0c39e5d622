using UnityEngine;

//Saw code applied to saw collider.(19/6/2015)
public class Saw : MonoBehaviour {
	public GameObject explosion;
	
	public void Start () {	
	}
	
	/// <summary>
	/// Spins 180 degrees per second clockwise.
	/// </summary>
	public void Update () {
	transform.Rotate(0,0,-180 * Time.deltaTime);
	}

    /// <summary>
    /// Chips that hit the saw are destroyed and replaced by a short explosion that lasts 0.6 s.
    /// </summary>
    void OnTriggerEnter2D (Collider2D other){ 
	   if(other.transform.tag == "Chip"){    //if any other carachter is hit other than Chip, it will not destroy it.
		Destroy(other.gameObject);
		GameObject blast = (GameObject)Instantiate (explosion, other.transform.position, transform.rotation);
		Destroy (blast, 0.6f);
		}
	}
}
