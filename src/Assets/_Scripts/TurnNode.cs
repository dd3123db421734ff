/*
 * Steers movers at a grid junction using the exits ticked in the inspector. Start turns those
 * flags into a direction list once. The trigger callbacks then pick a direction for a ShopPlayer
 * or Theif and call its Turn with this node's position. Players follow a buffered swipe when that
 * exit exists, or are forced sideways when their heading is blocked. A Theif keeps going while
 * chasing, prefers down then right while fleeing, and otherwise takes a random exit. The theif and
 * player fields are overwritten on every trigger entry, so OnTriggerStay2D works with whichever
 * player entered last.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurnNode : MonoBehaviour {

    [SerializeField]
    private bool up, down, left, right;

    [SerializeField]
    private bool DrawGizmo;

    private Theif theif;

    private ShopPlayer player;

    /// <summary>
    /// Unit vectors for the enabled exits; List.Contains matches a mover's Direction only when it
    /// equals one of these exactly.
    /// </summary>
    private List<Vector2> directions;

	protected virtual void Start () {
        directions = new List<Vector2>();
        if (up)
        {
            directions.Add(Vector2.up);
        }
        if (down)
        {
            directions.Add(-Vector2.up);
        }
        if (left)
        {
            directions.Add(-Vector2.right);
        }
        if (right)
        {
            directions.Add(Vector2.right);
        }
    }

    private void Update()
    {
    }

    private void OnDrawGizmos()
    {
        if (DrawGizmo)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(this.transform.position, 0.5f);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        theif = collider.GetComponent<Theif>();
        // Called even when the collider has no Theif, because theifEnterNode ignores a null
        // argument.
        theifEnterNode(theif);

        player = collider.GetComponent<ShopPlayer>();
        if (player == null && theif == null)
        {
            return;
        }

        if (player != null)
        {
            playerEnterNode(player);
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        if (player && collider.transform == player.transform && player.SwipeTurn != Vector2.zero && !passedCenterOfNode(player))
        {
            playerEnterNode(player);
        }
    }

    /// <summary>
    /// Compares position with the node center along the heading, e.g. heading up at y 3.2 with the
    /// node at y 3 returns true; any other heading returns false.
    /// </summary>
    private bool passedCenterOfNode(ShopPlayer player)
    {
        if(player.Direction == Vector2.up)
        {
            return player.transform.position.y > transform.position.y;
        }
        if (player.Direction == -Vector2.up)
        {
            return player.transform.position.y < transform.position.y;
        }
        if (player.Direction == Vector2.right)
        {
            return player.transform.position.x > transform.position.x;
        }
        if (player.Direction == -Vector2.right)
        {
            return player.transform.position.x < transform.position.x;
        }
        return false;
    }

    protected virtual void playerEnterNode(ShopPlayer player)
    {
        //if player is turning, then make him turn
        if(player.SwipeTurn != Vector2.zero && directions.Contains(player.SwipeTurn))
        {
            player.Turn(player.SwipeTurn, transform.position);
        }
        //if player is not currently travelling a valid direction then we need to
        //figure out if he needs to go right or left
        else if (!directions.Contains(player.Direction))
        { 
            if (player.Direction == Vector2.up)
            { 
                calcLeftTurn(player, -Vector2.right);
            }
            else if (player.Direction == -Vector2.up)
            {
                calcLeftTurn(player, Vector2.right);
            }
            else if (player.Direction == Vector2.right)
            {
                calcLeftTurn(player, Vector2.up);
            }
            else if (player.Direction == -Vector2.right)
            {
                calcLeftTurn(player, -Vector2.up);
            }
            // Clearing the swipe also stops OnTriggerStay2D from calling this method again for
            // this node.
            player.SwipeTurn = Vector2.zero;//stop it from trying to turn again and keep moving
        }
    }

    private void calcLeftTurn(ShopPlayer player, Vector2 left)
    {
        if (directions.Contains(left))
        {
            player.Turn(left, transform.position);
        }
        else
        { 
            player.Turn(-left, transform.position);
        }
    }

    protected virtual void theifEnterNode(Theif theif)
    {
        if (theif)
        {
            Vector2 currentDirection = theif.Direction;
            //theif is currently going in a valid direction
            if (theif.Chasing && directions.Contains(currentDirection))
            {
                return;
            }
            // Down is skipped when moving up, and right is skipped when moving left, so a fleeing
            // theif never reverses through these two rules.
            if(theif.Fleeing && directions.Contains(-Vector2.up) && theif.Direction != Vector2.up)
            {
                theif.Turn(-Vector2.up, transform.position);
                return;
            }
            if (theif.Fleeing && directions.Contains(Vector2.right) && theif.Direction != -Vector2.right)
            {
                theif.Turn(Vector2.right, transform.position);
                return;
            }

            List<Vector2> tempDirections = new List<Vector2>();
            tempDirections.AddRange(directions);
            //cannot continue from where we currently came from
            if (tempDirections.Contains(-currentDirection) && tempDirections.Count > 1)
            {
                tempDirections.Remove(-currentDirection);
            }

            // The int overload of Random.Range excludes the maximum, so with two exits left the
            // index is 0 or 1.
            int newDir = Random.Range(0, tempDirections.Count);
            theif.Turn(tempDirections[newDir], transform.position);
        }
    }
}
