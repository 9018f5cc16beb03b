/*
 * A component that holds a public projector, a private hidden object and a private layer number,
 * and has no methods.
 */
using UnityEngine;

public class NoOverShadow : MonoBehaviour
{
	private GameObject currenthide;
	private int hidlayer;
	public Projector blobproj;
}
