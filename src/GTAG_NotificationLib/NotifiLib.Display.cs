/*
 * The rest of the notification display: the static constructor that fills every table, the HUD
 * that Init builds in front of the game's camera, the per-frame follow and decay, and the calls
 * that send and clear notices. Each step goes through its table, cast back to the signature it
 * was stored with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace GTAG_NotificationLib
{
	public partial class NotifiLib
	{
		/// <summary>
		/// Runs the six startup entries in order, which fills every other table.
		/// </summary>
		static unsafe NotifiLib()
		{
			// The startup table must be filled before the loop reads its length; the other tables
			// only exist after its entries run.
			InitStartupCallTable();
			// Each entry is called as a parameterless static void function. A function pointer
			// cast is not checked, so an entry stored with any other signature would still be
			// called this way.
			for (int i = 0; i < StartupCallTable.Length; i++)
				((delegate*<void>)StartupCallTable[i])();
		}

		// Stands for the MonoBehaviour base constructor call, which C# makes by itself; nothing calls it.
		private static void BaseConstructor(MonoBehaviour behaviour) { }

		/// <summary>
		/// Fills InitCallTable with the HUD-building helpers, FindObject to SetMaterial, in their
		/// declared order.
		/// </summary>
		private static unsafe void InitInitCallTable()
		{
			// Entries 0 to 57. The index is the whole contract: Init casts each slot back to
			// exactly the signature stored here, so moving or retyping an entry without changing
			// Init calls the wrong code with no error.
			InitCallTable = new IntPtr[58];
			InitCallTable[0] = (IntPtr)(delegate*<string, GameObject>)(&FindObject);
			InitCallTable[1] = (IntPtr)(delegate*<GameObject>)(&CreateHudObject);
			// GetHudObject2 and GetHudObject read back the fields Init has just assigned from
			// CreateHudObject, so each assignment must come before its read.
			InitCallTable[2] = (IntPtr)(delegate*<NotifiLib, GameObject>)(&GetHudObject2);
			InitCallTable[3] = (IntPtr)(delegate*<UnityEngine.Object, string, void>)(&SetObjectName);
			InitCallTable[4] = (IntPtr)(delegate*<NotifiLib, GameObject>)(&GetHudObject);
			InitCallTable[5] = (IntPtr)(delegate*<GameObject, Canvas>)(&AddCanvas);
			InitCallTable[6] = (IntPtr)(delegate*<GameObject, CanvasScaler>)(&AddCanvasScaler);
			InitCallTable[7] = (IntPtr)(delegate*<GameObject, GraphicRaycaster>)(&AddGraphicRaycaster);
			InitCallTable[8] = (IntPtr)(delegate*<GameObject, Canvas>)(&GetCanvas);
			InitCallTable[9] = (IntPtr)(delegate*<Behaviour, bool, void>)(&SetBehaviourEnabled);
			InitCallTable[10] = (IntPtr)(delegate*<Canvas, RenderMode, void>)(&SetRenderMode);
			InitCallTable[11] = (IntPtr)(delegate*<NotifiLib, GameObject>)(&GetMainCamera);
			InitCallTable[12] = (IntPtr)(delegate*<GameObject, Camera>)(&GetCamera);
			InitCallTable[13] = (IntPtr)(delegate*<Canvas, Camera, void>)(&SetWorldCamera);
			InitCallTable[14] = (IntPtr)(delegate*<GameObject, RectTransform>)(&GetRectTransform);
			// Returns a boxed vector as object, which Init unboxes with a (Vector2) cast; the same
			// holds for the Vector3 makers at 26 and 35.
			InitCallTable[15] = (IntPtr)(delegate*<float, float, object>)(&CreateVector2);
			InitCallTable[16] = (IntPtr)(delegate*<RectTransform, Vector2, void>)(&SetSizeDelta);
			InitCallTable[17] = (IntPtr)(delegate*<GameObject, Transform>)(&GetTransformForX);
			InitCallTable[18] = (IntPtr)(delegate*<Transform, Vector3>)(&GetPositionForX);
			InitCallTable[19] = (IntPtr)(delegate*<Vector3, float>)(&GetX);
			InitCallTable[20] = (IntPtr)(delegate*<GameObject, Transform>)(&GetTransformForY);
			InitCallTable[21] = (IntPtr)(delegate*<Transform, Vector3>)(&GetPositionForY);
			InitCallTable[22] = (IntPtr)(delegate*<Vector3, float>)(&GetY);
			InitCallTable[23] = (IntPtr)(delegate*<GameObject, Transform>)(&GetTransformForZ);
			InitCallTable[24] = (IntPtr)(delegate*<Transform, Vector3>)(&GetPositionForZ);
			InitCallTable[25] = (IntPtr)(delegate*<Vector3, float>)(&GetZ);
			// Init builds every Vector3 through this entry (canvas position, local offsets and
			// scales) except the follower's start position, which uses entry 35.
			InitCallTable[26] = (IntPtr)(delegate*<float, float, float, object>)(&CreateHudPosition);
			InitCallTable[27] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetHudPosition);
			InitCallTable[28] = (IntPtr)(delegate*<GameObject, Transform>)(&GetHudTransform);
			InitCallTable[29] = (IntPtr)(delegate*<GameObject, Transform>)(&GetSecondTransformA);
			InitCallTable[30] = (IntPtr)(delegate*<Transform, Vector3>)(&GetSecondPositionA);
			InitCallTable[31] = (IntPtr)(delegate*<GameObject, Transform>)(&GetSecondTransformB);
			InitCallTable[32] = (IntPtr)(delegate*<Transform, Vector3>)(&GetSecondPositionB);
			InitCallTable[33] = (IntPtr)(delegate*<GameObject, Transform>)(&GetSecondTransformC);
			InitCallTable[34] = (IntPtr)(delegate*<Transform, Vector3>)(&GetSecondPositionC);
			InitCallTable[35] = (IntPtr)(delegate*<float, float, float, object>)(&CreateSecondPosition);
			InitCallTable[36] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetSecondPosition);
			InitCallTable[37] = (IntPtr)(delegate*<Transform, Transform, void>)(&SetParent);
			InitCallTable[38] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetLocalPosition);
			InitCallTable[39] = (IntPtr)(delegate*<Transform, Quaternion>)(&GetRotation);
			// Takes the quaternion by reference, so Init keeps the camera's rotation in a local
			// variable to pass it.
			InitCallTable[40] = (IntPtr)(delegate*<ref Quaternion, Vector3>)(&GetEulerAngles);
			InitCallTable[41] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetLocalScale);
			InitCallTable[42] = (IntPtr)(delegate*<Vector3, Quaternion>)(&EulerToRotation);
			InitCallTable[43] = (IntPtr)(delegate*<Transform, Quaternion, void>)(&SetRotation);
			InitCallTable[44] = (IntPtr)(delegate*<GameObject>)(&CreateTextObject);
			InitCallTable[45] = (IntPtr)(delegate*<GameObject, Text>)(&AddText);
			InitCallTable[46] = (IntPtr)(delegate*<NotifiLib, Text>)(&GetTestText);
			InitCallTable[47] = (IntPtr)(delegate*<Text, string, void>)(&SetTextValue);
			InitCallTable[48] = (IntPtr)(delegate*<Text, int, void>)(&SetFontSize);
			InitCallTable[49] = (IntPtr)(delegate*<string, GameObject>)(&FindFontSource);
			InitCallTable[50] = (IntPtr)(delegate*<GameObject, Text>)(&GetText);
			InitCallTable[51] = (IntPtr)(delegate*<Text, Font>)(&GetFont);
			InitCallTable[52] = (IntPtr)(delegate*<Text, Font, void>)(&SetFont);
			InitCallTable[53] = (IntPtr)(delegate*<Graphic, RectTransform>)(&GetGraphicRectTransform);
			InitCallTable[54] = (IntPtr)(delegate*<Text, TextAnchor, void>)(&SetAlignment);
			InitCallTable[55] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetTextScale);
			InitCallTable[56] = (IntPtr)(delegate*<NotifiLib, Material>)(&GetAlertMaterial);
			InitCallTable[57] = (IntPtr)(delegate*<Graphic, Material, void>)(&SetMaterial);
		}

		/// <summary>
		/// Builds the HUD: HUDObj2 follows the camera, HUDObj is a world-space canvas under it in
		/// front of the camera, and Testtext is the notices' text on that canvas.
		/// </summary>
		private unsafe void Init()
		{
			// The text material comes first: shader lookup by name through material entry 0, then
			// a material from it through entry 1. Entry 56 later hands this material to the text.
			AlertText = ((delegate*<Shader, Material>)MaterialCallTable[1])(((delegate*<string, Shader>)MaterialCallTable[0])("GUI/Text Shader"));
			// Update only calls Init once an object with this name exists, so the camera is found
			// here.
			MainCamera = ((delegate*<string, GameObject>)InitCallTable[0])("Main Camera");
			// The follower object. Update copies the camera's position and rotation onto it every
			// frame.
			HUDObj2 = ((delegate*<GameObject>)InitCallTable[1])();
			GameObject follower = ((delegate*<NotifiLib, GameObject>)InitCallTable[2])(this);
			((delegate*<UnityEngine.Object, string, void>)InitCallTable[3])(follower, "NOTIFICATIONLIB_HUD_OBJ 2");
			// Host.HudText finds the canvas by this name and reads child 0's Text. That child is
			// the text object parented below, the canvas's only child.
			HUDObj = ((delegate*<GameObject>)InitCallTable[1])();
			GameObject hud = ((delegate*<NotifiLib, GameObject>)InitCallTable[4])(this);
			((delegate*<UnityEngine.Object, string, void>)InitCallTable[3])(hud, "NOTIFICATIONLIB_HUD_OBJ");
			((delegate*<GameObject, Canvas>)InitCallTable[5])(hud);
			((delegate*<GameObject, CanvasScaler>)InitCallTable[6])(hud);
			((delegate*<GameObject, GraphicRaycaster>)InitCallTable[7])(hud);
			// The canvas is fetched back after the three components are added, then enabled, put
			// in world space, and given the Camera component of MainCamera as its world camera.
			Canvas canvas = ((delegate*<GameObject, Canvas>)InitCallTable[8])(hud);
			((delegate*<Behaviour, bool, void>)InitCallTable[9])(canvas, true);
			((delegate*<Canvas, RenderMode, void>)InitCallTable[10])(canvas, RenderMode.WorldSpace);
			((delegate*<Canvas, Camera, void>)InitCallTable[13])(canvas, ((delegate*<GameObject, Camera>)InitCallTable[12])(((delegate*<NotifiLib, GameObject>)InitCallTable[11])(this)));
			((delegate*<RectTransform, Vector2, void>)InitCallTable[16])(((delegate*<GameObject, RectTransform>)InitCallTable[14])(hud), (Vector2)((delegate*<float, float, object>)InitCallTable[15])(5, 5));

			// The canvas and its follower both start at the camera.
			float x = ((delegate*<Vector3, float>)InitCallTable[19])(((delegate*<Transform, Vector3>)InitCallTable[18])(((delegate*<GameObject, Transform>)InitCallTable[17])(MainCamera)));
			float y = ((delegate*<Vector3, float>)InitCallTable[22])(((delegate*<Transform, Vector3>)InitCallTable[21])(((delegate*<GameObject, Transform>)InitCallTable[20])(MainCamera)));
			float z = ((delegate*<Vector3, float>)InitCallTable[25])(((delegate*<Transform, Vector3>)InitCallTable[24])(((delegate*<GameObject, Transform>)InitCallTable[23])(MainCamera)));
			// Entry 28 returns the transform of any object; Init uses it for the canvas, the
			// follower and the text object.
			Transform hudTransform = ((delegate*<GameObject, Transform>)InitCallTable[28])(hud);
			((delegate*<Transform, Vector3, void>)InitCallTable[27])(hudTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[26])(x, y, z));
			// The follower reads the camera's position through its own transform and position
			// entries (29 to 34) but reuses the x, y and z readers 19, 22 and 25.
			float followX = ((delegate*<Vector3, float>)InitCallTable[19])(((delegate*<Transform, Vector3>)InitCallTable[30])(((delegate*<GameObject, Transform>)InitCallTable[29])(MainCamera)));
			float followY = ((delegate*<Vector3, float>)InitCallTable[22])(((delegate*<Transform, Vector3>)InitCallTable[32])(((delegate*<GameObject, Transform>)InitCallTable[31])(MainCamera)));
			float followZ = ((delegate*<Vector3, float>)InitCallTable[25])(((delegate*<Transform, Vector3>)InitCallTable[34])(((delegate*<GameObject, Transform>)InitCallTable[33])(MainCamera)));
			// The follower starts exactly where the canvas was put, on the camera.
			Transform followTransform = ((delegate*<GameObject, Transform>)InitCallTable[28])(follower);
			((delegate*<Transform, Vector3, void>)InitCallTable[36])(followTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[35])(followX, followY, followZ));

			// Under the follower, the canvas sits in front of the camera, turned and scaled as it is.
			((delegate*<Transform, Transform, void>)InitCallTable[37])(hudTransform, followTransform);
			((delegate*<Transform, Vector3, void>)InitCallTable[38])(hudTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[26])(-1.5f, 0, 1.6f));
			// Before this, the canvas was parented to the follower and set to local position
			// (-1.5, 0, 1.6), which is 1.6 ahead and 1.5 to the left once Update turns the
			// follower to the camera. Its rotation is then set from the camera's own, converted to
			// Euler angles and back.
			Quaternion rotation = ((delegate*<Transform, Quaternion>)InitCallTable[39])(((delegate*<GameObject, Transform>)InitCallTable[17])(MainCamera));
			Vector3 euler = ((delegate*<ref Quaternion, Vector3>)InitCallTable[40])(ref rotation);
			((delegate*<Transform, Vector3, void>)InitCallTable[41])(hudTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[26])(1, 1, 1));
			((delegate*<Transform, Quaternion, void>)InitCallTable[43])(hudTransform, ((delegate*<Vector3, Quaternion>)InitCallTable[42])(euler));

			// The text, empty, on its own object under the canvas.
			GameObject textObject = ((delegate*<GameObject>)InitCallTable[44])();
			// Testtext must be assigned here because entry 46 reads it back to get the text for
			// the settings that follow.
			Testtext = ((delegate*<GameObject, Text>)InitCallTable[45])(textObject);
			// Placed at the canvas's local origin, making it the canvas's child 0.
			Transform textTransform = ((delegate*<GameObject, Transform>)InitCallTable[28])(textObject);
			((delegate*<Transform, Transform, void>)InitCallTable[37])(textTransform, hudTransform);
			((delegate*<Transform, Vector3, void>)InitCallTable[38])(textTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[26])(0, 0, 0));
			Text text = ((delegate*<NotifiLib, Text>)InitCallTable[46])(this);
			((delegate*<Text, string, void>)InitCallTable[47])(text, "");
			((delegate*<Text, int, void>)InitCallTable[48])(text, 10);
			// The game's own font, where a Text of the game is there to take it from.
			GameObject fontSource = ((delegate*<string, GameObject>)InitCallTable[49])("COC Text");
			// Without an object named "COC Text" the text keeps its default font.
			if (fontSource != null)
				((delegate*<Text, Font, void>)InitCallTable[52])(text, ((delegate*<Text, Font>)InitCallTable[51])(((delegate*<GameObject, Text>)InitCallTable[50])(fontSource)));
			((delegate*<RectTransform, Vector2, void>)InitCallTable[16])(((delegate*<Graphic, RectTransform>)InitCallTable[53])(text), (Vector2)((delegate*<float, float, object>)InitCallTable[15])(450, 210));
			((delegate*<Text, TextAnchor, void>)InitCallTable[54])(text, TextAnchor.LowerLeft);
			((delegate*<Transform, Vector3, void>)InitCallTable[55])(textTransform, (Vector3)((delegate*<float, float, float, object>)InitCallTable[26])(0.00667f, 0.00667f, 0.00667f));
			((delegate*<Graphic, Material, void>)InitCallTable[57])(text, ((delegate*<NotifiLib, Material>)InitCallTable[56])(this));

			// From here on NotifiText refers to the same Text component as Testtext.
			NotifiText = Testtext;
			NotificationDecayTime = 150;
			// Set only after every HUD piece exists.
			HasInit = true;
			IsEnabled = true;
		}

		/// <summary>
		/// Builds the HUD once the game's camera is there, keeps it with the camera, and drops the
		/// oldest line each time the decay time passes while any text shows.
		/// </summary>
		private unsafe void Update()
		{
			// While this check fails, the camera decides. If no "Main Camera" is found yet, Update
			// returns and tries again next frame; otherwise entry 3 builds the HUD and the same
			// frame goes on to follow and decay.
			if (!((delegate*<NotifiLib, bool>)UpdateCallTable[0])(this))
			{
				if (!((delegate*<UnityEngine.Object, UnityEngine.Object, bool>)UpdateCallTable[2])(((delegate*<string, GameObject>)UpdateCallTable[1])("Main Camera"), null))
					return;
				((delegate*<NotifiLib, void>)UpdateCallTable[3])(this);
			}

			// Every frame the follower takes the camera's position, then its rotation, which
			// carries the canvas along with it.
			Transform follow = ((delegate*<GameObject, Transform>)UpdateCallTable[5])(((delegate*<NotifiLib, GameObject>)UpdateCallTable[4])(this));
			GameObject camera = ((delegate*<NotifiLib, GameObject>)UpdateCallTable[6])(this);
			float x = ((delegate*<Vector3, float>)UpdateCallTable[9])(((delegate*<Transform, Vector3>)UpdateCallTable[8])(((delegate*<GameObject, Transform>)UpdateCallTable[7])(camera)));
			float y = ((delegate*<Vector3, float>)UpdateCallTable[12])(((delegate*<Transform, Vector3>)UpdateCallTable[11])(((delegate*<GameObject, Transform>)UpdateCallTable[10])(camera)));
			float z = ((delegate*<Vector3, float>)UpdateCallTable[15])(((delegate*<Transform, Vector3>)UpdateCallTable[14])(((delegate*<GameObject, Transform>)UpdateCallTable[13])(camera)));
			((delegate*<Transform, Vector3, void>)UpdateCallTable[17])(follow, (Vector3)((delegate*<float, float, float, object>)UpdateCallTable[16])(x, y, z));
			((delegate*<Transform, Quaternion, void>)UpdateCallTable[19])(follow, ((delegate*<Transform, Quaternion>)UpdateCallTable[18])(((delegate*<GameObject, Transform>)UpdateCallTable[7])(camera)));

			Text display = ((delegate*<NotifiLib, Text>)UpdateCallTable[20])(this);
			// The counter only advances while the text is not empty, so an empty HUD never drops
			// lines.
			if (((delegate*<string, string, bool>)UpdateCallTable[22])(((delegate*<Text, string>)UpdateCallTable[21])(display), ""))
			{
				NotificationDecayTimeCounter++;
				if (((delegate*<NotifiLib, int>)UpdateCallTable[23])(this) > ((delegate*<NotifiLib, int>)UpdateCallTable[24])(this))
				{
					// The line break string becomes the separator array for the split.
					string lineBreak = ((delegate*<string>)UpdateCallTable[26])();
					string[] lines = ((delegate*<string, char[], string[]>)UpdateCallTable[28])(((delegate*<Text, string>)UpdateCallTable[25])(display), ((delegate*<string, char[]>)UpdateCallTable[27])(lineBreak));
					// Skips the first piece: notices are appended at the end, so the first line is
					// the oldest.
					Notifilines = ((delegate*<IEnumerable<string>, string[]>)UpdateCallTable[30])(((delegate*<IEnumerable<string>, int, IEnumerable<string>>)UpdateCallTable[29])(lines, 1));
					// newtext is rebuilt from nothing on each decay.
					newtext = "";
					foreach (string line in ((delegate*<NotifiLib, string[]>)UpdateCallTable[31])(this))
					{
						// Empty pieces are skipped. Example: lines A and B, each ending in the
						// line break, split into A, B and an empty last piece; skipping one leaves
						// B and the empty piece, so newtext becomes B plus one break.
						if (((delegate*<string, string, bool>)UpdateCallTable[22])(line, ""))
							newtext = ((delegate*<string, string, string, string>)UpdateCallTable[33])(((delegate*<NotifiLib, string>)UpdateCallTable[32])(this), line, lineBreak);
					}
					((delegate*<Text, string, void>)UpdateCallTable[34])(display, ((delegate*<NotifiLib, string>)UpdateCallTable[32])(this));
					// The reset gives the next line a full decay period.
					NotificationDecayTimeCounter = 0;
				}
			}
		}

		/// <summary>
		/// Adds a line to the HUD. One notice passes per moment of game time, and none shows before
		/// the HUD is built.
		/// </summary>
		public static unsafe void SendNotification(string NotificationText)
		{
			// A notice goes on only while entry 0's value is below entry 1's. ropedelay is written
			// after this gate, so a notice dropped here leaves it as it was.
			if (!(((delegate*<float>)NotifyCallTable[0])() < ((delegate*<float>)NotifyCallTable[1])()))
				return;
			ropedelay = ((delegate*<float>)NotifyCallTable[2])();
			// A notice dropped here has already updated ropedelay.
			if (!((delegate*<bool>)NotifyCallTable[3])())
				return;
			string lineBreak = ((delegate*<string>)NotifyCallTable[4])();
			// Unless entry 5 reports that the text already has the line break, one is added. This
			// keeps each notice a separate line for the splits in Update and
			// ClearPastNotifications.
			if (!((delegate*<string, string, bool>)NotifyCallTable[5])(NotificationText, lineBreak))
				NotificationText = ((delegate*<string, string, string>)NotifyCallTable[6])(NotificationText, lineBreak);
			// The new notice goes after the current text, newest last.
			Text text = ((delegate*<Text>)NotifyCallTable[7])();
			((delegate*<Text, string, void>)NotifyCallTable[10])(text, ((delegate*<string, string, string>)NotifyCallTable[9])(((delegate*<Text, string>)NotifyCallTable[8])(text), NotificationText));
			// Records the notice as stored, line break included.
			PreviousNotifi = NotificationText;
		}

		/// <summary>
		/// Leaves the text empty, which stops Update's decay count.
		/// </summary>
		public static unsafe void ClearAllNotifications()
		{
			((delegate*<Text, string, void>)ClearCallTable[1])(((delegate*<Text>)ClearCallTable[0])(), "");
		}

		/// <summary>
		/// Drops the amount oldest lines and keeps the rest that are not empty.
		/// </summary>
		public static unsafe void ClearPastNotifications(int amount)
		{
			// Example: with lines A and B and an amount of 1, only B and a break remain; an amount
			// at or above the line count leaves the text empty.
			Text text = ((delegate*<Text>)ClearPastCallTable[0])();
			string lineBreak = ((delegate*<string>)ClearPastCallTable[2])();
			string[] lines = ((delegate*<string, char[], string[]>)ClearPastCallTable[4])(((delegate*<Text, string>)ClearPastCallTable[1])(text), ((delegate*<string, char[]>)ClearPastCallTable[3])(lineBreak));
			// Rebuilt from nothing, with each kept line followed by one line break.
			string rest = "";
			foreach (string line in ((delegate*<IEnumerable<string>, string[]>)ClearPastCallTable[6])(((delegate*<IEnumerable<string>, int, IEnumerable<string>>)ClearPastCallTable[5])(lines, amount)))
			{
				// Skips the empty piece left after the final line break.
				if (((delegate*<string, string, bool>)ClearPastCallTable[7])(line, ""))
					rest = ((delegate*<string, string, string, string>)ClearPastCallTable[8])(rest, line, lineBreak);
			}
			((delegate*<Text, string, void>)ClearPastCallTable[9])(text, rest);
		}
	}
}
