/*
 * On enable, takes a random rock from the rock pool and attaches it as a child at zero local
 * position and rotation. Before this object is recycled, it recycles that rock if the rock is
 * still active, then forgets it, so the next enable picks a new rock.
 */
using UnityEngine;

public class RockPicker : MonoBehaviour {
	private GameObject _rock;

    #region Monobehaviour
	
	private void Awake() {
		GetComponent<Recyclable>().preRecycleEvent += OnPreRecycleEvent;
	}
	
	void OnEnable() {
		
		// A new rock is picked only when none is held, so re-enabling without a recycle keeps the
		// same rock.
		if (_rock == null) {	
	        _rock = Singleton<RockPool>.inst.GetRandomRock();
	        
	        if (_rock != null) {
	            _rock.transform.parent = transform;
	            _rock.transform.localPosition = Vector3.zero;
	            _rock.transform.localRotation = Quaternion.identity;
	        }
	    }
	}
	
	void OnDisable() {
	}
	
	#endregion
    
    #region Routines
    
    private void OnPreRecycleEvent() {
        TryRecycleChild();
    }
    
    void TryRecycleChild() {
        if (_rock != null) {            
            if (_rock.activeSelf) {
                Recyclable recyclable = _rock.GetComponent<Recyclable>();
                if (recyclable != null) {
                    recyclable.Recycle();
                }
            }            
        }
        
        // Cleared even when the rock was inactive or had no Recyclable.
        _rock = null;
    }
    #endregion    
}
