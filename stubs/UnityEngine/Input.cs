// A plain stand-in for the Unity engine: input driven by the host (keys by name or KeyCode, mouse buttons,
// mouse position with its origin bottom-left, axes), and OnMouseDown/OnMouseUp on the collider under the mouse
// (on its rigidbody's object when it has one).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The values run 0, 1, 2 and so on in this stub, unlike Unity, where KeyCode values follow
	/// character codes (Space is 32, A is 97), so casting between KeyCode and int gives other
	/// numbers here.
	/// </summary>
	public enum KeyCode { None, A, D, F, G, R, S, T, W, Space, Escape, Alpha1, Alpha2, Alpha3, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl, RightControl, LeftAlt, RightAlt }

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3], buttonsNext = new bool[3];
		static readonly HashSet<string> keysNext = new HashSet<string>();
		public static Vector3 mousePosition;
		static Vector3 mouseNext, mouseBefore;
		static Vector2 mouseDelta;
		static float scroll, scrollNext;
		static GameObject mouseDownObject;

		internal static void Reset()
		{
			held.Clear(); heldBefore.Clear(); keysNext.Clear();
			for (int i = 0; i < 3; i++) buttons[i] = buttonsBefore[i] = buttonsNext[i] = false;
			mousePosition = mouseNext = mouseBefore = Vector3.zero; mouseDelta = Vector2.zero; scroll = scrollNext = 0f; mouseDownObject = null;
			Event.current = new Event();
		}

		// The host's side: what is held from the next frame on.
		public static void SetKey(string name, bool down) { if (down) keysNext.Add(name); else keysNext.Remove(name); }
		public static void SetMouseButton(int button, bool down) { buttonsNext[button] = down; }
		/// <summary>Sets the mouse in GUI coordinates (top-left origin), as the host's commands give it.</summary>
		public static void SetMousePosition(float guiX, float guiY) { mouseNext = new Vector3(guiX, Screen.height - guiY, 0f); }
		public static void SetScroll(float delta) { scrollNext = delta; }

		internal static void BeginFrame()
		{
			heldBefore.Clear(); heldBefore.UnionWith(held);
			held.Clear(); held.UnionWith(keysNext);
			mouseBefore = mousePosition;
			mousePosition = mouseNext;
			mouseDelta = new Vector2(mousePosition.x - mouseBefore.x, mousePosition.y - mouseBefore.y);
			scroll = scrollNext; scrollNext = 0f;
			for (int i = 0; i < 3; i++) { buttonsBefore[i] = buttons[i]; buttons[i] = buttonsNext[i]; }
			Event e = new Event();
			e.mousePosition = new Vector2(mousePosition.x, Screen.height - mousePosition.y);
			e.button = buttons[1] != buttonsBefore[1] ? 1 : 0;
			if (GetMouseButtonDown(e.button)) e.type = EventType.mouseDown;
			else if (GetMouseButtonUp(e.button)) e.type = EventType.mouseUp;
			else if (buttons[e.button] && mouseDelta != Vector2.zero) e.type = EventType.mouseDrag;
			Event.current = e;
			MouseMessages();
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseUp are sent in this stub; Unity also sends OnMouseDrag,
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseUpAsButton.
		/// </summary>
		static void MouseMessages()
		{
			if (GetMouseButtonDown(0))
			{
				RaycastHit hit;
				Camera cam = Camera.main;
				// Like Unity, a collider that belongs to a rigidbody sends the messages to the rigidbody's object.
				mouseDownObject = cam != null && Physics.Raycast(cam.ScreenPointToRay(mousePosition), out hit, Mathf.Infinity) ? (hit.rigidbody != null ? hit.rigidbody.gameObject : hit.collider.gameObject) : null;
				if (mouseDownObject != null) mouseDownObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
			}
			if (GetMouseButtonUp(0) && mouseDownObject != null)
			{
				GameObject o = mouseDownObject;
				mouseDownObject = null;
				if (o) o.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		static string Name(KeyCode key)
		{
			switch (key)
			{
				case KeyCode.UpArrow: return "up";
				case KeyCode.DownArrow: return "down";
				case KeyCode.LeftArrow: return "left";
				case KeyCode.RightArrow: return "right";
				case KeyCode.LeftControl: return "left ctrl";
				case KeyCode.RightControl: return "right ctrl";
				case KeyCode.LeftAlt: return "left alt";
				case KeyCode.RightAlt: return "right alt";
				case KeyCode.Alpha1: return "1";
				case KeyCode.Alpha2: return "2";
				case KeyCode.Alpha3: return "3";
				default: return key.ToString().ToLowerInvariant();
			}
		}

		public static bool GetKey(string name) { return held.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }
		public static bool GetKeyDown(string name) { return held.Contains(name) && !heldBefore.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return GetKeyDown(Name(key)); }
		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }
		public static bool GetButton(string name) { return name == "Fire2" ? buttons[1] : name == "Fire1" && buttons[0]; }

		/// <summary>
		/// Horizontal and Vertical jump straight between -1, 0 and 1 here, where Unity smooths them
		/// over time, and an unknown axis name gives 0 where Unity throws.
		/// </summary>
		public static float GetAxis(string name)
		{
			switch (name)
			{
				case "Mouse X": return mouseDelta.x * 0.1f;
				case "Mouse Y": return mouseDelta.y * 0.1f;
				case "Mouse ScrollWheel": return scroll;
				case "Horizontal": return (GetKey("right") || GetKey("d") ? 1f : 0f) - (GetKey("left") || GetKey("a") ? 1f : 0f);
				case "Vertical": return (GetKey("up") || GetKey("w") ? 1f : 0f) - (GetKey("down") || GetKey("s") ? 1f : 0f);
				default: return 0f;
			}
		}
	}
}
