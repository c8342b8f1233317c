/*
 * A HUD icon. In Start it places its parent at a fixed offset from the main camera, using slightly
 * wider offsets above 1280 pixels, and parents it to the camera so it stays in view. It then spins
 * RotSpeed degrees each step.
 */
using UnityEngine;

public class GUICollectable : MonoBehaviour {

	Manager manager;
	public float RotSpeed = 1;
	float offsetX = 9.5f;
	float offsetY = 5;
	float offsetZ = 10;

	void Start () {
		if (Screen.width > 1280){
			offsetX = 9.7f;
			offsetY = 5.2f;
		}
		if (manager == null) {
			manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<Manager>();
		}
		transform.parent.position = new Vector3(Camera.main.transform.position.x - offsetX, Camera.main.transform.position.y + offsetY, Camera.main.transform.position.z + offsetZ);
		transform.parent.parent = Camera.main.transform;
	}

	void FixedUpdate () {
		transform.parent.Rotate(new Vector3(0, RotSpeed, 0));
	}
}
