using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Pieces the scene files build from.
	/// </summary>
	public static class SceneParts
	{
		public static GameObject Child(GameObject parent, string name)
		{
			GameObject child = new GameObject(name);
			child.transform.parent = parent.transform;
			return child;
		}

		public static T Find<T>(GameObject holder) where T : Component
		{
			return holder.GetComponentsInChildren<T>(true).FirstOrDefault();
		}

		public static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (; type != null && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return field;
		}

		/// <summary>
		/// The field of that name on the object's type or a base type (private ones included), or null.
		/// </summary>
		public static FieldInfo FindField(object target, string name)
		{
			return Fields(target.GetType()).FirstOrDefault(f => f.Name == name);
		}

		static FieldInfo Field(object target, string name)
		{
			FieldInfo field = FindField(target, name);
			if (field == null)
				throw new MissingFieldException(target.GetType().Name, name);
			return field;
		}

		/// <summary>
		/// Sets a serialized field, private ones of base classes included.
		/// </summary>
		public static void Set(object target, string name, object value)
		{
			Field(target, name).SetValue(target, value);
		}

		public static object Get(object target, string name)
		{
			return Field(target, name).GetValue(target);
		}

		/// <summary>
		/// A root the scene holds beside those of the shared list (made once).
		/// </summary>
		public static T Root<T>(SceneFiller filler, GameObject holder) where T : Component
		{
			T existing = Find<T>(holder);
			if (existing != null)
				return existing;
			T made = (T)SceneFiller.Add(Child(holder, typeof(T).Name), typeof(T));
			filler.Fill(made, 0);
			return made;
		}

		/// <summary>
		/// The owner's panel field holds a panel of that kind: the one there, else a child of the owner named after the field.
		/// </summary>
		public static Component Panel(Component owner, string field, Type type)
		{
			Component existing = Get(owner, field) as Component;
			if (existing != null && existing.GetType() == type)
				return existing;
			Component made = SceneFiller.Add(Child(owner.gameObject, field), type);
			Set(owner, field, made);
			return made;
		}

		/// <summary>
		/// A panel's three star goals (its StarControl rows): icon and label toggles, a title, the done format, and a title
		/// icon where the row has one.
		/// </summary>
		public static T[] StarRows<T>(GameObject panel) where T : new()
		{
			var stars = new T[AdventureModeManager.NUMBER_OF_STARS];
			for (int i = 0; i < stars.Length; i++)
			{
				GameObject row = Child(panel, "star" + (i + 1));
				object star = stars[i] = new T();
				if (FindField(star, "titleIcon") != null)
					Set(star, "titleIcon", Child(row, "titleIcon"));
				Set(star, "icon", Toggle<UISprite>(row, "icon"));
				Set(star, "label", Toggle<UILabel>(row, "label"));
				Set(star, "title", Child(row, "title").AddComponent<UILabel>());
				Set(star, "doneFormat", "[00FF00]{0}[-]");
			}
			return stars;
		}

		/// <summary>
		/// A search timer panel's light effect template and its "seconds waited / seconds expected" text.
		/// </summary>
		public static void TimerPanel(Component timer)
		{
			GameObject light = StandInPlayer.CreatePrefab("LightEffectOnTimerBackground");
			light.AddComponent<UISprite>();
			Set(light.AddComponent<LightEffectOnTimerBackground>(), "curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
			Set(timer, "lightTemplates", light);
			Set(timer, "searchingInfoKey", "{0} s / {1} s");
		}

		static readonly List<Func<string, GameObject>> makers = new List<Func<string, GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// The prefabs the scene files make for their Resources paths: each maker is asked in turn, and what one makes is
		/// kept for its path (until destroyed).
		/// </summary>
		public static void UsePrefabs(Func<string, GameObject> maker)
		{
			if (!makers.Contains(maker))
				makers.Add(maker);
			StandInPlayer.PrefabProvider = Provide;
		}

		static GameObject Provide(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab) && prefab)
				return prefab;
			foreach (Func<string, GameObject> make in makers)
			{
				prefab = make(path);
				if (prefab != null)
					return prefabs[path] = prefab;
			}
			return null;
		}

		/// <summary>
		/// A hint viewer on the object it is pressed on: the bubble's arrow points at that object and shows the message key.
		/// </summary>
		public static T Hint<T>(GameObject go, ArrowData.ArrowType arrow, string key) where T : HintViewer
		{
			T viewer = go.AddComponent<T>();
			Set(viewer, "hintArrowPosition", arrow);
			Set(viewer, "hintPoint", go.transform);
			Set(viewer, "hintMessageKey", key);
			return viewer;
		}

		public static ColorToggle Toggle<TWidget>(GameObject parent, string name) where TWidget : UIWidget
		{
			GameObject go = Child(parent, name);
			go.AddComponent<TWidget>();
			ColorToggle toggle = go.AddComponent<ColorToggle>();
			Set(toggle, "normalColor", Color.white);
			Set(toggle, "activeColor", Color.green);
			return toggle;
		}

		public static TweensPlayer ColorTween(GameObject owner, string name)
		{
			GameObject go = Child(owner, name);
			TweensPlayer player = go.AddComponent<TweensPlayer>();
			ColorTweening color = go.AddComponent<ColorTweening>();
			UIWidget widget = owner.GetComponent<UIWidget>() ?? go.AddComponent<UIWidget>();
			Set(color, "target", widget);
			return player;
		}

		/// <summary>
		/// A thing description (the hero choice panel's, the shop's) with its colliders, its tweens' parameters, its counter
		/// bar and its alpha tween; without an exchange dialog given it gets one of its own.
		/// </summary>
		public static ThingDescriptionControl ThingDescription(SceneFiller filler, GameObject parent, string name, FastExchangeControl exchange)
		{
			GameObject go = Child(parent, name);
			ThingDescriptionControl description = (ThingDescriptionControl)SceneFiller.Add(go, typeof(ThingDescriptionControl));
			go.AddComponent<TweenAlpha>();
			Set(description, "exchangeDialog", exchange);

			GameObject close = Child(go, "closeListener");
			close.AddComponent<BoxCollider>();
			Set(description, "closeListener", close.AddComponent<UIEventListener>());
			Set(description, "border", Child(go, "border").AddComponent<UIWidget>());

			TweensPlayer move = Child(go, "rootMoveTween").AddComponent<TweensPlayer>();
			Set(move.gameObject.AddComponent<PositionTweening>(), "target", go.transform);
			Set(description, "rootMoveTween", move);
			Set(description, "glow", ColorTween(go, "glow"));
			Set(description, "counterBar", Child(go, "counterBar").AddComponent<UIWidget>());

			foreach (string localized in new[] { "thingRank", "requiredClassTitle" })
			{
				GameObject label = Child(go, localized);
				label.AddComponent<UILabel>();
				Set(description, localized, label.AddComponent<UILabelLocalization>());
			}
			Set(description, "lockKey", "MS_Thing_Description_lock_level");
			Own(filler, description, 0, 1);
			return description;
		}

		/// <summary>
		/// The HUD of each game panel is the match's kind (its fields those of the level's HUD), showing the given altar.
		/// </summary>
		public static void Hud(SceneFiller filler, GameObject holder, Type type, object altar)
		{
			foreach (GamePanelControl game in holder.GetComponentsInChildren<GamePanelControl>(true))
			{
				HUDPanelControl old = Get(game, "hudPanel") as HUDPanelControl;
				if (old == null || old.GetType() == type)
					continue;
				HUDPanelControl hud = (HUDPanelControl)old.gameObject.AddComponent(type);
				for (Type level = typeof(HUDPanelControl); level != null && level.Assembly == typeof(HUDPanelControl).Assembly; level = level.BaseType)
					foreach (FieldInfo field in level.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(hud, field.GetValue(old));
				UnityEngine.Object.DestroyImmediate(old);
				Set(hud, "altar", altar);
				filler.Fill(hud, 2);
				Set(game, "hudPanel", hud);
			}
		}

		/// <summary>
		/// Each unset field holding a game component gets an object of its own (a slot's counter bar and selector are
		/// not its neighbour's); the scene filler fills the rest from fillDepth.
		/// </summary>
		public static void Own(SceneFiller filler, Component component, int depth, int fillDepth)
		{
			for (Type type = component.GetType(); type != null && type.Assembly == typeof(GameManager).Assembly; type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type fieldType = field.FieldType;
					if (field.IsNotSerialized || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true)))
						continue;
					if (!typeof(Component).IsAssignableFrom(fieldType) || fieldType.IsAbstract || fieldType.Assembly != typeof(GameManager).Assembly || depth >= 3)
						continue;
					object value = field.GetValue(component);
					if (value != null && (UnityEngine.Object)value != null)
						continue;
					Component part = SceneFiller.Add(Child(component.gameObject, field.Name), fieldType);
					field.SetValue(component, part);
					Own(filler, part, depth + 1, fillDepth);
				}
			}
			filler.Fill(component, fillDepth);
		}
	}
}
