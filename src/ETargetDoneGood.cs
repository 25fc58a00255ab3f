/// <summary>
/// Internal three-way rating: UnderDone, DoneGood or OverDone, numbered 0 to 2.
/// </summary>
enum ETargetDoneGood {
	UnderDone,
	DoneGood,
	OverDone
}
