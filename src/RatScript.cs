/*
 * Moves a rat sideways from a start point to an end point, then snaps it there and triggers the In
 * animation. Instantiate must run first to set the endpoints and facing. StartMoving then begins
 * travel, scaled each frame by speed, frame time and a global slowdown factor.
 */
using UnityEngine;

public class RatScript : MonoBehaviour {

	const string animTriggerRun = "Run";
	const string animTriggerOut = "Out";
	const string animTriggerIn = "In";
	const string animTriggerIdle = "Idle";

	[HideInInspector] public bool moving;
	public float speed;

	bool instantiated;
	int moveDirection;
	Vector3 startPos;
	Vector3 endPos;

	Animator anim;

	void Awake () {
		anim = GetComponent<Animator>();
	}

	public void Instantiate (Vector3 startPos, Vector3 endPos) {
		this.startPos = startPos;
		this.endPos = endPos;

		transform.position = startPos;
		moveDirection = GetMoveDirection();
		// Setting x scale to the direction mirrors the sprite to face its travel.
		transform.localScale = new Vector3(moveDirection, 1, 1);

		instantiated = true;
	}

	int GetMoveDirection () {
		// Equal x counts as rightward, so such a rat passes endPos on its first moving frame.
		if (endPos.x < startPos.x) {
			return -1;
		} else {
			return 1;
		}
	}

	void Update () {
		if (!instantiated) {
			return;
		}

		if (moving) {
			MoveRat();
		}
	}

	void MoveRat () {
		transform.position += Vector3.right * moveDirection * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

		if (moveDirection < 0) {
			if (transform.position.x < endPos.x) {
				EnterHole();
			}
		} else if (moveDirection > 0) {
			if (transform.position.x > endPos.x) {
				EnterHole();
			}
		}
	}

	void EnterHole () {
		// Snapping removes the last frame's overshoot past endPos.
		transform.position = endPos;
		moving = false;

		anim.SetTrigger(animTriggerIn);
	}

	public void StartMoving () {
		moving = true;

		anim.SetTrigger(animTriggerRun);
	}

	public void Disappear () {
		Destroy(gameObject);
	}
}
