using UnityEngine;

//Script to be able to change the speed of a specific animation clip. Magic found by clicking a colon in the animation window to save the required property into the animation file, and then find it to be able to script it.
//ATTACH TO OBJECTS IN SCENE

[System.Serializable]
public partial class OffsetspeedAnimation : MonoBehaviour
{
	public float offsetAnim;
	public float speedAnim;
	
	public void  Start (){
		animation["HooverPumpAnim"].time = offsetAnim;
		animation["HooverPumpAnim"].speed = speedAnim;
    }
     
    public void  Main ()
    {       
	
 
    }
}
