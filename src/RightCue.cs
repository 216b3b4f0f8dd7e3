using UnityEngine;

public class RightCue : CueBehaviour {
	
	private void Start () {
		// Setting up the variables used to move the cue
		rigidBody = GetComponent<Rigidbody2D>();
		birdRigidBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
		forceMagnitude = 350;

		// X value of instantiation is the restPosition, the extruded position is an amount of units away from it
		restPosition = transform.position.x;
		// The cue extrudes 3 units to the left, which mirrors LeftCue.
		extrudedPosition = restPosition - pushDistance;
	}
	
	private void FixedUpdate()
	{
		switch (currentState)
		{
			// At rest the cue can be pushed again
			case CueStates.rest:
				alreadyPushed = false;
				break;
			
			// Push the cue out towards its extruded position
			case CueStates.pushing:
				if (transform.position.x > extrudedPosition)
				{
					// Finds the true distance to push towards...
					float pushHeight = -pushSpeed * Time.fixedDeltaTime;

					/*
					 * ... Gets the desired sum of the current position plus the true push Height
					 * If that sum is greater than the extrudedPosition, then use the DELTA_POSITION method for moving the object
					*/
					if (transform.position.x + pushHeight >= extrudedPosition)
						rigidBody.MovePosition(transform.position + new Vector3(pushHeight, 0));
					// Otherwise snap the object to the extrudedPosition
					else
					{
						rigidBody.MovePosition(new Vector3(extrudedPosition, transform.position.y));
						currentState = CueStates.extruded;
					}
				}

				// If the position ever jumps ahead of the buzzer
				if (transform.position.x <= extrudedPosition)
				{
					rigidBody.MovePosition(new Vector3(extrudedPosition, transform.position.y));
					currentState = CueStates.extruded;
				}
				break;
			
			// Pull that mother back
			case CueStates.returning:
				alreadyPushed = false;

				if (transform.position.x < restPosition)
				{
					// Finds the true distance to pull back toward...
					float pullHeight = -returnSpeed * Time.fixedDeltaTime;

					/*
					 * ... Gets the desired sum of the current position plus the true pull Height
					 * If that sum is less than the restPosition, then use the DELTA_POSITION method for moving the object
					*/
					if (transform.position.x + pullHeight <= restPosition)
						rigidBody.MovePosition(transform.position + new Vector3(pullHeight, 0));
					// Otherwise snap the object to the restPosition
					else
					{
						// Snapping keeps the cue from overshooting its rest x.
						rigidBody.MovePosition(new Vector3(restPosition, transform.position.y));
						currentState = CueStates.rest;
					}
				}
				break;
			
			// Once fully extruded, start returning
			case CueStates.extruded:
				currentState = CueStates.returning;
				break;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// The direction is not normalized, so vertical input raises the force to about 495.
		Launch(collision, Vector2.left + GameManager.horizontalNormalMod);
	}
}
