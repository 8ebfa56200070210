/*
 * Splash transitions that drive the material's _Blend float from the GlowAnim curve, one frame at
 * a time. The fade-in first activates every object in Objects, then advances a timer by three
 * times deltaTime each frame until it reaches 0.5, about a sixth of a second. The fade-out uses
 * the same timing but samples the curve at 0.7 minus the timer, and deactivates the objects only
 * at the end. Both return enumerators that the caller must run as coroutines.
 */
using System.Collections;
using Boo.Lang.Runtime;

using UnityEngine;

[System.Serializable]
public class BlendControlSc : MonoBehaviour
{
	public Material blandMat;

	public GameObject[] Objects;

	public AnimationCurve GlowAnim;

	public IEnumerator AnimateSplashIn()
	{
		return new CAnimateSplashIn(this).GetEnumerator();
	}

	public IEnumerator AnimateSplashOut()
	{
		return new CAnimateSplashOut(this).GetEnumerator();
	}

	public void Main()
	{
	}

	[System.Serializable]
	internal sealed class CAnimateSplashIn : Boo.Lang.GenericGenerator<object>
	{
		internal BlendControlSc _self;

		public CAnimateSplashIn(BlendControlSc self_)
		{
			_self = self_;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
		{
			return new CAnimateSplashInInternal(_self);
		}

		[System.Serializable]
		internal sealed class CAnimateSplashInInternal : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
		{
			internal int _count;

			internal GameObject[] _objects;

			internal int objLength;

			internal GameObject _plane;

			internal BlendControlSc _self;

			internal float _timer;

			public CAnimateSplashInInternal(BlendControlSc self_)
			{
				_self = self_;
			}

			public override bool MoveNext()
			{
				// State 0 (default) sets up and falls into the timer check. State 2 resumes the
				// loop each frame. State 1 is reached after the final yield and returns false.
				switch (_state)
				{
					default:
					{
						_count = 0;
						_objects = _self.Objects;
						for (objLength = _objects.Length; _count < objLength; _count++)
						{
							_objects[_count].SetActive(true);
						}
						_timer = 0f;
						break;
					}
					case 1:
					{
						return false;
					}
					case 2:
					{
						break;
					}
				}
				if (_timer < 0.5f)
				{
					// The check comes before the increment, so the last sampled value can pass
					// 0.5. At 60 fps the timer rises about 0.05 per frame and the fade takes about
					// 10 frames.
					_timer += Time.deltaTime * 3f;
					_self.blandMat.SetFloat("_Blend", _self.GlowAnim.Evaluate(_timer));
					return Yield(2, null);
				}
				else
				{
					// Yields once more after the fade; the next MoveNext lands in state 1 and ends
					// the coroutine.
					return YieldDefault(1);
				}
			}
		}
	}

	[System.Serializable]
	internal sealed class CAnimateSplashOut : Boo.Lang.GenericGenerator<object>
	{
		internal BlendControlSc _self;

		public CAnimateSplashOut(BlendControlSc self_)
		{
			_self = self_;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator()
		{
			return new CAnimateSplashOutInternal(_self);
		}

		[System.Serializable]
		internal sealed class CAnimateSplashOutInternal : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator
		{
			internal int _count;

			internal GameObject[] _objects;

			internal int objLength;

			internal GameObject _plane;

			internal BlendControlSc _self;

			internal float _timer;

			public CAnimateSplashOutInternal(BlendControlSc self_)
			{
				_self = self_;
			}

			public override bool MoveNext()
			{
				// Same state layout as the fade-in, but with no setup beyond resetting the timer.
				switch (_state)
				{
					default:
					{
						_timer = 0f;
						break;
					}
					case 1:
					{
						return false;
					}
					case 2:
					{
						break;
					}
				}
				if (_timer < 0.5f)
				{
					_timer += Time.deltaTime * 3f;
					// At 60 fps the curve is sampled at about 0.65 on the first frame, falling to
					// about 0.2 at the end.
					_self.blandMat.SetFloat("_Blend", _self.GlowAnim.Evaluate(0.7f - _timer));
					return Yield(2, null);
				}
				else
				{
					// Objects are switched off only after the blend has finished, so they stay
					// visible while it fades.
					_count = 0;
					_objects = _self.Objects;
					for (objLength = _objects.Length; _count < objLength; _count++)
					{
						_objects[_count].SetActive(false);
					}
					return YieldDefault(1);
				}
			}
		}
	}
}
