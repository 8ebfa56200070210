/*
 * Declares a callable contract, a coercion-to-type contract and a dispatcher delegate that takes a
 * target and an argument array.
 */
namespace Boo.Lang
{
	public interface ICallable
	{
		object Call(object[] args);
	}
}

namespace Boo.Lang.Runtime
{
	public interface ICoercible
	{
		object Coerce(System.Type to);
	}
}

namespace Boo.Lang.Runtime.DynamicDispatching
{
	public delegate object Dispatcher(object target, object[] args);
}
