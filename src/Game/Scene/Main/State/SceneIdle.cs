using Client.Framework.Core;
using Client.Framework.Scene;
using Client.Framework.Conf;
using Client.Framework.Utils;
using Client.Framework.View;
using Client.Framework.Actor;
using Client.Framework.Dao;
using Client.Framework.Native;
using Client.Framework.Exception;
using Client.Framework.Ad;
using Client.Framework.Sounds;
using Client.Framework.Extensions;
using Client.Framework.Tween;
using Client.Framework.DebugSystem;
using Client.Framework.UIComponent;
using Client.Framework.UseCase;

using Client.Game.Dialog;
using Client.Game.Channel;
using Client.Game.Model;
using Client.Game.Model.Dao;
using Client.Game.Native;
using Client.Game.UseCase;
using Client.Game.UseCase.Catgame;
using Client.Game.Actor;
using Client.Game.View.Dialog;
using Client.Game.View.Tutorial;
using Client.Game.View.Menu;
using Client.Game.Conf;
using Client.Game.Resource;
using Client.Game.Popup;
using Client.Game.Actor.Stage;
using Client.Game.Actor.Obstacle;
using Client.Game.Common;
using Client.Game.Controller.CameraPlugin;
using Client.Game.Controller.Grid;
using Client.Game.Controller.UI;

namespace Client.Game.Scene.Main.State
{
	/// <summary>
	/// The normal play state: each frame it advances every actor through the object manager and
	/// does nothing else.
	/// </summary>
	public class SceneIdle : FSMState<MainScene>
	{
		#region Virtual methods
		public override void OnStart()
		{
		}

		public override void OnUpdate()
		{
			// Actors move only while a state that calls this is active; in states that skip the
			// call, the actors stand still.
			SceneSingleton<ObjectManager>.Instance.OnUpdate();
		}

		public override void OnDestroy()
		{
		}
		#endregion
	}
}
