/*
 * Shows one of two sprites on the object's SpriteRenderer and keeps isOpen matching whichever is
 * shown. toggleDoor flips between them, while Update, once it runs, can only open the door.
 */
using UnityEngine;

public class Door : MonoBehaviour {
    
	[SerializeField]
	private Sprite closedSprite;
	[SerializeField]
	private Sprite openSprite;

	private SpriteRenderer renderer;
	private bool isOpen = false;

	// Use this for initialization
	void Start () {
		renderer = GetComponent<SpriteRenderer>();
        closeDoor();

        // The door starts closed with Update off, so Return and mouse clicks do nothing until
        // something sets enabled back to true.
        this.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonUp(0))
        {
                openDoor();
        }
	}

    public void toggleDoor()
    {
        if (isOpen)
        {
            closeDoor();
        }
        else
        {
            openDoor();
        }
    }
    
	private void openDoor()
	{
		renderer.sprite = openSprite;
		isOpen = true;
	}
	
	private void closeDoor()
	{
		renderer.sprite = closedSprite;
		isOpen = false;
	}
}
