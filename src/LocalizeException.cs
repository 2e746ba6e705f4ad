/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using I2.Loc;

public class LocalizeException : MonoBehaviour {
}
