/*
 * Four background music choices, numbered 0 (NONE) to 3 (CUSTOM).
 */
using UnityEngine;

public enum Bgm
{
	NONE,
	SAME,
	PLAY,
	CUSTOM
}
