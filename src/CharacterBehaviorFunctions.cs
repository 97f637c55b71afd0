/*
 * Declares an empty class with no fields or methods, so it holds no state and runs nothing.
 */
using UnityEngine;


public class CharacterBehaviorFunctions  {
	
	
}
