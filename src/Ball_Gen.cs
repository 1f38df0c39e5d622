using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityScript.Lang;

// This code spawns random chips (1 to 54 numbers) at a random position form the set start posisiton given. (19/6/2015)	
public class Ball_Gen : MonoBehaviour
{
	
public GameObject SLOT;
public GameObject CROOKED;
public bool switcher = true;
public Text FromVal;
public Text ToVal;
public Text AVal;
public int AmountVal;
public Button StartButton;
public Button Reset;
public InputField AmountUI;
public InputField FromUI;
public InputField ToUI;

public int PrefabCount = 0;
public Vector3 starter;
public int PrefabLimit = 0;
public int FromInt = 0;
public int ToInt = 0;

    public GameObject ZERO;
	public GameObject[] prefabs;
	public UnityScript.Lang.Array nodesArray;
	
	/// <summary>
	/// Empty stored prefs fall back to 6 balls drawn from 1 to 56; otherwise the last saved
	/// settings are shown.
	/// </summary>
	void Start () {
	if(PlayerPrefs.GetString("AmountofBalls") == null || PlayerPrefs.GetString("AmountofBalls") == string.Empty)AVal.text = "6";else AVal.text = PlayerPrefs.GetString("AmountofBalls");
	if(PlayerPrefs.GetString("FromVal") == null || PlayerPrefs.GetString("FromVal") == string.Empty)FromVal.text = "1";else FromVal.text = PlayerPrefs.GetString("FromVal");
	if(PlayerPrefs.GetString("ToVal") == null || PlayerPrefs.GetString("ToVal") == string.Empty)ToVal.text = "56";else ToVal.text = PlayerPrefs.GetString("ToVal");
	
	Reset.interactable = false;
	}
	
	/// <summary>
	/// Order matters: blank fields are defaulted and saved before parsing, so the next Start shows
	/// what was used.
	/// </summary>
	public void spawnBingoBalls () // Function called in Input field 'Amount' to generate random algorthyms.
	{
	if(AVal.text == string.Empty)AVal.text = "6";
	if(FromVal.text == string.Empty)FromVal.text = "1";
	if(ToVal.text == string.Empty)ToVal.text = "56";
	
	PlayerPrefs.SetString("AmountofBalls" , AVal.text);
	PlayerPrefs.SetString("FromVal" , FromVal.text);
	PlayerPrefs.SetString("ToVal" , ToVal.text);
	
	StartButton.interactable = false;
	Reset.interactable = true;
	
	FromInt = UnityBuiltins.parseInt(FromVal.text);
	ToInt = UnityBuiltins.parseInt(ToVal.text);
	AmountVal = UnityBuiltins.parseInt(AVal.text);
	
	// From is clamped to 0..55 and To to 1..56, so the range is at most 57 chips including zero.
	if(FromInt <= 0){
	FromInt = 0;
	FromVal.text = "0";
	}
	
	if(ToInt <= 0){
	ToInt = 1;
	ToVal.text = "1";
	}
	if(FromInt >= 56){
	FromVal.text = "55";
	FromInt = 55;
	}
	if(ToInt >= 56){
	ToVal.text = "56";
	ToInt = 56;
	}
	
	// Only the displayed text is clamped to 1..12; AmountVal keeps the parsed value, and FINAL
	// PICK reads the text.
	if(AmountVal <= 1)AVal.text = "1";
	if(AmountVal >= 12)AVal.text = "12";
	
	// The chip count is inclusive, so From 5 and To 10 gives |5-10|+1 = 6 chips.
	PrefabLimit = Mathf.Abs(FromInt - ToInt) + 1;
	
	// The pool starts as a copy of the prefab list; a 0 chip is prepended or leading chips are
	// dropped so index 0 holds the lower of From and To.
	int Lowest = Mathf.Min(FromInt, ToInt);
	nodesArray = new UnityScript.Lang.Array(prefabs);
	
	if(FromInt == 0){	//inserts 0 to the array if 'From' input is set as 0.
	nodesArray.Unshift(ZERO);
	}
	
	// From 5 removes four entries, leaving the chip for 5 first.
	if(Lowest > 1){
	for(int d = 1; d < Lowest; d += 1){ // removes the selected amount of numbers from the array before the value of the first item in 'From' (or 'To' if lower) if the value is above 1.
	nodesArray.RemoveAt(0);
	     }
	}
	// Truncating to PrefabLimit keeps only the chips between From and To.
	nodesArray.length = PrefabLimit;
	
	FromUI.interactable = false;
	ToUI.interactable = false;
	AmountUI.interactable = false;
	
	// A chip spawns every 0.05 s until Update cancels the repeat at PrefabLimit.
	InvokeRepeating ("SpawnRandom", 0, 0.05f);
	StartCoroutine(popUp());
	
	// Runs after AVal is clamped so the slot reads the final amount.
	GameObject.Find("FINAL PICK").SendMessage("SetAmount");
	}
	
	public IEnumerator popUp (){ //Function that pops up slide switcher after 4 seconds when bingo chip generation has begun.
        yield return new WaitForSeconds (4);
        
        // The switcher flag lets the slot be created only once per scene load.
        if(switcher == true){
        switcher = false;
        GameObject Slot_Catcher = (GameObject)Instantiate(SLOT, new Vector3(0.05f,2.2f, 0), Quaternion.identity);
        Slot_Catcher.transform.parent = CROOKED.transform;
        }
	}
	
	void Update () {
	// A new spawn point is rolled each frame, so each chip appears at a different place.
	starter = new Vector3(Random.Range(-1.4f, 1.4f),Random.Range(-1.4f, 1.4f),0);  // makes chips pop up at a random position.
	
	if(PrefabCount >= PrefabLimit)CancelInvoke("SpawnRandom");
	}
	
	/// <summary>
	/// Each pick removes the chip from the pool, so no number is drawn twice.
	/// </summary>
	public GameObject SpawnRandom (){  
		int index = Random.Range(0, nodesArray.length);
		GameObject node = (GameObject)nodesArray[index];                 // Generates bingo chips from the array of prefabs applied to this code.
		nodesArray.RemoveAt(index);
		GameObject chip = (GameObject)Instantiate (node, starter, Quaternion.identity);
		PrefabCount++;
		return chip;
	}
}
