/*
 * An empty component that adds no fields, methods or messages.
 */
using UnityEngine;

public class salvage_list : MonoBehaviour {

}
