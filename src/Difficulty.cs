/*
 * Five difficulty levels, ordered from easiest (0) to hardest (4).
 */
using UnityEngine;

public enum Difficulty
{
	SuperEasy,
	Easy,
	Normal,
	Advanced,
	Expert
}
