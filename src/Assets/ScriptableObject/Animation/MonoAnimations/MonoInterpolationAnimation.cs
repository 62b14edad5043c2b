/// <summary>
/// Hands each state update's value unchanged to OnValueUpdate, which subclasses implement.
/// </summary>
public abstract class MonoInterpolationAnimation : MonoAnimation
{
	public override void OnStateUpdate(float f)
	{
		OnValueUpdate(f);
	}

	public abstract void OnValueUpdate(float normValue);
}
