/*
 * Declares a component type with no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChaosBehaviour : MonoBehaviour {


}
