/// <summary>
/// The enums shared by the character behaviours (CharacterBehavior_v1/_v2, WalkingBehavior, WorkPoint).
/// </summary>
public static class CharacterBehaviorEnums
{
    /// <summary> States of movement, each with its animator values. </summary>
    public enum Movements { Idle, Walk, Run, Sneak, SneakRun, Stairs, StairsRun, Jump, Fall, Climb, Interaction }

    /// <summary> The task a character follows while it is moved from outside (screenplay, path, distraction). </summary>
    public enum MovementTask { Stand, Straight, Work, Investigate, Return, Distraction, Path, Cycle }

    /// <summary> Steps of a movement from outside to a waypoint. </summary>
    public enum externMovements { Nothing, Start, FirstRotate, Walk, Redirect, Slide, SecondRotate, End }

    /// <summary> Forced walk style; Not (CharacterBehavior_v1) and None (the others) are one value: not forced. </summary>
    public enum WalkStyle { None, Not = None, Walk, Run, Sneak, SneakRun, SneakDynamic }

    public enum Directions { None, Up, Down }

    /// <summary> Steps of an interaction animation. </summary>
    public enum interactState { Nothing, ToIdle, Start, Interaction, Reset }

    /// <summary> Kind of an animator value set from outside. </summary>
    public enum ValueType { Bool, Integer, Float }

    /// <summary> What a character does at a WorkPoint; None: nothing, it only walks there. </summary>
    public enum WorkStyle { None, Work }

    public enum TestState { Off, Test01 }
}
