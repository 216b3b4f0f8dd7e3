using UnityEngine;

public class CueBehaviour : MonoBehaviour
{
	// The significance of this bool is to prevent the creation of more than one of the same prefab when a push is called
	protected bool alreadyPushed;

	protected Rigidbody2D rigidBody;
	protected Rigidbody2D birdRigidBody;

	// Opted this out of the sub classes to reduce redundancy
	protected float forceMagnitude = 1000;

	// These need to be controlled in all classes
	protected float restPosition = -5f, extrudedPosition = -2, pushSpeed = 30, returnSpeed = -20;

	// How far a cue travels from its rest position when pushed
	protected float pushDistance = 3;

	/// <summary>
	/// A cue cycles rest, pushing, extruded, returning and back to rest. Extruded lasts only one
	/// physics step.
	/// </summary>
	public enum CueStates
	{
		rest,
		pushing,
		returning,
		extruded
	}

    public CueStates currentState = CueStates.rest;
    
    // Runs when the user clicks on the cue
    public void Push()
	{
		// If the cue is extruded, then it must return to its rest position to gather more momentum...
		if(currentState == CueStates.extruded) return;
		// ... Otherwise it starts pushing
		currentState = CueStates.pushing;
	}

	// When the pushing cue meets the bird, it launches the bird along its direction, once a push
	protected void Launch(Collision2D collision, Vector2 direction)
	{
		// alreadyPushed limits each stroke to one force. Subclasses clear it at rest and on the
		// return stroke.
		if (currentState == CueStates.pushing && !alreadyPushed && collision.collider.CompareTag("Player"))
		{
			birdRigidBody.AddForce(direction * forceMagnitude);
			alreadyPushed = true;
		}
	}
}
