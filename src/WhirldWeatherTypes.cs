/// <summary>
/// Serializable enum of four weather kinds, implicitly valued 0 through 3.
/// </summary>
[System.Serializable]
public enum WhirldWeatherTypes
{
	Clear,
	Rain,
	Snow,
	Sandstorm
} // enum WhirldWeatherTypes
