/// <summary>
/// States of the medicine bottle, from resting in its dock to finished pouring.
/// </summary>
public enum MedicineBottleState {
	InDock,
	MoveToPouringPos,
	WaitForTapping,
	RotateToPouring,
	Pouring,
	PouringFinihed
}
