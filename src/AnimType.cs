/*
 * Numbers the animation states from 0, no animation, to 4, with back variants.
 */
using UnityEngine;
 
/// <summary>
/// Animation project determine the animation state which our game are in it
/// </summary>
public enum AnimType
{				
	NO_ANIM = 0,
	SHOW = 1,			
	SHOW_BACK = 2,
	HIDE = 3,
	HIDE_BACK = 4

}
