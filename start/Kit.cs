// Helpers for the scene builders: they create GameObjects and UI pieces the way a scene file would
// hold them. Art is blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	static readonly List<GameObject> roots = new List<GameObject>();
	static Transform prefabs;

	/// <summary>Starts a scene: roots stay inactive until Activate, so every reference is set before Awake.</summary>
	public static void Begin ()
	{
		roots.Clear();
		prefabs = null;
	}

	/// <summary>Activates the scene's roots in creation order, as a scene load wakes its objects.</summary>
	public static void Activate ()
	{
		foreach (GameObject root in roots)
		{
			root.SetActive(true);
		}
		roots.Clear();
	}

	public static GameObject Root (string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	public static GameObject Go (string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>Sets a private serialized field, as the scene file does.</summary>
	public static void Set (object target, string field, object value)
	{
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	/// <summary>Sets a public field by name, for the fields two managers share without a common type.</summary>
	public static void Assign (object target, string field, object value)
	{
		target.GetType().GetField(field).SetValue(target, value);
	}

	/// <summary>A template object: it lives under an inactive holder, so it never wakes; Instantiate copies it.</summary>
	public static GameObject Prefab (string name)
	{
		if (prefabs == null)
		{
			GameObject holder = new GameObject("Prefabs");
			holder.SetActive(false);
			prefabs = holder.transform;
		}
		return Go(name, prefabs);
	}

	public static Sprite Sprite (string name)
	{
		return new Sprite { name = name };
	}

	public static Material Material (string name)
	{
		return new Material((Shader)null) { name = name };
	}

	public static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	public static AnimationCurve Curve ()
	{
		return AnimationCurve.Linear(0, 0, 1, 1);
	}

	public static GameObject Ui (string name, Transform parent, float width = 100, float height = 100)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(width, height);
		return go;
	}

	/// <summary>A UI group that a UIHider fades (hidden until shown).</summary>
	public static UIHider Hider (GameObject go)
	{
		UIHider hider = go.GetComponent<UIHider>();
		if (hider == null)
		{
			hider = go.AddComponent<UIHider>();
		}
		return hider;
	}

	public static Image Image (string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Image>();
	}

	/// <summary>A Text whose design-time string is its localization key.</summary>
	public static LocalizedText Label (string name, Transform parent, string text, float width = 300)
	{
		GameObject go = Ui(name, parent, width, 40);
		Text t = go.AddComponent<Text>();
		t.text = text;
		t.fontSize = 30;
		LocalizedText lt = go.AddComponent<LocalizedText>();
		lt.m_textComponent = t;
		return lt;
	}

	public static Text PlainLabel (string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent, 300, 40).AddComponent<Text>();
		t.text = text;
		t.fontSize = 30;
		return t;
	}

	static Button ButtonBase (string name, Transform parent, UnityAction action)
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<CanvasGroup>();
		Button b = go.AddComponent<Button>();
		if (action != null)
		{
			b.onClick.AddListener(action);
		}
		return b;
	}

	public static IconButton IconButton (string name, Transform parent, UnityAction action)
	{
		return IconButton<IconButton>(name, parent, action);
	}

	public static T IconButton<T> (string name, Transform parent, UnityAction action) where T : IconButton
	{
		Button b = ButtonBase(name, parent, action);
		T ib = b.gameObject.AddComponent<T>();
		ib.image = Image("Icon", b.transform);
		ib.iconTexture = Sprite(name + "Icon");
		ib.additionalIcons = new[] { Sprite(name + "Icon2") };
		b.onClick.AddListener(ib.Pressed);
		return ib;
	}

	/// <summary>An icon button that flips on each click and reports the new state.</summary>
	public static ToggleIconButton Toggle (string name, Transform parent, UnityAction<bool> changed)
	{
		ToggleIconButton tb = IconButton<ToggleIconButton>(name, parent, null);
		tb.toggleIcon = ToggleIcon(tb.transform);
		tb.toggleEvent = new ToggleButtonEvent();
		tb.toggleEvent.AddListener(changed);
		tb.GetComponent<Button>().onClick.AddListener(tb.ToggleButton);
		return tb;
	}

	static ToggleIcon ToggleIcon (Transform parent)
	{
		ToggleIcon ti = Ui("ToggleIcon", parent).AddComponent<ToggleIcon>();
		ti.icon = ti.gameObject.AddComponent<Image>();
		ti.toggledIcon = Sprite("On");
		ti.untoggledIcon = Sprite("Off");
		return ti;
	}

	/// <summary>A value stepper: its up and down buttons step once per click.</summary>
	public static Stepper Stepper (string name, Transform parent, UnityAction<float> changed, float min, float max, float step = 1)
	{
		Stepper stepper = Ui(name, parent).AddComponent<Stepper>();
		stepper.header = name;
		stepper.minValue = min;
		stepper.maxValue = max;
		stepper.increments = step;
		stepper.HeaderLabel = PlainLabel("Header", stepper.transform);
		stepper.valueLabel = PlainLabel("Value", stepper.transform);
		stepper.stepperEvent = new FloatStepperEvent();
		stepper.stepperEvent.AddListener(changed);
		IconButton(name + "Up", stepper.transform, () => { stepper.StartIncrement(); stepper.StopIncrement(); });
		IconButton(name + "Down", stepper.transform, () => { stepper.StartDecrement(); stepper.StopDecrement(); });
		return stepper;
	}

	/// <summary>A button with a localized label.</summary>
	public static T TextButton<T> (string name, Transform parent, string label, UnityAction action) where T : UIButton
	{
		Button b = ButtonBase(name, parent, action);
		T ub = b.gameObject.AddComponent<T>();
		ub.buttonObject = b;
		ub.textObject = Label("Label", b.transform, label);
		ub.label = label;
		b.onClick.AddListener(ub.Pressed);
		return ub;
	}

	public static ToggleTextButton ToggleText (string name, Transform parent, string label, UnityAction<bool> changed)
	{
		ToggleTextButton tb = TextButton<ToggleTextButton>(name, parent, label, null);
		tb.toggleIcon = ToggleIcon(tb.transform);
		tb.toggleEvent = new ToggleButtonEvent();
		tb.toggleEvent.AddListener(changed);
		tb.GetComponent<Button>().onClick.AddListener(tb.ToggleButton);
		return tb;
	}

	public static Camera Camera (string name, Transform parent, bool main)
	{
		GameObject go = Go(name, parent);
		if (main)
		{
			go.tag = "MainCamera";
		}
		return go.AddComponent<Camera>();
	}

	public static Renderer Renderer (string name, Transform parent, params Material[] materials)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<MeshFilter>();
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.sharedMaterials = materials;
		return r;
	}
}
