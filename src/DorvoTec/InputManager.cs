/*
 * Polls Unity input once per frame in Update and publishes it as static properties (axes, cursor,
 * button states) and as static Action events. Each frame DetectInput first updates the active
 * device. Update then reads the axes and moves a virtual cursor with them unless the mouse has
 * taken it back. Next it fires direction and action events on key release, or on the first frame
 * an axis or D-pad reaches its end value, compared against values stored at the end of the
 * previous frame. OnEnable keeps a single instance. GetKey remaps Z, X and C to gamepad buttons
 * when the device is XOne.
 */
using System;
using UnityEngine;

namespace DorvoTec {
	public class InputManager : MonoBehaviour {
		public enum InputType {
			keyboard,
			DS4,
			XOne
		}

		#region Public

		public bool bDontDestroyOnLoad = true;
		/// <summary>
		/// Pixels moved per frame at full axis; a horizontal value of 0.5 moves the cursor 10
		/// pixels.
		/// </summary>
		private float SPEED_CURSOR = 20;

		/// <summary>
		/// While true, Update stops copying the mouse position into cursor. It becomes true when
		/// the axes move the cursor and false after the mouse travels more than 10 pixels.
		/// </summary>
		public static bool cursorKeysDriven;

		public static Action<float> onHorizontal;
		public static Action<float> onVertical;
		public static Action onUp;
		public static Action onDown;
		public static Action onRight;
		public static Action onLeft;
		public static Action onUse;
		public static Action onUseHold;
		public static Action onReload;
		public static Action onShoot;
		public static Action onCover;
		public static Action onZ;
		public static Action onX;
		public static Action onC;
		public static Action onEsc;

		/// <summary>
		/// Refreshed at the start of every Update from DetectInput.
		/// </summary>
		public static InputType inputType { get; private set; }
		public static InputManager instance { get; private set; }

		// Getters
		public static float horizontal {get { return _horizontal; } private set { _horizontal = value; } }
		public static float vertical { get { return _vertical; }  private set { _vertical = value; } }
		public static Vector3 cursor { get { return _cursor; } private set { _cursor = value; } }
		public static Vector3 cursorMagnitude { get { return _cursorMagnitude; } private set { _cursorMagnitude = value; } }
		public static bool spacePressed { get; private set; }
		public static bool shootPressed { get { return _shootPressed; } private set { _shootPressed = value; } }

		// init
		void OnEnable() {
			if(instance == null) {
				instance = this;
				if(bDontDestroyOnLoad)
					DontDestroyOnLoad(gameObject);
				
				Debug.Log("InputManager: initialized.");
			} else if(instance != this) {
				// Removes only this duplicate component and leaves its game object in place.
				Destroy(this);
			}
		}

		// GetKey
		public static bool GetKey(KeyCode curKeyKey) {
			// Only the XOne case remaps keys; the other cases pass the key straight to Unity.
			switch(inputType) {
			// Mouse Input
			case InputType.keyboard:
				return Input.GetKey(curKeyKey);
			// DualShock 4
			case InputType.DS4:
				return Input.GetKey(curKeyKey);
			// Xbox One
			case InputType.XOne:
				KeyCode x1Key;
				// These are the same joystick buttons that Update treats as Z, X and C for the
				// onZ, onX and onC events.
				if(curKeyKey == KeyCode.Z) {
					x1Key = KeyCode.Joystick1Button2;
				} else if(curKeyKey == KeyCode.X) {
					x1Key = KeyCode.Joystick1Button3;
				} else if(curKeyKey == KeyCode.C) {
					x1Key = KeyCode.Joystick1Button1;
				} else {
					x1Key = curKeyKey;
				}
				return Input.GetKey(x1Key);
			// Default is Mouse Input
			default:
				return Input.GetKey(curKeyKey);
			}
		}

		public static void DropCursor() {
			// Snaps the cursor to the mouse. If cursorKeysDriven is still true, later axis input
			// continues from this point.
			cursor = Input.mousePosition;
		}

		#endregion

		#region  Private

		private static float _horizontal, _vertical;
		private static Vector3 _cursor, _cursorMagnitude;
		private static bool _shootPressed;
		/// <summary>
		/// Previous-frame axis values, used to fire events only on the frame a value first reaches
		/// its limit.
		/// </summary>
		private static float dpadY, sticX, dpadX, sticY, shootAx;
		/// <summary>
		/// Holds the last detected device across frames in which no input is seen.
		/// </summary>
		private static InputType inputT;
		/// <summary>
		/// Zero means no mouse position has been recorded yet.
		/// </summary>
		private static Vector2 prevMousePos;

		void Update() {
			inputType = DetectInput();

			// The clamps are uneven. Full right gives 0.999 and full down gives -0.999, and the
			// direction checks below compare against exactly these limits.
			horizontal = Mathf.Clamp(Input.GetAxis("Horizontal"), -1f, 0.999f);
			vertical = Mathf.Clamp(Input.GetAxis("Vertical"), -0.999f, 1f);
			// While either of these is held, the axes do not move the cursor.
			spacePressed = Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.Joystick1Button5);
			shootPressed = Input.GetMouseButton(0) || Input.GetAxis("Shoot") > 0f;

			// Axis events fire on every frame the axis is not zero, not only on change.
			if (horizontal > 0f || horizontal < 0f) {
				if (onHorizontal != null)
					onHorizontal(horizontal);
			}
			if (vertical > 0f || vertical < 0f) {
				if (onVertical != null)
					onVertical(vertical);
			}

