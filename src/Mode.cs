/*
 * Serializable enum of three modes, valued 0, 1 and 2 by declaration order.
 */
using UnityEngine;
using System;

[Serializable]
public enum Mode
	{
	Export,
	Import,
	Create
		}
