/*
 * Routes left-mouse presses in 2D world space to one clickable object and sends the matching
 * release to that same object. On a press it collects every collider under the cursor, picks the
 * IClick holder lowest on screen, and forwards DownClick only if the moderator controller accepts
 * that object's ICommunication. The chosen IClick is kept in a field until mouse-up, or until the
 * time scale is 0, when UpClick is sent once and the field is cleared.
 */
using System.Linq;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// The object that took the last DownClick; while it is non-null, an UpClick is still owed.
	/// </summary>
	IClick gameClick;

    ModeratorController moderatorController;

    void Start()
    {
        // Resolved once from Init's main controller; Update relies on this having run first.
        this.moderatorController = FindObjectOfType<Init>().mainController.moderatorController;
    }

    void Update ()
	{
        // A zero time scale counts as a release, so a press held when the game pauses still gets
        // its UpClick.
        if (Input.GetMouseButtonUp(0) || Time.timeScale == 0)
        {
            if (this.gameClick != null)
            {
                this.gameClick.UpClick();
                this.gameClick = null;
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
			Vector3 position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			// z is zeroed so DownClick gets a point on the 2D plane instead of the camera's depth.
			position.z = 0;

			Collider2D [] colliders = Physics2D.OverlapPointAll(new Vector2(position.x, position.y));

            // A PriorityCollider anywhere under the cursor swallows the whole press, even over
            // clickable objects.
            if (colliders.Any(p => p.tag == "PriorityCollider"))
            {
                return;
            }

			if( colliders.Length > 0 )
			{
                GameObject gameObject = null;

                // Among the objects that carry IClick, the one with the smallest world y wins, and
                // ties keep the first found; e.g. y values 2, -1, 0.5 pick -1.
                for (int i = 0; i < colliders.Length; i++)
                {
                    var gameClick = colliders[i].gameObject.GetComponent<IClick>();

                    if (gameClick == null)
                    {
                        continue;
                    }

                    if (gameObject == null)
                    {
                        gameObject = colliders[i].gameObject;
                    }
                    else if (gameObject.transform.position.y > colliders[i].gameObject.transform.position.y)
                    {
                        gameObject = colliders[i].gameObject;
                    }
                }

                if (gameObject == null)
                {
                    return;
                }

                var communication = gameObject.GetComponent<ICommunication>();

                if(communication == null)
                {
                    return;
                }

                // On a veto nothing is stored, so no UpClick follows this press.
                if(!moderatorController.IsTake(communication))
                {
                    return;
                }

                this.gameClick = gameObject.GetComponent<IClick>();

                if (this.gameClick != null)
				{
					this.gameClick.DownClick(position);
				}
			}
		}
	}
}
