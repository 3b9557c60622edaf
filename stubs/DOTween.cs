// Stand-in for DOTween (DG.Tweening), not its code: each tween moves its value from where it is
// when it starts, after its delay, to the target over its duration with its ease, then calls
// OnComplete. The frame loop advances every tween once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutQuad,
		OutQuint
	}

	public delegate void TweenCallback();

	public class Tweener
	{
		static readonly List<Tweener> active = new List<Tweener>();

		readonly UnityEngine.Object _target;
		readonly float _duration;
		// Given the value where the tween starts, returns what sets the value at a progress from 0 to 1.
		readonly Func<Action<float>> _begin;
		Action<float> _apply;
		float _delay;
		float _elapsed;
		Ease _ease = Ease.OutQuad;
		TweenCallback _onComplete;
		bool _killed;

		Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			_target = target;
			_duration = duration;
			_begin = begin;
			active.Add(this);
		}

		internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			return new Tweener(target, duration, begin);
		}

		public Tweener SetEase(Ease ease)
		{
			_ease = ease;
			return this;
		}

		public Tweener SetDelay(float delay)
		{
			_delay = delay;
			return this;
		}

		public Tweener OnComplete(TweenCallback action)
		{
			_onComplete = action;
			return this;
		}

		internal static int Kill(UnityEngine.Object target)
		{
			int killed = 0;
			foreach (Tweener tween in active.ToArray())
			{
				if (tween._target == target)
				{
					tween._killed = true;
					active.Remove(tween);
					killed++;
				}
			}
			return killed;
		}

		internal static void UpdateAll(float deltaTime)
		{
			foreach (Tweener tween in active.ToArray())
			{
				if (tween._target.destroyed)
				{
					tween._killed = true;
				}
				if (!tween._killed)
				{
					tween.Step(deltaTime);
				}
				if (tween._killed)
				{
					active.Remove(tween);
				}
			}
		}

		void Step(float deltaTime)
		{
			_elapsed += deltaTime;
			if (_elapsed < _delay)
			{
				return;
			}
			if (_apply == null)
			{
				_apply = _begin();
			}
			float t = _duration > 0 ? Mathf.Clamp01((_elapsed - _delay) / _duration) : 1;
			_apply(Eased(t));
			if (t >= 1)
			{
				_killed = true;
				active.Remove(this);
				if (_onComplete != null)
				{
					_onComplete();
				}
			}
		}

		float Eased(float t)
		{
			switch (_ease)
			{
				case Ease.Linear:
					return t;
				case Ease.OutQuint:
					return 1 - (float)Math.Pow(1 - t, 5);
				default:
					return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.To(target, duration, () =>
			{
				Vector3 start = target.localPosition;
				return t => target.localPosition = Vector3.Lerp(start, endValue, t);
			});
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Tweener.To(target, duration, () =>
			{
				float start = target.localPosition.x;
				return t =>
				{
					Vector3 p = target.localPosition;
					target.localPosition = new Vector3(Mathf.Lerp(start, endValue, t), p.y, p.z);
				};
			});
		}

		/// <summary>
		/// Shakes the local position by punch, vibrato times back and forth, fading to where it
		/// started.
		/// </summary>
		public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato)
		{
			return Tweener.To(target, duration, () =>
			{
				Vector3 start = target.localPosition;
				return t => target.localPosition = start + punch * ((1 - t) * (float)Math.Sin(t * vibrato * Math.PI));
			});
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			// The complete argument is ignored here and tweens are only stopped, while DOTween
			// with complete set to true first jumps them to their end and calls OnComplete.
			return Tweener.Kill(target);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return Tweener.To(target, duration, () =>
			{
				float start = target.anchoredPosition.x;
				return t => target.anchoredPosition = new Vector2(Mathf.Lerp(start, endValue, t), target.anchoredPosition.y);
			});
		}

		public static Tweener DOIntensity(this Light target, float endValue, float duration)
		{
			return Tweener.To(target, duration, () =>
			{
				float start = target.intensity;
				return t => target.intensity = Mathf.Lerp(start, endValue, t);
			});
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Tweener.To(target, duration, () =>
			{
				float start = target.color.a;
				return t => target.color = new Color(target.color.r, target.color.g, target.color.b, Mathf.Lerp(start, endValue, t));
			});
		}
	}
}
