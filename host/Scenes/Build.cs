// Scene and prefab builders: the engine player's scene files in code. Objects, their components and the fields an inspector would set.
using System;
using UnityEngine;
using EngineHost;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            RegisterMenus();
            RegisterLevel();
            RegisterGarden();
            RegisterMiniGames();
            RegisterEditor();
            RegisterPurchase();
        }

        static partial void RegisterMenus();
        static partial void RegisterLevel();
        static partial void RegisterGarden();
        static partial void RegisterMiniGames();
        static partial void RegisterEditor();
        static partial void RegisterPurchase();

        static void Scene(string name, Action build) { Engine.RegisterScene(name, build); }
        static void Prefab(string name, Func<GameObject> build) { Engine.RegisterPrefab(name, build); }

        /// <summary>An object under a parent at a local position.</summary>
        static GameObject Go(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            go.transform.localPosition = new Vector3(x, y, 0);
            if (!active) go.SetActive(false);
            return go;
        }

        static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

        /// <summary>A blank placeholder sprite (art is not in the repo).</summary>
        static tk2dSprite Sprite(string name, GameObject parent, string sprite = "blank", float x = 0, float y = 0)
        {
            var s = Add<tk2dSprite>(Go(name, parent, x, y));
            s.SetSprite(sprite);
            return s;
        }

        static TMPro.TextMeshPro Text(string name, GameObject parent, string text = "", float x = 0, float y = 0)
        {
            var t = Add<TMPro.TextMeshPro>(Go(name, parent, x, y));
            t.text = text;
            return t;
        }

        static tk2dTextMesh TextMesh(string name, GameObject parent, string text = "", float x = 0, float y = 0)
        {
            var t = Add<tk2dTextMesh>(Go(name, parent, x, y));
            t.text = text;
            return t;
        }

        static BoxCollider Collider(GameObject go, float w = 1, float h = 1)
        {
            var c = Add<BoxCollider>(go);
            c.size = new Vector3(w, h, 1);
            return c;
        }

        /// <summary>A clickable tk2d button whose click sends a message to target.</summary>
        static tk2dUIItem Button(string name, GameObject parent, GameObject target = null, string onClick = null, float x = 0, float y = 0, string onRelease = null)
        {
            var go = Go(name, parent, x, y);
            Add<tk2dSprite>(go).SetSprite(name);
            Collider(go);
            var item = Add<tk2dUIItem>(go);
            item.sendMessageTarget = target;
            if (onClick != null) item.SendMessageOnClickMethodName = onClick;
            if (onRelease != null) item.SendMessageOnReleaseMethodName = onRelease;
            return item;
        }

        /// <summary>A button with the hover/disabled states the game switches on and off.</summary>
        static tk2dUIHoverDisabledItem HoverButton(string name, GameObject parent, GameObject target = null, string onClick = null, float x = 0, float y = 0)
        {
            var item = Button(name, parent, target, onClick, x, y);
            var hover = Add<tk2dUIHoverDisabledItem>(item.gameObject);
            hover.uiItem = item;
            return hover;
        }

        /// <summary>A button that closes a dialog, as the scenes' cancel and no buttons do.</summary>
        static GameObject CloseButton(string name, GameObject parent, GameObject dialog, float x = 0, float y = 0)
        {
            var go = Button(name, parent, null, null, x, y).gameObject;
            Add<CloseDialogIfClicked>(go).Dialog = dialog;
            return go;
        }

        /// <summary>A full-screen black sprite that fades in and out.</summary>
        static SpriteFadeInOut Fader(string name, GameObject parent, bool active = true)
        {
            var s = Sprite(name, parent, "black");
            s.color = Color.black;
            var f = Add<SpriteFadeInOut>(s.gameObject);
            if (!active) s.gameObject.SetActive(false);
            return f;
        }

        /// <summary>A modal dialog, inactive until shown, with its dimmed Black backdrop.</summary>
        static GameObject Dialog(string name, GameObject parent = null)
        {
            var d = Go(name, parent);
            Sprite("Black", d, "black").color = new Color(0, 0, 0, 0);
            d.SetActive(false);
            return d;
        }

        static tk2dUIToggleButton Toggle<T>(string name, GameObject parent, float x = 0, float y = 0) where T : tk2dUIToggleButton
        {
            var item = Button(name, parent, null, null, x, y);
            var t = Add<T>(item.gameObject);
            t.uiItem = item;
            return t;
        }

        static tk2dUIToggleButtonGroup Group(GameObject go, GameObject target, string onChange, params tk2dUIToggleButton[] buttons)
        {
            var g = Add<tk2dUIToggleButtonGroup>(go);
            g.ToggleBtns = buttons;
            g.sendMessageTarget = target;
            if (onChange != null) g.SendMessageOnChangeMethodName = onChange;
            return g;
        }

        /// <summary>The Main object every scene holds, with a new SaveData as the inspector sets it.</summary>
        static Main MainObject()
        {
            var main = Add<Main>(Go("Main"));
            main.SaveData = new SaveData { playerList = new System.Collections.Generic.List<Player>() };
            return main;
        }

        /// <summary>The Log the garden and level scenes hold, pointed at the log server when one runs.</summary>
        static Log LogObject()
        {
            var log = Add<Log>(Go("Log"));
            if (LogServer.Url != null)
            {
                log.addLogURL = LogServer.Url + "LogLevel.php?";
                log.addGameLogURL = LogServer.Url + "LogGame.php?";
            }
            return log;
        }

        static Camera MainCamera()
        {
            var go = Go("Main Camera");
            go.tag = "MainCamera";
            return Add<Camera>(go);
        }
    }
}
