// The prefabs the game loads by Resources path or holds in serialized fields, built in code as the prefab
// assets would be: the real components with their serialized fields filled; art is blank.
using System.Collections.Generic;
using Client.Framework.Actor;
using Client.Framework.View;
using Client.Game.Actor;
using Client.Game.View;
using Client.Game.View.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static CatGameHost.Build;

namespace CatGameHost
{
    static class Prefabs
    {
        public const string Cat = "Prefabs/Objects/Cat";
        public const string CatParam = "Prefabs/UGUI/CatParamView";
        public const string Butterfly = "Prefabs/Objects/Butterfly";
        public const string Robot = "Prefabs/Objects/Robot";
        public const string TapEffect = "Prefabs/Objects/TapEffect";
        public const string Hat = "Prefabs/Objects/Hats/Hat{0}";
        public const string HatButton = "Prefabs/UGUI/Dialog/HatButton";
        public const string ActionButton = "Prefabs/UGUI/Dialog/ActionButton";
        public const string BGMButton = "Prefabs/UGUI/Dialog/BGMButton";
        public const string MenuButton = "Prefabs/UGUI/Dialog/MenuButton";
        public const string HeartEffect = "Prefabs/UGUI/HeartEffect";
        public const int HatCount = 14;

        /// <summary>
        /// The cat model's clips: these loop and send nothing; every other clip the states play (the
        /// one-shot motions) is the engine's default clip that sends AnimationEnd when it ends.
        /// </summary>
        static readonly string[] CatLoopClips =
        {
            "A_walk", "A_trot", "A_run", "A_dush", "A_idle", "A_idle_a", "A_idle_b", "A_cry", "A_eat", "A_jump",
            "A_nail", "A_bucket", "C_Sleep", "C_idle", "C_message", "C_wriggling", "D_idle", "E_idle",
        };

        public static void Register()
        {
            EngineHost.RegisterPrefab(Cat, BuildCat);
            EngineHost.RegisterPrefab(CatParam, BuildCatParam);
            EngineHost.RegisterPrefab(Butterfly, BuildButterfly);
            EngineHost.RegisterPrefab(Robot, BuildRobot);
            EngineHost.RegisterPrefab(TapEffect, BuildTapEffect);
            for (int i = 0; i < HatCount; i++)
            {
                string name = "Hat" + i;
                EngineHost.RegisterPrefab(string.Format(Hat, i), () => Obj(name, null, typeof(MeshRenderer)));
            }
            EngineHost.RegisterPrefab(HatButton, BuildHatButton);
            EngineHost.RegisterPrefab(ActionButton, BuildActionButton);
            EngineHost.RegisterPrefab(BGMButton, BuildBGMButton);
            EngineHost.RegisterPrefab(MenuButton, BuildMenuButton);
            EngineHost.RegisterPrefab(HeartEffect, () => Ui("HeartEffect", null, typeof(Image)));
        }

        public static GameObject Load(string path)
        {
            return Resources.Load<GameObject>(path);
        }

        static GameObject BuildCat()
        {
            var root = Obj("Cat", null, typeof(CatActor), typeof(CatView));
            // the touch and bump collider sits on a direct child: ObjectManager finds the cat as its parent
            var collision = Obj("Collision", root.transform, typeof(CapsuleCollider), typeof(CollisionObserver));
            var capsule = collision.GetComponent<CapsuleCollider>();
            capsule.isTrigger = true;
            capsule.center = new Vector3(0f, 0.35f, 0f);
            capsule.radius = 0.1f;
            capsule.height = 1f;
            capsule.direction = 2;
            var scale = Obj("Scale", root.transform);
            var model = Obj("Model", scale.transform, typeof(Animator), typeof(AnimationObserver));
            var clips = new List<(string, float, bool, string)>();
            foreach (var clip in CatLoopClips)
            {
                clips.Add((clip, 1f, true, null));
            }
            model.GetComponent<Animator>().runtimeAnimatorController = Clips(clips.ToArray());
            var mesh = Obj("Mesh", model.transform, typeof(SkinnedMeshRenderer));
            var head = Obj("Head", model.transform, new Vector3(0f, 0.6f, 0.35f));
            var sleep = Inactive(Obj("SleepEffect", root.transform, new Vector3(0f, 1f, 0f)));
            var happy = Inactive(Obj("HappyEffect", root.transform, new Vector3(0f, 1f, 0f)));
            var param = Obj("ParamPoint", root.transform, new Vector3(0f, 1.2f, 0f));

            var view = root.GetComponent<CatView>();
            Set(view, "paramViewPrefab", Load(CatParam));
            Set(view, "sleepEffect", sleep);
            Set(view, "happyEffect", happy);
            view.headTransform = head.transform;
            view.animation = model.GetComponent<AnimationObserver>();
            view.paramTransform = param.transform;
            view.scaleTransform = scale.transform;
            view.mesh = mesh.GetComponent<SkinnedMeshRenderer>();

            var actor = root.GetComponent<CatActor>();
            Set(actor, "collisionObserver", collision.GetComponent<CollisionObserver>());
            actor.catView = view;
            return root;
        }

