using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    // Set up so that the player will be able to give input in all directions
    public static Vector2 verticalNormalMod, horizontalNormalMod;

    // This bad boy makes it possible to receive a CueBehaviour instance with her Object form as the parameter
    private Dictionary<Collider2D, CueBehaviour> cuesByCollider = new Dictionary<Collider2D, CueBehaviour>();

    // Our level key
    public static int[] levelArray = new int[]{1, 2, 3, 4, 5, 6, 7, 8};

    // The targeted index of the scenes that we want to load
    public static int currentLevelIndex = 0;

	private void Start()
	{
		GameObject[] cues = GameObject.FindGameObjectsWithTag("Cue");

	    for (int i = 0; i < cues.Length; i++)
	    {
	        // Every object tagged "Cue" needs a Collider2D and a CueBehaviour. Add throws on a
	        // null key or on a collider that is already registered.
	        cuesByCollider.Add(cues[i].GetComponent<Collider2D>(), cues[i].GetComponent<CueBehaviour>());
	    }
	}

	private void Update()
	{
        // Restart level
        if (Input.GetKeyDown(KeyCode.R))
            SceneManager.LoadScene(levelArray[currentLevelIndex]);

        // Push the cue the user clicks on
        if (Input.GetKey(KeyCode.Mouse0))
        {
            // Only the x and y of the world point matter to OverlapPoint.
            Collider2D clickedCollider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (clickedCollider != null)
            {
                if (clickedCollider.CompareTag("Cue"))
                {
                    // Only colliders registered in Start are keys, so a Cue-tagged collider added
                    // later makes this indexer throw.
                    cuesByCollider[clickedCollider].Push();
                }
            }
        }

	    // Currently supports multiple key placements for ones left hand or ones right hand

        // 'A' or '<-'
        if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            verticalNormalMod = Vector2.left;
        // 'D' or '->'
        else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            verticalNormalMod = Vector2.right;
        else verticalNormalMod = Vector2.zero;

        // 'S' or 'v'
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            horizontalNormalMod = Vector2.down;
        // 'W' or '^'
        else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            horizontalNormalMod = Vector2.up;
        else horizontalNormalMod = Vector2.zero;
	}
    private void FixedUpdate()
    {
        // Input is also polled at the physics rate, so a held button issues Push on physics steps
        // too. Repeated calls to Push are harmless.
        if (Input.GetKey(KeyCode.Mouse0))
        {
            Collider2D clickedCollider = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            if (clickedCollider != null)
            {
                if (clickedCollider.CompareTag("Cue"))
                {
                    cuesByCollider[clickedCollider].Push();
                }
            }
        }
    }
    
    // Sporthole Detection and End of level reaction
	private void OnTriggerStay2D(Collider2D col)
	{
		// From what I can see, the player object is the only thing with a rigidBody in the scene that will be touching the trigger
		if (col.attachedRigidbody.velocity.magnitude <= 0.1f)
		{
			// When the player gets inside the Sporthole, this checks to see if the next level to be loaded exceeds the array bounds...
			if (currentLevelIndex + 1 >= levelArray.Length)
				Application.Quit();
			// ...and if not the index goes up
			else
				currentLevelIndex++;

			// This loads the next level in succession
            SceneManager.LoadScene(levelArray[currentLevelIndex]);
		}
	}
}
