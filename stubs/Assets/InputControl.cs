// Stand-in for the FPS controller kit's InputControl (not the kit's code): reads the keys each frame.
using UnityEngine;

public class InputControl : MonoBehaviour {
	public bool privateChatHold;
	public bool jumpPress;
	public bool forwardHold;
	public bool backHold;
	public float moveX;

	void Update() {
		forwardHold = Input.GetKey(KeyCode.W);
		backHold = Input.GetKey(KeyCode.S);
		moveX = Input.GetKey(KeyCode.D) ? 1 : Input.GetKey(KeyCode.A) ? -1 : 0;
		jumpPress = Input.GetKey(KeyCode.Space);
		privateChatHold = Input.GetKey(KeyCode.T);
	}
}
