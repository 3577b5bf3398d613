/*
 * Defines the dialog contract (show, hide, active check) and a default dialog. The default dialog
 * opens by scaling from zero to full size over openTime. It closes by scaling back to zero, then
 * deactivates itself and calls the stored close callback.
 */
using UnityEngine;
using DG.Tweening;
using System;
using UnityEngine.UI;

namespace Client.Framework.View
{
    public abstract class IDialog : UIImageBehaviour
    {
        public abstract void Show( Action onClosed = null );
        public abstract void Hide( Action onClosed = null );
        public abstract bool IsActive();
    }

	public class DialogBase : IDialog
    {
		[SerializeField]
		protected float openTime = 0.25f;

        public Action onClicked = () => { };
        public Action onClosed = () => { };

		public override void Show( Action onClosed = null )
		{
            // The callback changes only when a non-null one is given. A callback passed to Show is
            // therefore the one that runs at the next Hide, unless Hide passes its own.
            if (onClosed != null)
            {
                this.onClosed = onClosed;
            }
			
			// A Hide still scaling down is dropped, so it cannot close the dialog shown now.
			cachedTransform.DOKill();
			// Starting from zero scale makes every Show play the full pop-in, even when it
			// interrupts a close.
			cachedRectTransform.localScale = Vector3.zero;
			cachedGameObject.SetActive( true );
			cachedTransform.DOScale( Vector3.one, openTime );
		}

		public override void Hide( Action onClosed = null )
		{
            if (onClosed != null)
            {
                this.onClosed = onClosed;
            }
			cachedTransform.DOScale( Vector3.zero, openTime )
			.OnComplete( () => {
				cachedGameObject.SetActive( false );
				// Reads the field, not the parameter, so a callback stored by an earlier Show also
				// runs here.
				this.onClosed();
			} );
		}

		/// <summary>
		/// Stays true during the closing tween until its completion deactivates the object.
		/// </summary>
		public override bool IsActive()
		{
			return cachedGameObject.activeSelf;
		}

		public void OnClick()
		{
			onClicked();
		}
	}
}
