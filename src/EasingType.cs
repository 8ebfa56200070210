/// <summary>
/// Names the easing curve shapes, from an abrupt step through increasingly steep polynomial curves.
/// </summary>
public enum EasingType
{
	Step,
	Linear,
	Sine,
	Quadratic,
	Cubic,
	Quartic,
	Quintic
}
