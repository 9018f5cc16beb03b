/*
 * Serializable data holder for sliding settings: an on/off flag, slide speed and two control
 * factors.
 */
using System;

[Serializable]
public class CharacterMotorSliding
{
    public bool  enabled = true;
    public float slidingSpeed = 15f;
    public float sidewaysControl = 1f;
    public float speedControl = 0.4f;
}
