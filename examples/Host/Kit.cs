// The host's scene-building helpers: what the engine's editor holds for each scene (objects,
// widgets with their inspector values, buttons wired to their handlers, blank placeholder art).
using System;
using UnityEngine;

namespace Host
{
    public static class Kit
    {
        /// <summary>A new object under parent (or at the root).</summary>
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent.transform;
            if (!active) go.SetActive(false);
            return go;
        }

        public static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        /// <summary>A prefab: an asset object registered under its resource path.</summary>
        public static GameObject Prefab(string path, Action<GameObject> fill)
        {
            GameObject go = Engine.Asset(path.Substring(path.LastIndexOf('/') + 1));
            fill(go);
            Engine.RegisterPrefab(path, go);
            return go;
        }

        public static UILabel Label(string name, GameObject parent, string text = "")
        {
            UILabel label = Add<UILabel>(name, parent);
            label.text = text;
            return label;
        }

        public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
        {
            UISprite sprite = Add<UISprite>(name, parent);
            sprite.spriteName = spriteName;
            return sprite;
        }

        /// <summary>A button: a collider to be tapped and a UIButtonMessage calling target.function.</summary>
        public static GameObject Button(string name, GameObject parent, GameObject target, string function, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<BoxCollider>();
            if (target != null)
            {
                UIButtonMessage message = go.AddComponent<UIButtonMessage>();
                message.target = target;
                message.functionName = function;
            }
            return go;
        }

        /// <summary>A checkbox with its check sprite, calling receiver.function with its state.</summary>
        public static UICheckbox Checkbox(string name, GameObject parent, GameObject receiver, string function, bool startsChecked = false, Transform radioRoot = null)
        {
            GameObject go = Obj(name, parent);
            go.AddComponent<BoxCollider>();
            UICheckbox box = go.AddComponent<UICheckbox>();
            box.checkSprite = Sprite("Checkmark", go, "check");
            box.startsChecked = startsChecked;
            box.eventReceiver = receiver;
            box.functionName = function;
            box.radioButtonRoot = radioRoot;
            return box;
        }

        /// <summary>A slider with its foreground sprite.</summary>
        public static UISlider Slider(string name, GameObject parent, float value = 0, bool active = true)
        {
            GameObject go = Obj(name, parent, active);
            go.AddComponent<BoxCollider>();
            UISlider slider = go.AddComponent<UISlider>();
            slider.foreground = Sprite("Foreground", go, "bar").transform;
            slider.sliderValue = value;
            return slider;
        }

        /// <summary>Blank placeholder art, named after what it stands for.</summary>
        public static Texture2D Art(string name)
        {
            return new Texture2D(1, 1) { name = name };
        }
    }
}
