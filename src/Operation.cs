/*
 * Holds the step that `Price.OnChangeValue` adds to the price, so buttons can pass it as their
 * argument.
 */
using UnityEngine;

public class Operation : MonoBehaviour {

        public int increment;
}
