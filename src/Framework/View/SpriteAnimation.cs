using Client.Framework.Core;
using Client.Framework.Resource;
using Client.Game.Model;
using Client.Game.View.Map;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Framework.View
{
	/// <summary>
	/// Same frame stepping as ImageAnimation but sets a SpriteRenderer through TiledView, using its
	/// spriteSheetFile.
	/// </summary>
	public class SpriteAnimation : TiledView
	{
		SpriteAnimationModel currentAnimationModel;

		Dictionary<string, SpriteAnimationModel> animationDict = new Dictionary<string, SpriteAnimationModel>();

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

		/// <summary>
		/// Sets the animation.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="motion">Motion.</param>
		public void SetAnimation(string key, SpriteAnimationModel motion)
		{
			// The first motion per key wins; re-registering does not replace it.
			if (!animationDict.ContainsKey(key)) {
				animationDict[key] = motion;
			}
		}

		/// <summary>
		/// Play the specified key.
		/// </summary>
		/// <param name="key">Key.</param>
		public void Play(string key)
		{
			// Unknown keys and empty frame lists leave the current animation playing.
			if (!animationDict.ContainsKey(key)) {
				return;
			}

			if (animationDict[key].spriteNameList.Count == 0) {
				return;
			}
			// モーションキーを記録.
			currentMotionKey = key;
			// フレームをゼロクリア.
			currentFrame = 0;
			// モーションの初期カウンタは加算で初期化.
			currentIncrement = 1;
			// カレントモーションを設定.
			currentAnimationModel = animationDict[key];

			UpdateSprite();
		}

		/// <summary>
		/// Raises the update event.
		/// </summary>
		/// <param name="spf">Spf.</param>
		public void OnUpdate(float spf)
		{
			// スプライトモーション未設定なら処理終了.
			if (currentAnimationModel == null) {
				return;
			}

			// インターバルを計算.
			interval += spf;
			// まだまだ待機.
			if (interval < currentAnimationModel.interval) {
				return;
			}

			// 経過時間リセット
			interval = 0;
			// 再生する場面加減算.
			currentFrame += currentIncrement;

			// 再生場面が範囲を超えている場合
			if (currentFrame < 0 || currentAnimationModel.spriteNameList.Count <= currentFrame) {
				// Once stops on the last frame; Loop jumps to frame 0; Return reverses direction,
				// e.g. 0,1,2,1,0 for three frames.
				switch (currentAnimationModel.playType) {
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
						currentIncrement = -currentIncrement;
						currentFrame = Mathf.Clamp(currentFrame + currentIncrement * 2, 0, currentAnimationModel.spriteNameList.Count - 1);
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
			// Logs on every frame change.
			Debug.Log("spriteSheetFile:" + spriteSheetFile + "frame:" + currentFrame + " / sprite:" + currentAnimationModel.spriteNameList[currentFrame]);

			var sprite = GameSingleton<ResourceManager>.Instance.GetSprite(spriteSheetFile, currentAnimationModel.spriteNameList[currentFrame]);
			UpdateSprite(sprite);
		}
	}
}
