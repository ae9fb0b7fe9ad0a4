// Stand-in for the FPS controller kit's FPSPlayer (not the kit's code): life, revive and the weapon keys.
using UnityEngine;

public class FPSPlayer : MonoBehaviour {
	public static int mission;
	public float hitPoints = 100;
	public bool askRevive;

	public void ApplyDamage(float damage) {
		hitPoints -= damage;
	}

	void Update() {
		if (PlayerNetwork.wantRevive) {
			PlayerNetwork.wantRevive = false;
			hitPoints = 100;
			askRevive = true;
		}
		if (Input.GetKey(KeyCode.Mouse0)) {
			PlayerNetwork.shooting = true;
			EnemyNetwork target = null;
			float distance = 100;
			foreach (GameObject go in Engine.Objects()) {
				EnemyNetwork enemy = go.GetComponent<EnemyNetwork>();
				if (enemy != null && go.activeInHierarchy && Vector3.Distance(go.transform.position, transform.position) <= distance) {
					target = enemy;
					distance = Vector3.Distance(go.transform.position, transform.position);
				}
			}
			if (target != null)
				target.damage = 35;
		}
		if (Input.GetKey(KeyCode.R))
			PlayerNetwork.reloading = true;
		PlayerNetwork.running = Input.GetKey(KeyCode.LeftShift);
	}
}
