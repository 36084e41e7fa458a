// Stand-in for the Unity engine: the UI types, UI events and the audio mixer. Nothing is drawn;
// they hold what the scripts set.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>Persistent calls: a target component, a public method and its arguments.</summary>
	public class UnityEvent
	{
		internal List<(Object target, string method, object[] args)> calls = new List<(Object, string, object[])>();

		public void AddListener(Object target, string method, params object[] args) { calls.Add((target, method, args)); }

		public void Invoke()
		{
			foreach (var call in calls.ToArray())
			{
				Type[] types = Array.ConvertAll(call.args, a => a.GetType());
				call.target.GetType().GetMethod(call.method, types).Invoke(call.target, call.args);
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
		public FontStyle fontStyle;
		public TextAnchor alignment;
		/// <summary>One line height for each line of the text.</summary>
		public float preferredHeight { get { return text.Split('\n').Length * 36f; } }
	}

	public class Image : Graphic
	{
		public Sprite overrideSprite;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();

		internal override void Remap(Func<Object, Object> map)
		{
			Events.UnityEvent clicks = new Events.UnityEvent();
			foreach (var call in onClick.calls) clicks.calls.Add((map(call.target), call.method, call.args));
			onClick = clicks;
		}
	}

	public class Slider : Selectable
	{
		public float value;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
	}
}
