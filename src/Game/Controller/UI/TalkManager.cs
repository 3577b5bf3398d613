namespace Client.Game.Controller.UI
{
	using System.Collections.Generic;
	using Framework.Core;
	using Game.Actor;
	using UnityEngine;

	/// <summary>
	/// Chooses a cat's whisper line for its state and sub-state and shows it in the cat's label
	/// comment (the 私语 mode of the footer name button).
	/// </summary>
	public class TalkManager : GameSingleton<TalkManager>
	{
		public enum SubState
		{
			Normal,
			Touch,
			Action,
			Escape,
		}

		/// <summary>
		/// Seconds a line stays before an unforced one may replace it.
		/// </summary>
		private const float ShowTime = 3f;

		/// <summary>
		/// Lines keyed by state name and sub-state; a missing sub-state falls back to Normal.
		/// </summary>
		private Dictionary<string, string[]> lineDict = new Dictionary<string, string[]>()
		{
			{ "CatIdle.Normal", new[] { "今天也很悠闲喵~", "接下来做什么好呢？", "喵~" } },
			{ "CatIdle.Touch", new[] { "好舒服喵~", "再摸摸我嘛~", "咕噜咕噜……" } },
			{ "CatIdleB.Normal", new[] { "坐一会儿吧。", "发会儿呆……" } },
			{ "CatIdleB.Action", new[] { "喵！喵！", "有人在吗~？" } },
			{ "CatIdleB.Escape", new[] { "洗洗脸……", "要把毛舔干净才行。" } },
			{ "CatIdleB.Touch", new[] { "嘿嘿，被摸了~", "那里再来一下！" } },
			{ "CatIdleC.Normal", new[] { "趴着最舒服了。", "懒洋洋的……" } },
			{ "CatIdleC.Touch", new[] { "呼噜呼噜……", "不要停喵~" } },
			{ "CatIdleCMessage.Normal", new[] { "肚皮给你看~", "要不要摸摸肚子？" } },
			{ "CatIdleCMessage.Touch", new[] { "好痒喵！", "嘻嘻，好痒~" } },
			{ "CatSofa.Normal", new[] { "沙发是我的地盘！", "沙发上好舒服~" } },
			{ "CatSofa.Touch", new[] { "在沙发上被摸最棒了~" } },
			{ "CatDoor.Normal", new[] { "磨磨爪子！", "门外面有什么呢？" } },
			{ "CatEat.Normal", new[] { "肚子饿了！", "开饭啦！" } },
			{ "CatEat.Action", new[] { "好吃好吃！", "吧唧吧唧……" } },
			{ "CatRideRobot.Normal", new[] { "出发喵！", "机器人，冲呀！" } },
			{ "CatTailRobot.Normal", new[] { "那是什么？", "等等我！" } },
			{ "CatTailRobot.Action", new[] { "抓到你了！", "看我的猫拳！" } },
			{ "CatTailRobot.Escape", new[] { "哇，过来了！", "快逃喵！" } },
			{ "CatButterfly.Normal", new[] { "是蝴蝶！", "别跑喵！" } },
			{ "CatButterfly.Action", new[] { "差一点就抓到了！", "喵呜！" } },
			{ "CatBucket.Normal", new[] { "这个箱子刚刚好~", "里面好凉快~" } },
			{ "CatBucket.Touch", new[] { "从箱子里探出头~" } },
			{ "CatHit.Normal", new[] { "别挤我！", "哼！猫拳！" } },
			{ "CatEscapeRobot.Normal", new[] { "哇，机器人来了！", "吓我一跳！" } },
		};

		/// <summary>
		/// State and sub-state of each cat's current line, and the time it was shown.
		/// </summary>
		private Dictionary<CatActor, KeyValuePair<string, float>> shownDict = new Dictionary<CatActor, KeyValuePair<string, float>>();

		/// <summary>
		/// Shows a line for the state unless the cat's last line, for the same state and
		/// sub-state, is younger than ShowTime and force is false. States without lines leave the
		/// comment as it is.
		/// </summary>
		public void SetState(CatActor cat, string stateName, SubState sub, bool force = false)
		{
			var key = stateName + "." + sub;
			KeyValuePair<string, float> shown;
			if (!force && this.shownDict.TryGetValue(cat, out shown) && shown.Key == key && Time.time - shown.Value < ShowTime)
			{
				return;
			}
			string[] lines;
			if (!this.lineDict.TryGetValue(key, out lines) && !this.lineDict.TryGetValue(stateName + "." + SubState.Normal, out lines))
			{
				return;
			}
			this.shownDict[cat] = new KeyValuePair<string, float>(key, Time.time);
			cat.catView.SetComment(lines[AMath.Rand(0, lines.Length - 1)]);
		}
	}
}
