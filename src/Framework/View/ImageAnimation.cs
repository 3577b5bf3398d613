using Client.Framework.Core;
using Client.Framework.Resource;
using System;
using System.Collections.Generic;
using Client.Game.Model;

namespace Client.Framework.View
{
	/// <summary>
	/// Frame-based UI image animation driven by OnUpdate rather than Update; frames are names
	/// looked up in the sprite sheet set by SetSpriteSheetFile.
	/// </summary>
	public class ImageAnimation : UIImageBehaviour
	{
		SpriteAnimationModel currentAnimationModel;

		Dictionary<string, SpriteAnimationModel> animationDict = new Dictionary<string, SpriteAnimationModel> ();

		/// <summary>
		/// Gets the current motion key.
		/// </summary>
		/// <value>The current motion key.</value>
		public string currentMotionKey { get; private set; }

		/// <summary>
		/// 次の場面遷移時間.
		/// </summary>
		public float interval { get; private set; }

		/// <summary>
		/// 次の場面増減値.
		/// </summary>
		public int currentIncrement { get; private set; }

		/// <summary>
		/// The index of the current frame.
		/// </summary>
		public int currentFrame { get; private set; }

        string spriteSheetFile;

        public void SetSpriteSheetFile(string file)
        {
            spriteSheetFile = file;
        }

		/// <summary>
		/// Sets the animation.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="motion">Motion.</param>
		public void SetAnimation( string key, SpriteAnimationModel motion )
		{
			// The first motion stored under a key is kept; later calls with the same key are
			// ignored.
			if( !animationDict.ContainsKey( key ) ) {
				animationDict[ key ] = motion;
			}
		}


		/// <summary>
		/// Play the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Play( string key, Action<string> onKeyFrame, Action onCompleted )
		{
			Play( key );
		}


		public void Play( string key, Action onCompleted )
		{
			Play( key );
		}


		/// <summary>
		/// Play the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Play( string key )
		{
			if( !animationDict.ContainsKey( key ) ) {
				return;
			}

			if( animationDict[ key ].spriteNameList.Count == 0 ) {
				return;
			}
			// モーションキーを記録.
			currentMotionKey = key;
			// フレームをゼロクリア.
			currentFrame = 0;
			// モーションの初期カウンタは加算で初期化.
			currentIncrement = 1;
			// カレントモーションを設定.
			currentAnimationModel = animationDict[ key ];

			UpdateSprite();
		}

		/// <summary>
		/// Raises the update event.
		/// </summary>
		/// <param name="spf">Spf.</param>
		public void OnUpdate( float spf )
		{
			// スプライトモーション未設定なら処理終了.
			if( currentAnimationModel == null ) {
				return;
			}

			// インターバルを計算.
			interval += spf;
			// まだまだ待機.
			if( interval < currentAnimationModel.interval ) {
				return;
			}

			// 経過時間リセット
			interval = 0;
			// 再生する場面加減算.
			currentFrame += currentIncrement;

			// 再生場面が範囲を超えている場合
			if( currentFrame < 0 || currentAnimationModel.spriteNameList.Count <= currentFrame ) {
				// Once stops updating and leaves the last frame shown. Return bounces back, e.g.
				// with 3 frames the sequence is 0,1,2,1,0,1.
				switch( currentAnimationModel.playType ) {
					// アニメーション一回きり.
					case SpriteAnimationModel.PlayType.Once:
						currentAnimationModel = null;
						break;

					// アニメーションループさせる.
					case SpriteAnimationModel.PlayType.Loop:
						currentFrame = 0;
						UpdateSprite();
						break;

					// アニメーション逆再生.
					case SpriteAnimationModel.PlayType.Return:
						// A single-frame Return list steps from 1 back to 0 and keeps showing
						// frame 0.
						currentIncrement = -currentIncrement;
						currentFrame = UnityEngine.Mathf.Clamp(currentFrame + currentIncrement * 2, 0, currentAnimationModel.spriteNameList.Count - 1);
						UpdateSprite();
						break;
				}
			} else {
				UpdateSprite();
			}
		}


		/// <summary>
		/// Updates the sprite.
		/// </summary>
		void UpdateSprite()
		{
            var sprite = GameSingleton<ResourceManager>.Instance.GetSprite(spriteSheetFile, currentAnimationModel.spriteNameList[currentFrame]);
            SetImage( sprite );
		}
	}
}
