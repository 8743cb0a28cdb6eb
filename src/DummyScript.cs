using UnityEngine;

public class DummyScript : MonoBehaviour {
	
	/// <summary>
	/// No code reads or writes this field.
	/// </summary>
	public bool aNewVarAppears;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
