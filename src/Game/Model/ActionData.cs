namespace Client.Game.Model
{
    using System.Collections.Generic;
    using Client.Framework.Core;
    using Client.Framework.Dao;
    using Client.Game.Actor;

    /// <summary>
    /// The skills table in menu order. Ids rise with the order: first the unlock chain of cat
    /// actions and helper purchases (0 and 1 learned from the start), then the entries bought
    /// each time. An entry is learned when EnableAction{id} is saved as 1; id 1 is always
    /// learned, as in ActionDialog, so the lottery never draws from an empty list.
    /// </summary>
    public class ActionData : Singleton<ActionData>
    {
        public enum Type
        {
            CatAction,
            BuyButterfly,
            BuyRobot,
            ChangeBGM,
            ChangeColor,
            BuyCat,
            BuyHat,
        }

        public enum State
        {
            None,
            SofaIdle,
            SofaSleep,
            SofaMessage,
        }

        public List<ActionModel> actionList = new List<ActionModel>()
        {
            new ActionModel(0, "休息", 0, Type.CatAction, CatActor.State.CatIdle),
            new ActionModel(1, "睡觉", 0, Type.CatAction, CatActor.State.CatSleep),
            new ActionModel(2, "坐下", 10, Type.CatAction, CatActor.State.CatIdleB),
            new ActionModel(3, "吃饭", 30, Type.CatAction, CatActor.State.CatEat),
            new ActionModel(4, "趴下", 50, Type.CatAction, CatActor.State.CatIdleC),
            new ActionModel(5, "磨爪子", 80, Type.CatAction, CatActor.State.CatDoor),
            new ActionModel(6, "上沙发", 100, Type.CatAction, CatActor.State.CatSofa, State.SofaIdle),
            new ActionModel(7, "翻肚皮", 150, Type.CatAction, CatActor.State.CatIdleCMessage),
            new ActionModel(8, "和蝴蝶玩", 200, Type.BuyButterfly, CatActor.State.CatButterfly),
            new ActionModel(9, "在沙发上睡", 250, Type.CatAction, CatActor.State.CatSofa, State.SofaSleep),
            new ActionModel(10, "钻箱子", 300, Type.CatAction, CatActor.State.CatBucket),
            new ActionModel(11, "骑扫地机器人", 400, Type.BuyRobot, CatActor.State.CatRideRobot),
            new ActionModel(12, "追扫地机器人", 500, Type.CatAction, CatActor.State.CatTailRobot),
            new ActionModel(13, "在沙发上撒娇", 600, Type.CatAction, CatActor.State.CatSofa, State.SofaMessage),
            new ActionModel(14, "更换音乐", 100, Type.ChangeBGM, CatActor.State.None),
            new ActionModel(15, "更换毛色", 300, Type.ChangeColor, CatActor.State.None),
            new ActionModel(16, "领养小猫", 1000, Type.BuyCat, CatActor.State.None),
            new ActionModel(17, "更换帽子", 0, Type.BuyHat, CatActor.State.None),
        };

        /// <summary>
        /// Footer line for each cat state, keyed by state name.
        /// </summary>
        private Dictionary<string, string> commentDict = new Dictionary<string, string>()
        {
            { CatActor.State.CatInit.ToString(), "小猫醒来了。" },
            { CatActor.State.CatIdle.ToString(), "小猫在四处张望。" },
            { CatActor.State.CatIdleB.ToString(), "小猫坐了下来。" },
            { CatActor.State.CatIdleC.ToString(), "小猫趴了下来。" },
            { CatActor.State.CatIdleCMessage.ToString(), "小猫翻过身露出了肚皮。" },
            { CatActor.State.CatSleep.ToString(), "小猫睡着了。" },
            { CatActor.State.CatSofa.ToString(), "小猫跳上了沙发。" },
            { CatActor.State.CatDoor.ToString(), "小猫在门边磨爪子。" },
            { CatActor.State.CatMove.ToString(), "小猫在房间里走来走去。" },
            { CatActor.State.CatEat.ToString(), "小猫在吃饭。" },
            { CatActor.State.CatEatEnd.ToString(), "小猫吃饱了。" },
            { CatActor.State.CatRideRobot.ToString(), "小猫骑上了扫地机器人。" },
            { CatActor.State.CatTailRobot.ToString(), "小猫在追扫地机器人。" },
            { CatActor.State.CatButterfly.ToString(), "小猫在追蝴蝶。" },
            { CatActor.State.CatTouch.ToString(), "小猫很开心。" },
            { CatActor.State.CatBucket.ToString(), "小猫钻进了箱子里。" },
            { CatActor.State.CatHit.ToString(), "小猫和同伴撞到了一起。" },
            { CatActor.State.CatEscapeRobot.ToString(), "小猫躲开了扫地机器人。" },
        };

        public int GetArrayIndex(int id)
        {
            return this.actionList.FindIndex(model => model.id == id);
        }

        public ActionModel GetById(int id)
        {
            return this.actionList.Find(model => model.id == id);
        }

        /// <summary>
        /// The entry after the one with this id, or null at the end of the list.
        /// </summary>
        public ActionModel GetNextModel(int id)
        {
            var index = this.GetArrayIndex(id) + 1;
            return index < this.actionList.Count ? this.actionList[index] : null;
        }

        /// <summary>
        /// Draws one learned entry of the unlock chain, each with the same chance.
        /// </summary>
        public ActionModel LotModel()
        {
            var list = this.actionList.FindAll(model => model.IsCatAction() && IsEnable(model.id));
            return list[AMath.Rand(0, list.Count - 1)];
        }

        public bool IsBuyButterfly()
        {
            return IsEnable(this.actionList.Find(model => model.type == Type.BuyButterfly).id);
        }

        public bool IsBuyRobot()
        {
            return IsEnable(this.actionList.Find(model => model.type == Type.BuyRobot).id);
        }

        public string GetComment(string stateName)
        {
            string comment;
            return this.commentDict.TryGetValue(stateName, out comment) ? comment : string.Empty;
        }

        private static bool IsEnable(int id)
        {
            return id == 1 || UserData.Instance.GetInt(GameConfig.SaveKey.EnableAction.ToString() + id, 0) == 1;
        }
    }
}
