/*
 * Button handlers that load scene index 1 or quit the application.
 */
using UnityEngine;

//Menu button listeners.(19/6/2015)
public class MenuListener : MonoBehaviour {
	public void Play(){
		Application.LoadLevel(1);
	}
	
	public void Exit(){
		Application.Quit();
	}

}
