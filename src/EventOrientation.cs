/*
 * Carries a screen orientation as event data for orientation-change notifications.
 */
using UnityEngine;

public class EventOrientation : System.EventArgs
{
	public ScreenOrientation screenOrientation;
	
	public EventOrientation(ScreenOrientation screenOrientation)
	{
		this.screenOrientation = screenOrientation;
	}
}
