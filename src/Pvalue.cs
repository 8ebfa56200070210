/// <summary>
/// Storage cell of IntEnc, FloatEnc and BoolEnc; they re-wrap it in a fresh cell before each read.
/// </summary>
public class Pvalue<T>
{
	readonly T v;

	public Pvalue(T value)
	{
		v = value;
	}

	public Pvalue(Pvalue<T> other)
	{
		v = other.v;
	}

	public T value
	{
		get { return v; }
	}
}
