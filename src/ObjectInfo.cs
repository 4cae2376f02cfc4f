/*
 * Stores an integer ID that callers set and read back.
 */
using UnityEngine;

public class ObjectInfo : MonoBehaviour {

	private int _ID;
	
	public void _SetObjectID(int _id){
		_ID = _id;
	}
	
	public int _GetObjectID(){
		return _ID;
	}

}
