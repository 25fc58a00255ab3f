/// <summary>
/// Two game progress modes, Progresive and OneByOne, valued 0 and 1.
/// </summary>
public enum EGameProgress {
	Progresive,
	OneByOne
}
