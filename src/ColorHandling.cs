/*
 * Cycles the renderer's material colour through red, green and yellow once a second, starting one
 * second after Start.
 */
using UnityEngine;

public class ColorHandling : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating("ColorChange",1f,1f);
	}

	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Any colour other than red or green, including the starting colour, goes back to red.
	/// </summary>
	void ColorChange(){
		if(gameObject.GetComponent<Renderer>().material.color == Color.red){
			gameObject.GetComponent<Renderer>().material.color = Color.green;
		}
		else if(gameObject.GetComponent<Renderer>().material.color == Color.green){
			gameObject.GetComponent<Renderer>().material.color = Color.yellow;
		}
		else{
			gameObject.GetComponent<Renderer>().material.color = Color.red;
		}
	}
}
