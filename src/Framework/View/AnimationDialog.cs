/*
 * Dialog that opens and closes by playing named animations through an AnimationObserver. Show
 * activates the object and then plays the open animation. Hide plays the close animation, and only
 * when the observer's AnimationEnd is called does it deactivate the object and run the stored
 * close callback.
 */
using UnityEngine;
using System;

namespace Client.Framework.View
{
	public class AnimationDialog : IDialog
    {
		[SerializeField]
		protected	string					openAnimation	= "Open";

		[SerializeField]
		protected	string					closeAnimation	= "Close";

		[SerializeField]
		protected	AnimationObserver		animation;

		public Action onClicked = () => { };
		public Action onClosed = () => { };

		public void Open()
		{
			Show();
		}

		public void Close()
		{
			Hide();
		}

		public override void Show( Action onClosed = null )
		{
            if (onClosed != null)
            {
                // The stored callback changes only when a non-null one is passed, so an earlier
                // callback is kept for the next close.
                this.onClosed = onClosed;
            }
			cachedGameObject.SetActive( true );
			// The empty callback replaces a pending close completion, so a Show during a close
			// stops that close from deactivating the object.
			animation.Play( openAnimation, () => {} );
		}

        public override void Hide(Action onclosed = null)
        {
            if (onclosed != null)
            {
                 this.onClosed = onclosed;
            }
			animation.Play( closeAnimation, () => {
				cachedGameObject.SetActive( false );
				if( onClosed != null ) {
					onClosed();
				}
			} );
		}

		public override bool IsActive()
		{
			return cachedGameObject.activeSelf;
		}

		public virtual void OnClick()
		{
			onClicked();
		}
    }
}
