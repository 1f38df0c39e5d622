// Infintie linear rotation code
using UnityEngine;

//Code aplied to main wheel in bingo scene. (On-Z Rotation) (19/6/2015)
public class Infinite_Rotate : MonoBehaviour {

	public void Start () {
		
	}
	
	/// <summary>
	/// Turns 120 degrees per second clockwise, one turn every 3 seconds.
	/// </summary>
	public void Update () {
	transform.Rotate(0,0,-180 * Time.deltaTime/1.5f);		// which axis you want to rotate?
	}
}
