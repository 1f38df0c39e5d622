using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using UnityScript.Lang;
using UnityEngine.UI;

//This code is pplied to the slot that picks the winning Bingo numbers that has been randomly generated (19/6/2015)
public class FINALPICK : MonoBehaviour {
public UnityScript.Lang.Array colliders = new UnityScript.Lang.Array();
public GameObject fireworks;
public bool onOff = true;	//boolean to switch between on trigger state for a short period of time.
public Image PlayAgain;
public Button PlayAgainBut;
public Text PlayAgainText;

public Button StartBut;
public Button ResetBut;

public Image Board;
public Image Blue;
public Text WinningComboText;

public GameObject exit;
/// <summary>
/// counter starts at 1, so exactly AmountToPick chips are caught before the else branch runs.
/// </summary>
public int counter = 1;

public Text staticAmount;	// Uses the value set in 'Amount' Input Field and sets its value to AmountToPick. (from Ball_Gen script)
public int AmountToPick;

public UnityScript.Lang.Array stringer = new UnityScript.Lang.Array();	//holds the winning numbers with everything but digits removed.

public void SetAmount (){
AmountToPick = UnityBuiltins.parseInt(staticAmount.text);
}

/// <summary>
/// Once the quota is met, any further chip is destroyed and starts the end screen.
/// </summary>
void OnTriggerEnter2D (Collider2D other){ 
	if(counter <= AmountToPick){ 			// Displays end screen when the number of chips entered the slot are equal to what is set in 'AmountToPick'.
	    if(other.transform.tag == "Chip"){
	    counter++;
		colliders.Add(other.gameObject);
		// Caught chips are moved to the exit and pushed right and down to leave the slot.
		other.gameObject.transform.position = exit.transform.position;
		other.gameObject.transform.localScale = new Vector3(0.045f, 0.045f, 1);
		Vector2 velocity = other.gameObject.GetComponent<Rigidbody2D>().velocity;
		velocity.x = 20;
		velocity.y = -2;
		other.gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
		
	    }
	}
	else{
	Destroy(other.gameObject);
	StartCoroutine(EndScreen());
	}
}

void Update (){

}

	public IEnumerator EndScreen (){
	// onOff makes the end screen run once even though every extra chip triggers it.
	if(onOff == true){		//on trigger state for a short period of time.
	onOff = false;
	foreach (GameObject winner in colliders){
 	// A chip named "Chip 23" gives "23".
 	stringer.Add(Regex.Replace(winner.transform.name, "[^0-9]", string.Empty));  // keeps only the digits of each winning chip's name.
	}
	WinningComboText.text = stringer.ToString();
	
	// The delay lets the last caught chip clear the slot before fireworks show.
	yield return new WaitForSeconds (0.8f);		// waits for 0.8 seconds after picking slot has picked the amount of chips in 'AmountToPick value'
	GameObject firework = (GameObject)Instantiate (fireworks, new Vector3(0,0,0), transform.rotation);  //and instantiates firework.
	Destroy (firework, 2.2f);
	
	PlayAgain.enabled = true;				// activates gui screen display.
	PlayAgainBut.enabled = true;
	PlayAgainText.enabled = true;
	StartBut.interactable = false;
	ResetBut.interactable = false;
	
	Board.enabled = true;
	Blue.enabled = true;
	WinningComboText.enabled = true;
	
    } // end of on state trigger.		
	}   //end of endscreen function.

	/// <summary>
	/// Reloads scene 1 for a fresh draw; scene 0 is the menu.
	/// </summary>
	public void PLAYNOW (){
	Application.LoadLevel(1);
	}

	public void LOADMENU (){
	Application.LoadLevel(0);
	}
}
