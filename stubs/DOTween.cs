// Stand-in for DOTween (DG.Tweening): only the position shake that the game calls, moved on by
// the stand-in engine's frames.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutCirc
	}

	public class Tweener
	{
		internal Ease ease = Ease.Linear;

		public Tweener SetEase(Ease ease)
		{
			this.ease = ease;
			return this;
		}

		/// <summary>
		/// How far along the tween is, 0 to 1, at the share of its duration that has passed.
		/// </summary>
		internal float Evaluate(float elapsed)
		{
			return ease == Ease.OutCirc ? (float)Math.Sqrt(1f - (elapsed - 1f) * (elapsed - 1f)) : elapsed;
		}
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// Moves the position to a new random point about its start, within strength on each axis,
		/// vibrato times over the duration, then puts it back at its start.
		/// </summary>
		public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			Tweener tweener = new Tweener();
			Engine.StartRoutine(Shake(tweener, target, duration, strength, vibrato));
			return tweener;
		}

		static IEnumerator Shake(Tweener tweener, Transform target, float duration, Vector3 strength, int vibrato)
		{
			Vector3 start = target.position;
			int seed = new System.Random().Next();
			float elapsed = 0f;
			// The tween starts on the next frame, once SetEase has been called.
			yield return null;

			while ((elapsed += Time.deltaTime) < duration)
			{
				int step = (int)(tweener.Evaluate(elapsed / duration) * vibrato);
				System.Random random = new System.Random(seed + step);
				target.position = start + new Vector3(Offset(random, strength.x), Offset(random, strength.y), Offset(random, strength.z));
				yield return null;
			}

			target.position = start;
		}

		static float Offset(System.Random random, float strength)
		{
			return (float)(random.NextDouble() * 2 - 1) * strength;
		}
	}
}
