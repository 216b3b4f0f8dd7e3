using UnityEngine;

public class VerticalCue : CueBehaviour {

	private void Start ()
	{
		rigidBody = GetComponent<Rigidbody2D>();
        birdRigidBody = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();

        // This cue moves along y, and its limit is 3 units above where it starts.
        restPosition = transform.position.y;
        // forceMagnitude is not overridden here, so this cue launches with the base 1000.
        extrudedPosition = restPosition + pushDistance;
	}

	private void FixedUpdate()
	{
		switch (currentState)
		{
			// Don't move if not being pushed...
			case CueStates.rest:
				alreadyPushed = false;
				break;
			
			// Prevent oversteeeeering
			case CueStates.pushing:
				if (transform.position.y < extrudedPosition)
				{
					// Finds the true distance to push towards...
					float pushHeight = pushSpeed * Time.fixedDeltaTime;

					/*
					 * ... Gets the desired sum of the current position plus the true push Height
					 * If that sum is less than the extrudedPosition, then use the DELTA_POSITION method for moving the object
					*/
					if (transform.position.y + pushHeight <= extrudedPosition)
						rigidBody.MovePosition(transform.position + new Vector3(0, pushHeight));
					// Otherwise snap the object to the extrudedPosition
					else
					{
						rigidBody.MovePosition(new Vector3(transform.position.x, extrudedPosition));
						currentState = CueStates.extruded;
					}
				}

				// If the position ever jumps ahead of the buzzer
				if (transform.position.y >= extrudedPosition)
				{
					rigidBody.MovePosition(new Vector3(transform.position.x, extrudedPosition));
					currentState = CueStates.extruded;
				}
				break;
			
			// Return to normal...
			case CueStates.returning:
				alreadyPushed = false;

				if (transform.position.y > restPosition)
				{
					// Finds the true distance to pull back toward...
					float pullHeight = returnSpeed * Time.fixedDeltaTime;

					/*
					 * ... Gets the desired sum of the current position plus the true pull Height
					 * If that sum is greater than the restPosition, then use the DELTA_POSITION method for moving the object
					*/
					if (transform.position.y + pullHeight >= restPosition)
						rigidBody.MovePosition(transform.position + new Vector3(0, pullHeight));
					// Otherwise snap the object to the restPosition
					else
					{
						rigidBody.MovePosition(new Vector3(transform.position.x, restPosition));
						currentState = CueStates.rest;
					}
				}
				break;
			
			// Once fully extruded, start returning
			case CueStates.extruded:
				currentState = CueStates.returning;
				// The next returning step clears this again.
				alreadyPushed = true;
				break;
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// verticalNormalMod adds sideways steering. Holding A gives (-1, 1), which has a magnitude
		// of about 1.41, so the force is about 1414.
		Launch(collision, Vector2.up + GameManager.verticalNormalMod);
	}
}
