/*
 * Wraps a legacy Animation component. PlayTransition cross-fades to a named clip, and Update polls
 * that clip and calls the completion callback once when it stops playing. PlayTransition clears
 * onCompleted, so the overloads must store their callback after calling it.
 */
using UnityEngine;
using Client.Framework.Core;
using Client.Framework.Sounds;

namespace Client.Framework.View
{
	[RequireComponent( typeof( Animation ) )]

	public class LegacyAnimationObserver : SystemBehaviour
	{
		public enum Key
		{
			AnimationEnd,
			PlaySE,
		}

		Animation _animation;

        public Animation animation
        {
			get {
				if( _animation == null ) {
					_animation = GetComponent<Animation>();
				}

				return _animation;
			}
		}

		string currentAnimationKey;

		public virtual void PlayTransition( string key, bool force = false )
		{
			// A repeated key is ignored unless force is set. Update empties the key when a clip
			// finishes, so the same clip can then be played again.
			if( ( !force ) && ( currentAnimationKey == key ) ) {
				return;
			}
            // This drops any callback from an earlier call. Setting a callback before this line
            // would lose it.
            onCompleted = null;
			currentAnimationKey = key;
			animation.CrossFade( currentAnimationKey );
		}

        public virtual void PlayTransition(string key, System.Action onCompleted, bool force = false)
        {
            PlayTransition(key, force);
            this.onCompleted = onCompleted;
        }

        public void PlayTransition(string key, System.Action<string> keyFrameFunction, System.Action onCompleted, bool force = false)
        {
            PlayTransition(key, force);
            // The plain overload never resets keyFrameNotify, so a handler stays until replaced.
            keyFrameNotify = keyFrameFunction;
            this.onCompleted = onCompleted;
        }

        private System.Action<string>   keyFrameNotify = (c) => { };
        private System.Action           onCompleted = () => { };

		public void KeyFrame( string key )
		{
            keyFrameNotify(key);
		}

        public void AnimationEnd()
        {
            Debug.Log("AnimationEnd");
            // onCompleted can be null here, because PlayTransition and Update both clear it.
            if (onCompleted != null)
            {
                onCompleted();
            }
        }

		public void ActiveFalse()
		{
			cachedGameObject.SetActive( false );
		}

		public void ActiveTrue()
		{
			cachedGameObject.SetActive( true );
		}

        void Update()
        {
            // Polling only happens while a callback is pending and a clip key is set.
            if(onCompleted != null && !string.IsNullOrEmpty( currentAnimationKey ))
            {
                // Reads the backing field, which the animation getter filled during
                // PlayTransition.
                if( !_animation.IsPlaying( currentAnimationKey ) )
                {
                    AnimationEnd();
                    // Clearing both the key and the callback makes the callback fire only once per
                    // transition.
                    currentAnimationKey = string.Empty;
                    onCompleted = null;
                }
            }
        }
	}
}
