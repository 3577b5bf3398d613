/*
 * Spawns count pooled coin images that fly from start_position to end_position along a curved
 * path. Each coin gets two DOTween sequences: one moves it and runs the callbacks, and one reveals
 * it and animates its scale. Coins start in groups, and each group starts create_interval after
 * the previous one. goalFunc runs as each coin arrives. finishFunc runs when the last coin's move
 * completes, and that coin never starts earlier than any other.
 */
using Client.Framework.Core;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Client.Framework.View
{
	/// <summary>
	/// コインエフェクトのジェネレーター.
	/// </summary>
	public class CoinEffectGenerater
	{
		/// <summary>
		/// Create the specified coin.
		/// </summary>
		/// <param name="prefab">Prefab.</param>
		/// <param name="parent">Parent.</param>
		/// <param name="start_position">Start position.</param>
		/// <param name="end_position">End position.</param>
		/// <param name="count">Count.</param>
		/// <param name="width">Width.</param>
		/// <param name="create_interval">Create interval.</param>
		/// <param name="move_time">Move time.</param>
		/// <param name="delay">Delay.</param>
		/// <param name="startFunc">Start func.</param>
		/// <param name="goalFunc">Goal func.</param>
		/// <param name="finishFunc">Finish func.</param>
		public static void Create( GameObject prefab,
								   Transform parent,
								   Vector3 start_position,
								   Vector3 end_position,
								   int count,
								   float width = 50.0f,
								   float create_interval = 0.05f,
								   float move_time = 1.2f,
								   float delay = 0.0f,
								   Action startFunc = null,
								   Action goalFunc = null,
								   Action finishFunc = null )
		{
			float rotateZ;
			Vector3 vect;
			Vector3 velocity;
			Vector3 randomVect;
			Vector3 wayPoint;

			GameObject obj;

			vect = end_position - start_position;

			// Example: with count 12, groupSize is 2, so coins 0–1 start at 0 s, coins 2–3 at 0.05
			// s, and coin 11 at 0.25 s. With count 3, groupSize is 1.
			int groupSize = Mathf.Max( count / 5, 1 );

			for( int i = 0; i < count; i++ ) {
				// Side offset: a random length from 0 to width along the travel direction. It is
				// then rotated 90° left or right about Z so it points across the path.
				randomVect = vect.normalized * AMath.FRand( 0, width );
				// 左右にランダムに開く.
				rotateZ = ( AMath.Rand( 0, 100 ) < 50 ) ? 90.0f : -90.0f;
				var rotation = Quaternion.Euler( 0.0f, 0.0f, rotateZ );
				randomVect = rotation * randomVect;
				// 速度は行き先方向にランダム適用.
				velocity = vect*AMath.FRand( 0.2f, 0.5f );
				// With two or fewer coins the sideways spread is dropped, so the bend point lies
				// on the straight line.
				if( count <= 2 ) {
					randomVect = Vector3.zero;
				}
				// This bend point is the first node of the Catmull-Rom path. Positions are in the
				// parent's local space because localPosition is used.
				wayPoint = start_position + velocity + randomVect;

				obj = SceneSingleton<ObjectPool>.Instance.CreateGameObject( prefab );
				Transform objTransform = obj.transform;

				objTransform.SetParent( parent );
				objTransform.localScale = Vector3.one;
				objTransform.localPosition = start_position;
				objTransform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );

				Image image = obj.GetComponent<Image>();
				// Alpha 0 hides the coin until the reveal callback in the color sequence runs.
				image.color = new Color( 1, 1, 1, 0 );

				var wayPoints = new Vector3[] { wayPoint, end_position };
				var colorTime = i / groupSize * create_interval;


				var colorSeq = DOTween.Sequence();

				// The reveal comes 0.04 s after the move starts. The scale then grows to 0.8 over
				// 20% of move_time, holds for 70%, and shrinks to 0.5 over the last 10%. With
				// move_time 1.2 that is 0.24 s, 0.84 s and 0.12 s, so the coin is deactivated 0.04
				// s after its path ends.
				colorSeq.AppendInterval( colorTime + delay + 0.04f )
				.AppendCallback( () => {
					image.color = Color.white;
				} )
				.Append( objTransform.DOScale( new Vector3( 0.8f, 0.8f, 0.8f ), move_time * 0.2f ) )
				.AppendInterval( move_time * 0.7f )
				.Append( objTransform.DOScale( new Vector3( 0.5f, 0.5f, 0.5f ), move_time * 0.1f ) )
				.OnComplete( () => {
					objTransform.gameObject.SetActive( false );
				} );

				var moveSequence = DOTween.Sequence();

				// startFunc runs once per coin, at that coin's start time.
				moveSequence.AppendInterval( colorTime + delay )
				.AppendCallback( () => {
					if( startFunc != null ) {
						startFunc();
					}
				} )
				.Append( objTransform.DOLocalPath( wayPoints, move_time, PathType.CatmullRom, PathMode.Full3D, 10 ).SetEase( Ease.InCubic ) ); // 移動

				// ゴール到達時コールバック 最後の一つだけは完了時に呼び出す.
				if( i == count - 1 ) {
					// Only the final index also runs finishFunc, after its own goalFunc.
					moveSequence.OnComplete( () => {
						if( goalFunc != null ) {
							goalFunc();
						}
						if( finishFunc != null ) {
							finishFunc();
						}
					} );
				} else {
					moveSequence.OnComplete( () => {
						if( goalFunc != null ) {
							goalFunc();
						}
					} );
				}
			}

		}
	}
}
