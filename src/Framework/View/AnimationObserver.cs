/*
 * Drives an Animator either by trigger (PlayTransition) or by jumping straight to a state (Play),
 * and keeps callbacks in fields. The callbacks fire only when something calls KeyFrame or
 * AnimationEnd. Each overload replaces only the callbacks it is given, and the others keep their
 * previous values.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Sounds;

namespace Client.Framework.View
{
	[RequireComponent( typeof( Animator ) )]
	public class AnimationObserver : SystemBehaviour
	{
		public enum Key
		{
			AnimationEnd,
			PlaySE,
		}

		Animator _animator;

		public Animator animator {
			get {
				if( _animator == null ) {
					_animator = GetComponent<Animator>();
				}

				return _animator;
			}
		}

		/// <summary>
		/// Last trigger or state name requested. PlayTransition compares against it to skip
		/// repeats.
		/// </summary>
		public string currentAnimationKey;

		public virtual void PlayTransition( string key, bool force = false )
		{
			// Repeating the same key without force is ignored, so calling this every frame does
			// not keep re-setting the trigger.
			if( ( !force ) && ( currentAnimationKey == key ) ) {
				return;
			}
			if( currentAnimationKey != string.Empty ) {
				// Clears the previous trigger so that, if it has not been consumed yet, it cannot
				// fire after the new one.
				animator.ResetTrigger( currentAnimationKey );
			}
			currentAnimationKey = key;
			animator.SetTrigger( currentAnimationKey );
		}

        public virtual void PlayTransition(string key, System.Action onCompleted, bool force = false)
        {
            this.onCompleted = onCompleted;
            PlayTransition(key, force);
        }

        public void PlayTransition(string key, System.Action<string> keyFrameFunction, System.Action onCompleted, bool force = false)
        {
            keyFrameNotify = keyFrameFunction;
            this.onCompleted = onCompleted;
            PlayTransition(key, force);
        }

		public void Play( string key )
		{
			currentAnimationKey = key;
			// Starts the state on layer 0 at normalized time 0, restarting it even when it is
			// already playing.
			animator.Play( key, 0, 0 );
		}

        public void Play(string key, System.Action onCompleted)
        {
            this.onCompleted = onCompleted;
            Play(key);
        }

        public void Play(string key, System.Action<string> keyFrameFunction, System.Action onCompleted)
        {
            keyFrameNotify = keyFrameFunction;
            this.onCompleted = onCompleted;
            Play(key);
        }

		public void PlaySE( string key )
		{
			GameSingleton<SoundManager>.Instance.PlaySE( key );
		}

        /// <summary>
        /// Defaults to a no-op so KeyFrame is harmless before a handler is given.
        /// </summary>
        private System.Action<string> keyFrameNotify = (c) => { };

		public void KeyFrame( string key )
		{
            keyFrameNotify(key);
		}

        /// <summary>
        /// The callback is not cleared after it fires, so each later AnimationEnd calls it again
        /// until it is replaced.
        /// </summary>
        private System.Action onCompleted = () => { };

        public void AnimationEnd()
        {
            onCompleted();
        }

		public void ActiveFalse()
		{
			cachedGameObject.SetActive( false );
		}

		public void ActiveTrue()
		{
			cachedGameObject.SetActive( true );
		}
	}
}
