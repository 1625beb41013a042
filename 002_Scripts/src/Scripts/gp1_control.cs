using UnityEngine;

//Super version. Update velocity when key is hit
//Plus gravity as wished.

//Add to player object
[System.Serializable]
public partial class gp1_control : MonoBehaviour {
	public bool attach;
	
	public gp1_control() {
	
	}
	public  void Start ()
	{	
		//gravity on
		Physics.gravity = new Vector3(0, -9, 0);
	}

	// Update is called once per frame
	public  void Update () 
	{
		//Simple ping pong
		if(attach)
			rigidbody.velocity = new Vector3(0,0,0); 
			
		// Clearing attach stops the next Update from zeroing this jump velocity.
		if(Input.GetKeyDown("right")){
			rigidbody.velocity = new Vector3(4,5,0); 
			attach=false;
		}
		if(Input.GetKeyDown("left")){
			rigidbody.velocity = new Vector3(-4,5,0); 	
			attach=false;
		}	



	}
	
	/// <summary>
	/// Attach makes Update hold the body still each frame until a key press or the contact ends.
	/// </summary>
	public  void OnCollisionEnter(Collision collision) {
		//Negate all velocity
		rigidbody.velocity = new Vector3(0,0,0); 
		attach = true;
	}
	public  void OnCollisionExit(Collision collision) {
	attach = false;
	}

	public void Main () {
	
	}
		
}