			// cursor
			if (!cursorKeysDriven) {
				cursor = Input.mousePosition;
			}
			// prevMousePos moves only when the threshold is crossed, so small movements add up.
			// For example, a mouse moving 4 pixels per frame gives control back on the third frame
			// (12 > 10).
			if (prevMousePos == Vector2.zero) {
				prevMousePos = Input.mousePosition;
			} else if (Vector2.Distance(Input.mousePosition, prevMousePos) > 10f) {
				prevMousePos = Input.mousePosition;
				cursorKeysDriven = false;
			}

			// Movement is applied per frame and not scaled by deltaTime. cursorMagnitude gets the
			// same offset as cursor.
			if (horizontal < 0f && !spacePressed && !shootPressed) {
				cursorKeysDriven = true;
				cursor += Vector3.left * Mathf.Abs(horizontal) * SPEED_CURSOR;
				cursorMagnitude += Vector3.left * Mathf.Abs(horizontal) * SPEED_CURSOR;
			}
			if (horizontal > 0f && !spacePressed && !shootPressed) {
				cursorKeysDriven = true;
				cursor += Vector3.right * Mathf.Abs(horizontal) * SPEED_CURSOR;
				cursorMagnitude += Vector3.right * Mathf.Abs(horizontal) * SPEED_CURSOR;
			}
			if (vertical > 0f && !spacePressed && !shootPressed) {
				cursorKeysDriven = true;
				cursor += Vector3.up * Mathf.Abs(vertical) * SPEED_CURSOR;
				cursorMagnitude += Vector3.up * Mathf.Abs(vertical) * SPEED_CURSOR;
			}
			if (vertical < 0f && !spacePressed && !shootPressed) {
				cursorKeysDriven = true;
				cursor += Vector3.down * Mathf.Abs(vertical) * SPEED_CURSOR;
				cursorMagnitude += Vector3.down * Mathf.Abs(vertical) * SPEED_CURSOR;
			}

			// Pulls cursorMagnitude toward the screen centre by a deltaTime fraction of the
			// remaining distance, about 1/60 per frame at 60 fps.
			cursorMagnitude = Vector3.Lerp(cursorMagnitude, new Vector3(Screen.width / 2, Screen.height / 2), Time.deltaTime);

			// directions
			if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.LeftArrow)
				|| (horizontal == -1f && sticX != horizontal)
				|| (Input.GetAxis("DPadX") == -1f && Input.GetAxis("DPadX") != dpadX)) {
				if (onLeft != null)
					onLeft();
			}
			if (Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.RightArrow)
				|| (horizontal == 0.999f && sticX != horizontal)
				|| (Input.GetAxis("DPadX") == 1f && Input.GetAxis("DPadX") != dpadX)) {
				if (onRight != null)
					onRight();
			}
			if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.UpArrow)
				|| (vertical == 1f && sticY != vertical)
				|| (Input.GetAxis("DPadY") == 1f && Input.GetAxis("DPadY") != dpadY)) {
				if (onUp != null)
					onUp();
			}
			if (Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.DownArrow)
				|| (vertical == -0.999f && sticY != vertical)
				|| (Input.GetAxis("DPadY") == -1f && Input.GetAxis("DPadY") != dpadY)) {
				if (onDown != null)
					onDown();
			}

			// actions
			if ((Input.GetAxis("Shoot") > 0f && shootAx <= 0f) || Input.GetMouseButtonUp(0)) {
				if (onShoot != null)
					onShoot();
			}
			// Stored after the check so the next frame can detect a new press.
			shootAx = Input.GetAxis("Shoot");

			// onUseHold fires on every frame the key is held, while onUse below fires once on
			// release.
			if (Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.Return) || Input.GetKey(KeyCode.Joystick1Button0)) {
				if (onUseHold != null)
					onUseHold();
			}
			if (Input.GetKeyUp(KeyCode.E) || Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.Joystick1Button0)) {
				if (onUse != null)
					onUse();
			}
			if (Input.GetKeyUp(KeyCode.R) || Input.GetKeyUp(KeyCode.Joystick1Button4)) {
				if (onReload != null)
					onReload();
			}
			if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Joystick1Button5)) {
				if (onCover != null)
					onCover();
			}
			if (Input.GetKeyUp(KeyCode.Z) || Input.GetKeyUp(KeyCode.Joystick1Button2)) {
				if (onZ != null)
					onZ();
			}
			if (Input.GetKeyUp(KeyCode.X) || Input.GetKeyUp(KeyCode.Joystick1Button3)) {
				if (onX != null)
					onX();
			}
			if (Input.GetKeyUp(KeyCode.C) || Input.GetKeyUp(KeyCode.Joystick1Button1)) {
				if (onC != null)
					onC();
			}
			if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Joystick1Button7)) {
				if (onEsc != null)
					onEsc();
			}

			// Saved last so the next frame's edge checks compare against this frame.
			sticX = horizontal;
			sticY = vertical;
			dpadY = Input.GetAxis("DPadY");
			dpadX = Input.GetAxis("DPadX");
		}

		/// <summary>
		/// A nonzero D-pad, or any joystick 1 button from 0 to 19 pressed this frame, selects XOne.
		/// A listed keyboard key pressed in the same frame overrides it because it is checked
		/// afterwards. Stick or mouse movement alone keeps the previous device.
		/// </summary>
		private InputType DetectInput() {
			bool gamepadUsed = Input.GetAxis("DPadX") != 0f || Input.GetAxis("DPadY") != 0f;
			for (KeyCode key = KeyCode.Joystick1Button0; key <= KeyCode.Joystick1Button19 && !gamepadUsed; key++) {
				if (Input.GetKeyDown(key))
					gamepadUsed = true;
			}
			if (gamepadUsed) {
				inputT = InputType.XOne;
			}

			if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.W)
				|| Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.A)
				|| Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape)
				|| Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.X) || Input.GetKeyDown(KeyCode.C)) {
				inputT = InputType.keyboard;
			}
			return inputT;
		}

		#endregion
	}
}
