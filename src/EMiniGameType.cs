/// <summary>
/// Nine mini-game kinds, numbered from Packing at 0 to Doctor at 8.
/// </summary>
public enum EMiniGameType {
	Packing,
	CarWash,
	TentAssembly,
	Cleaning,
	DressUp,
	Fishing,
	Mandala,
	CampFire,
	Doctor
}