        static GameObject BuildCatParam()
        {
            var root = Ui("CatParamView", null, typeof(CatParamView));
            // labels start hidden, as the footer's first mode (隐藏) shows them
            var name = Inactive(Ui("Name", root.transform));
            var comment = Inactive(Ui("Comment", root.transform));
            var view = root.GetComponent<CatParamView>();
            Set(view, "nameObject", name);
            Set(view, "nameText", Label("NameText", name.transform));
            Set(view, "weightText", Label("WeightText", name.transform));
            Set(view, "stressText", Label("StressText", name.transform));
            Set(view, "commentObject", comment);
            Set(view, "commentText", Label("CommentText", comment.transform));
            return root;
        }

        static GameObject BuildButterfly()
        {
            var root = Obj("Butterfly", null, typeof(ButterflyActor), typeof(SphereCollider));
            var sphere = root.GetComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = 0.2f;
            return root;
        }

        static GameObject BuildRobot()
        {
            var root = Obj("Robot", null, typeof(RobotActor), typeof(BoxCollider));
            var box = root.GetComponent<BoxCollider>();
            box.isTrigger = true;
            box.center = new Vector3(0f, 0.15f, 0f);
            box.size = new Vector3(0.8f, 0.3f, 0.8f);
            var robot = root.GetComponent<RobotActor>();
            robot.RidePivot = Obj("RidePivot", root.transform, new Vector3(0f, 0.3f, 0f)).transform;
            robot.TailPivot = Obj("TailPivot", root.transform, new Vector3(0f, 0.1f, -0.5f)).transform;
            return root;
        }

        static GameObject BuildTapEffect()
        {
            var root = Ui("TapEffect", null, typeof(Image), typeof(Animator), typeof(AnimationObserver));
            // the tap ring plays once and then turns itself off, so the manager can reuse it
            root.GetComponent<Animator>().runtimeAnimatorController = Clips(("Start", 0.5f, false, "ActiveFalse"));
            return root;
        }

        static GameObject BuildHatButton()
        {
            var button = CostButton<HatButton>("HatButton");
            Set(button, "hatImage", Ui("HatImage", button.transform, typeof(Image)).GetComponent<Image>());
            return button.gameObject;
        }

        static GameObject BuildActionButton()
        {
            return CostButton<ActionButton>("ActionButton").gameObject;
        }

        // name and cost labels, the heart icon and the normal and buy backgrounds
        static T CostButton<T>(string name) where T : ActionButton
        {
            var root = Button(name, null).gameObject;
            var button = root.AddComponent<T>();
            button.textList = new List<Text> { Label("Name", root.transform), Label("Cost", root.transform) };
            Set(button, "heartObject", Ui("Heart", root.transform, typeof(Image)));
            Set(button, "normalSprite", Sprite("button_normal"));
            Set(button, "buySprite", Sprite("button_buy"));
            return button;
        }

        static GameObject BuildBGMButton()
        {
            var root = Button("BGMButton", null).gameObject;
            Label("Text", root.transform);
            Label("PointText", root.transform);
            return root;
        }

        static GameObject BuildMenuButton()
        {
            // a text that takes the pointer: MenuDialog reads its label with GetComponentInChildren<Text>
            return Ui("MenuButton", null, typeof(Text), typeof(EventTrigger));
        }
    }
}
