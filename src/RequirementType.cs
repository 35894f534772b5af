/*
 * A serializable list of unlock requirements, such as streak counts or three-star results, where
 * Null is 0.
 */
using System;
using UnityEngine;

[Serializable]
public enum RequirementType{
	
	Null,
	PlaySongCollected,
	DifficultyHardCollected, 
	_20StreaksInASong , 
	_50StreaksInASong , 
	_20StreaksInHardMod , 
	_50StreaksInHardMod,
	_3StarInHardMod ,
	_3StarInASong  
	
}
