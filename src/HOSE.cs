using UnityEngine;

//This code is applied to a 3D sprite of a hose. It makes the sprite slide horizontally (19/6/2015)
public class HOSE : MonoBehaviour {
private float pos;

void Start () {
	
}

/// <summary>
/// PingPong over 2.5 minus 1.25 keeps x between -1.25 and 1.25, covering it in 1.25 s.
/// </summary>
void Update () {
	pos += Time.deltaTime * 2;
	float newX = Mathf.PingPong(pos, 2.5f) - 1.25f;
	Vector3 localPosition = transform.localPosition;
	localPosition.x = newX;
	transform.localPosition = localPosition;
}
}
