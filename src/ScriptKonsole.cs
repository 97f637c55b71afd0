/*
 * An empty MonoBehaviour component that declares no fields, messages or methods.
 */
using UnityEngine;

public class ScriptKonsole : MonoBehaviour
{
}
