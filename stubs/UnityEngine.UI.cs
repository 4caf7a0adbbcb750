// Stand-in for Unity's UI: the image, text and button members that src/ and the start use.
// Nothing is drawn; the start prints them with its show command.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = new Color(1f, 1f, 1f, 1f);
		public Sprite sprite;
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public readonly ClickEvent onClick = new ClickEvent();

		/// <summary>The listeners a scene wires to the button.</summary>
		public class ClickEvent {
			readonly List<Action> listeners = new List<Action>();

			public void AddListener(Action call) {
				listeners.Add(call);
			}

			public void Invoke() {
				listeners.ForEach(call => call());
			}
		}
	}
}
