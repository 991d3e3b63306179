/*
 * Holds the state of a world-space notification display and a set of one-line static helpers, each
 * wrapping a single Unity or string operation. Their addresses are packed as unmanaged function
 * pointers into static IntPtr tables grouped by task: building the HUD canvas and text, following
 * the camera and trimming lines, adding a message, clearing, dropping older lines, and making a
 * material. A caller reads an entry, casts it back to the exact delegate* signature it was stored
 * with, and invokes it, so each table's index order and signature are the contract between filler
 * and caller. Each table is null until its Init method runs, and the startup table holds the
 * wrappers that run those methods. Instance fields carry per-object HUD, camera and text state,
 * while NotifiText, IsEnabled, ropedelay and PreviousNotifi are static and shared by every
 * instance.
 */
using GorillaNetworking;
using System;
using System.Linq;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon;
using Valve.VR;
using System.Collections;
using System.Collections.Generic;
using Photon.Realtime;
using MonoMod.Utils;
using BepInEx;
namespace GTAG_NotificationLib
{
	public partial class NotifiLib : MonoBehaviour
	{
		/// <summary>
		/// Fills the 35-slot update table, and each slot's index and delegate* type must match how
		/// the caller reads it back, because a wrong cast calls the target with mismatched
		/// arguments. Entries 9, 12 and 15 yield the camera's x, y and z separately. Entries 16 and
		/// 17 build and apply a follow position from those values, and 18 and 19 copy the rotation.
		/// Entries 25 to 30 split the display text on newline characters and drop a count of
		/// leading lines.
		/// </summary>
		private static unsafe void InitUpdateCallTable()
		{
			// The array length equals the number of assigned slots, so adding an entry means
			// growing the array as well, or the new assignment throws IndexOutOfRangeException.
			UpdateCallTable = new IntPtr[35];
			UpdateCallTable[0] = (IntPtr)(delegate*<NotifiLib, bool>)(&IsInitialized);
			UpdateCallTable[1] = (IntPtr)(delegate*<string, GameObject>)(&FindCamera);
			UpdateCallTable[2] = (IntPtr)(delegate*<UnityEngine.Object, UnityEngine.Object, bool>)(&ObjectsDiffer);
			UpdateCallTable[3] = (IntPtr)(delegate*<NotifiLib, void>)(&CallInit);
			UpdateCallTable[4] = (IntPtr)(delegate*<NotifiLib, GameObject>)(&GetFollowObject);
			UpdateCallTable[5] = (IntPtr)(delegate*<GameObject, Transform>)(&GetFollowTransform);
			UpdateCallTable[6] = (IntPtr)(delegate*<NotifiLib, GameObject>)(&GetCameraObject);
			UpdateCallTable[7] = (IntPtr)(delegate*<GameObject, Transform>)(&GetCameraTransformX);
			UpdateCallTable[8] = (IntPtr)(delegate*<Transform, Vector3>)(&GetCameraPositionX);
			UpdateCallTable[9] = (IntPtr)(delegate*<Vector3, float>)(&GetCameraX);
			UpdateCallTable[10] = (IntPtr)(delegate*<GameObject, Transform>)(&GetCameraTransformY);
			UpdateCallTable[11] = (IntPtr)(delegate*<Transform, Vector3>)(&GetCameraPositionY);
			UpdateCallTable[12] = (IntPtr)(delegate*<Vector3, float>)(&GetCameraY);
			UpdateCallTable[13] = (IntPtr)(delegate*<GameObject, Transform>)(&GetCameraTransformZ);
			UpdateCallTable[14] = (IntPtr)(delegate*<Transform, Vector3>)(&GetCameraPositionZ);
			UpdateCallTable[15] = (IntPtr)(delegate*<Vector3, float>)(&GetCameraZ);
			UpdateCallTable[16] = (IntPtr)(delegate*<float, float, float, object>)(&CreateFollowPosition);
			UpdateCallTable[17] = (IntPtr)(delegate*<Transform, Vector3, void>)(&SetFollowPosition);
			UpdateCallTable[18] = (IntPtr)(delegate*<Transform, Quaternion>)(&GetCameraRotation);
			UpdateCallTable[19] = (IntPtr)(delegate*<Transform, Quaternion, void>)(&SetFollowRotation);
			UpdateCallTable[20] = (IntPtr)(delegate*<NotifiLib, Text>)(&GetDisplayText);
			UpdateCallTable[21] = (IntPtr)(delegate*<Text, string>)(&GetDisplayTextValue);
			UpdateCallTable[22] = (IntPtr)(delegate*<string, string, bool>)(&TextsDiffer);
			UpdateCallTable[23] = (IntPtr)(delegate*<NotifiLib, int>)(&GetDecayCounter);
			UpdateCallTable[24] = (IntPtr)(delegate*<NotifiLib, int>)(&GetDecayTime);
			UpdateCallTable[25] = (IntPtr)(delegate*<Text, string>)(&GetLinesSource);
			UpdateCallTable[26] = (IntPtr)(delegate*<string>)(&GetLineBreak);
			UpdateCallTable[27] = (IntPtr)(delegate*<string, char[]>)(&ToSeparators);
			UpdateCallTable[28] = (IntPtr)(delegate*<string, char[], string[]>)(&SplitLines);
			UpdateCallTable[29] = (IntPtr)(delegate*<IEnumerable<string>, int, IEnumerable<string>>)(&SkipLines);
			UpdateCallTable[30] = (IntPtr)(delegate*<IEnumerable<string>, string[]>)(&LinesToArray);
			UpdateCallTable[31] = (IntPtr)(delegate*<NotifiLib, string[]>)(&GetNotifilines);
			UpdateCallTable[32] = (IntPtr)(delegate*<NotifiLib, string>)(&GetNewText);
			UpdateCallTable[33] = (IntPtr)(delegate*<string, string, string, string>)(&JoinThree);
			UpdateCallTable[34] = (IntPtr)(delegate*<Text, string, void>)(&SetDisplayText);
		}
		/// <summary>
		/// HUDObj2 is the object the update helpers move to the camera's position and rotation,
		/// through GetFollowObject and SetFollowPosition.
		/// </summary>
		private GameObject HUDObj;
		private GameObject HUDObj2;
		/// <summary>
		/// MainCamera is the object the follow helpers read position and rotation from. Testtext is
		/// the display that the update helpers read and rewrite.
		/// </summary>
		private GameObject MainCamera;
		private Text Testtext;
		private Material AlertText;
		/// <summary>
		/// The decay time and its counter are reachable only through GetDecayTime and
		/// GetDecayCounter. NoticationThreshold is static, so one value applies to every instance.
		/// </summary>
		private int NotificationDecayTime;
		private int NotificationDecayTimeCounter;
		public static int NoticationThreshold;
		/// <summary>
		/// Notifilines and newtext are read back by GetNotifilines and GetNewText, which are update
		/// entries 31 and 32.
		/// </summary>
		private string[] Notifilines;
		private string newtext;
		public static string PreviousNotifi;
		private bool HasInit;
		/// <summary>
		/// NotifiText is static and is the one Text that the notify, clear and clear-past helpers
		/// all read. The update helpers use the instance field Testtext instead.
		/// </summary>
		private static Text NotifiText;
		public static bool IsEnabled;
		public static float ropedelay;
		private static Vector3 SavedPosition;
		private static Quaternion SavedRotation;
		/// <summary>
		/// Each table stays null until it is filled, so reading an entry earlier throws
		/// NullReferenceException.
		/// </summary>
		private static IntPtr[] InitCallTable;
		private static IntPtr[] UpdateCallTable;
		private static IntPtr[] NotifyCallTable;
		private static IntPtr[] ClearCallTable;
		private static IntPtr[] ClearPastCallTable;
		private static IntPtr[] MaterialCallTable;
		private static IntPtr[] StartupCallTable;

		/// <summary>
		/// GameObject.Find finds only active objects and returns null when none has the name, so
		/// callers of FindObject, FindCamera and FindFontSource must handle null.
		/// </summary>
		public static GameObject FindObject(string name) => GameObject.Find(name);
		public static GameObject CreateHudObject() => new GameObject();
		public static GameObject GetHudObject2(NotifiLib lib) => lib.HUDObj2;
		public static void SetObjectName(UnityEngine.Object obj, string name) => obj.name = name;
		public static GameObject GetHudObject(NotifiLib lib) => lib.HUDObj;
		public static Canvas AddCanvas(GameObject obj) => obj.AddComponent<Canvas>();
		public static CanvasScaler AddCanvasScaler(GameObject obj) => obj.AddComponent<CanvasScaler>();
		public static GraphicRaycaster AddGraphicRaycaster(GameObject obj) => obj.AddComponent<GraphicRaycaster>();
		public static Canvas GetCanvas(GameObject obj) => obj.GetComponent<Canvas>();
		public static void SetBehaviourEnabled(Behaviour behaviour, bool enabled) => behaviour.enabled = enabled;
		public static void SetRenderMode(Canvas canvas, RenderMode mode) => canvas.renderMode = mode;
		public static GameObject GetMainCamera(NotifiLib lib) => lib.MainCamera;
		public static Camera GetCamera(GameObject obj) => obj.GetComponent<Camera>();
		public static void SetWorldCamera(Canvas canvas, Camera camera) => canvas.worldCamera = camera;
		public static RectTransform GetRectTransform(GameObject obj) => obj.GetComponent<RectTransform>();
		/// <summary>
		/// CreateVector2, CreateHudPosition, CreateSecondPosition and CreateFollowPosition return
		/// their vector boxed as object. The caller must unbox to exactly Vector2 or Vector3,
		/// because any other cast throws InvalidCastException.
		/// </summary>
		public static object CreateVector2(float x, float y) => new Vector2(x, y);
		public static void SetSizeDelta(RectTransform rect, Vector2 size) => rect.sizeDelta = size;
		/// <summary>
		/// The X, Y and Z getters are identical chains of transform, then position, then one
		/// component, so reading a point takes three calls per axis. For example, a transform at
		/// (1, 2, 3) gives 1, 2 and 3 from GetX, GetY and GetZ.
		/// </summary>
		public static Transform GetTransformForX(GameObject obj) => obj.transform;
		public static Vector3 GetPositionForX(Transform transform) => transform.position;
		public static float GetX(Vector3 vector) => vector.x;
		public static Transform GetTransformForY(GameObject obj) => obj.transform;
		public static Vector3 GetPositionForY(Transform transform) => transform.position;
		public static float GetY(Vector3 vector) => vector.y;
		public static Transform GetTransformForZ(GameObject obj) => obj.transform;
		public static Vector3 GetPositionForZ(Transform transform) => transform.position;
		public static float GetZ(Vector3 vector) => vector.z;
		public static object CreateHudPosition(float x, float y, float z) => new Vector3(x, y, z);
		public static void SetHudPosition(Transform transform, Vector3 position) => transform.position = position;
		public static Transform GetHudTransform(GameObject obj) => obj.transform;
		public static Transform GetSecondTransformA(GameObject obj) => obj.transform;
		public static Vector3 GetSecondPositionA(Transform transform) => transform.position;
		public static Transform GetSecondTransformB(GameObject obj) => obj.transform;
		public static Vector3 GetSecondPositionB(Transform transform) => transform.position;
		public static Transform GetSecondTransformC(GameObject obj) => obj.transform;
		public static Vector3 GetSecondPositionC(Transform transform) => transform.position;
		public static object CreateSecondPosition(float x, float y, float z) => new Vector3(x, y, z);
		public static void SetSecondPosition(Transform transform, Vector3 position) => transform.position = position;
		/// <summary>
		/// Assigning transform.parent keeps the world position, so SetLocalPosition is what places
		/// the child relative to its new parent.
		/// </summary>
		public static void SetParent(Transform transform, Transform parent) => transform.parent = parent;
		public static void SetLocalPosition(Transform transform, Vector3 position) => transform.localPosition = position;
		public static Quaternion GetRotation(Transform transform) => transform.rotation;
		/// <summary>
		/// Takes the quaternion by ref, so it is read without a copy. The returned Euler angles are
		/// in degrees.
		/// </summary>
		public static Vector3 GetEulerAngles(ref Quaternion rotation) => rotation.eulerAngles;
		public static void SetLocalScale(Transform transform, Vector3 scale) => transform.localScale = scale;
		public static Quaternion EulerToRotation(Vector3 euler) => Quaternion.Euler(euler);
		public static void SetRotation(Transform transform, Quaternion rotation) => transform.rotation = rotation;
		public static GameObject CreateTextObject() => new GameObject();
		public static Text AddText(GameObject obj) => obj.AddComponent<Text>();
		public static Text GetTestText(NotifiLib lib) => lib.Testtext;
		public static void SetTextValue(Text text, string value) => text.text = value;
		public static void SetFontSize(Text text, int size) => text.fontSize = size;
		public static GameObject FindFontSource(string name) => GameObject.Find(name);
		public static Text GetText(GameObject obj) => obj.GetComponent<Text>();
		public static Font GetFont(Text text) => text.font;
		public static void SetFont(Text text, Font font) => text.font = font;
		public static RectTransform GetGraphicRectTransform(Graphic graphic) => graphic.rectTransform;
		public static void SetAlignment(Text text, TextAnchor anchor) => text.alignment = anchor;
		public static void SetTextScale(Transform transform, Vector3 scale) => transform.localScale = scale;
		public static Material GetAlertMaterial(NotifiLib lib) => lib.AlertText;
		public static void SetMaterial(Graphic graphic, Material material) => graphic.material = material;

		/// <summary>
		/// The update helpers start here and follow the same order as their slots in
		/// UpdateCallTable.
		/// </summary>
		public static bool IsInitialized(NotifiLib lib) => lib.HasInit;
		public static GameObject FindCamera(string name) => GameObject.Find(name);
		/// <summary>
		/// Uses Unity's overloaded inequality, so a destroyed object compares equal to null rather
		/// than being compared by reference.
		/// </summary>
		public static bool ObjectsDiffer(UnityEngine.Object first, UnityEngine.Object second) => first != second;
		/// <summary>
		/// CallInit is the only update helper that runs an instance method rather than a single
		/// property or field access.
		/// </summary>
		public static void CallInit(NotifiLib lib) => lib.Init();
		public static GameObject GetFollowObject(NotifiLib lib) => lib.HUDObj2;
		public static Transform GetFollowTransform(GameObject obj) => obj.transform;
		public static GameObject GetCameraObject(NotifiLib lib) => lib.MainCamera;
		public static Transform GetCameraTransformX(GameObject obj) => obj.transform;
		public static Vector3 GetCameraPositionX(Transform transform) => transform.position;
		public static float GetCameraX(Vector3 vector) => vector.x;
		public static Transform GetCameraTransformY(GameObject obj) => obj.transform;
		public static Vector3 GetCameraPositionY(Transform transform) => transform.position;
		public static float GetCameraY(Vector3 vector) => vector.y;
		public static Transform GetCameraTransformZ(GameObject obj) => obj.transform;
		public static Vector3 GetCameraPositionZ(Transform transform) => transform.position;
		public static float GetCameraZ(Vector3 vector) => vector.z;
		public static object CreateFollowPosition(float x, float y, float z) => new Vector3(x, y, z);
		public static void SetFollowPosition(Transform transform, Vector3 position) => transform.position = position;
		public static Quaternion GetCameraRotation(Transform transform) => transform.rotation;
		public static void SetFollowRotation(Transform transform, Quaternion rotation) => transform.rotation = rotation;
		public static Text GetDisplayText(NotifiLib lib) => lib.Testtext;
		public static string GetDisplayTextValue(Text text) => text.text;
		/// <summary>
		/// String inequality compares contents ordinally, not references.
		/// </summary>
		public static bool TextsDiffer(string first, string second) => first != second;
		public static int GetDecayCounter(NotifiLib lib) => lib.NotificationDecayTimeCounter;
		public static int GetDecayTime(NotifiLib lib) => lib.NotificationDecayTime;
		public static string GetLinesSource(Text text) => text.text;
		/// <summary>
		/// On Windows NewLine is \r\n, so ToSeparators gives two characters and SplitLines breaks
		/// on each of them. For example, "a\r\nb" becomes ["a", "", "b"], which is three entries,
		/// and a skip count has to account for the empty one.
		/// </summary>
		public static string GetLineBreak() => Environment.NewLine;
		public static char[] ToSeparators(string value) => value.ToCharArray();
		public static string[] SplitLines(string value, char[] separators) => value.Split(separators);
		/// <summary>
		/// Skip returns every line when count is zero or negative, and an empty sequence when count
		/// is past the end. It is lazy, so LinesToArray is what produces the actual array.
		/// </summary>
		public static IEnumerable<string> SkipLines(IEnumerable<string> lines, int count) => Enumerable.Skip<string>(lines, count);
		public static string[] LinesToArray(IEnumerable<string> lines) => Enumerable.ToArray<string>(lines);
		public static string[] GetNotifilines(NotifiLib lib) => lib.Notifilines;
		public static string GetNewText(NotifiLib lib) => lib.newtext;
		/// <summary>
		/// String concatenation treats a null operand as empty, so a null newtext still yields a
		/// string.
		/// </summary>
		public static string JoinThree(string first, string second, string third) => first + second + third;
		public static void SetDisplayText(Text text, string value) => text.text = value;

		/// <summary>
		/// The notify helpers return ropedelay and Time.time, which is in seconds since startup.
		/// GetTime and GetCurrentTime return the same value within a frame.
		/// </summary>
		public static float GetRopeDelay() => ropedelay;
		public static float GetTime() => Time.time;
		public static float GetCurrentTime() => Time.time;
		public static bool GetIsEnabled() => IsEnabled;
		public static string GetNotifyLineBreak() => Environment.NewLine;
		/// <summary>
		/// Contains is an ordinal, case-sensitive match.
		/// </summary>
		public static bool TextContains(string text, string value) => text.Contains(value);
		public static string JoinLine(string first, string second) => first + second;
		public static Text GetNotifiText() => NotifiText;
		public static string GetNotifiTextValue(Text text) => text.text;
		public static string JoinText(string first, string second) => first + second;
		public static void SetNotifiText(Text text, string value) => text.text = value;
		/// <summary>
		/// Eleven slots, where entries 7 to 10 read the shared NotifiText, append to its text and
		/// write the result back.
		/// </summary>
		private static unsafe void InitNotifyCallTable()
		{
			NotifyCallTable = new IntPtr[11];
			NotifyCallTable[0] = (IntPtr)(delegate*<float>)(&GetRopeDelay);
			NotifyCallTable[1] = (IntPtr)(delegate*<float>)(&GetTime);
			NotifyCallTable[2] = (IntPtr)(delegate*<float>)(&GetCurrentTime);
			NotifyCallTable[3] = (IntPtr)(delegate*<bool>)(&GetIsEnabled);
			NotifyCallTable[4] = (IntPtr)(delegate*<string>)(&GetNotifyLineBreak);
			NotifyCallTable[5] = (IntPtr)(delegate*<string, string, bool>)(&TextContains);
			NotifyCallTable[6] = (IntPtr)(delegate*<string, string, string>)(&JoinLine);
			NotifyCallTable[7] = (IntPtr)(delegate*<Text>)(&GetNotifiText);
			NotifyCallTable[8] = (IntPtr)(delegate*<Text, string>)(&GetNotifiTextValue);
			NotifyCallTable[9] = (IntPtr)(delegate*<string, string, string>)(&JoinText);
			NotifyCallTable[10] = (IntPtr)(delegate*<Text, string, void>)(&SetNotifiText);
		}

		/// <summary>
		/// Clearing reaches the same static NotifiText as the notify and clear-past helpers, so it
		/// empties whatever text those built.
		/// </summary>
		public static Text GetClearText() => NotifiText;
		public static void SetClearText(Text text, string value) => text.text = value;
		private static unsafe void InitClearCallTable()
		{
			ClearCallTable = new IntPtr[2];
			ClearCallTable[0] = (IntPtr)(delegate*<Text>)(&GetClearText);
			ClearCallTable[1] = (IntPtr)(delegate*<Text, string, void>)(&SetClearText);
		}

		public static Text GetPastText() => NotifiText;
		public static string GetPastTextValue(Text text) => text.text;
		public static string GetPastLineBreak() => Environment.NewLine;
		public static char[] ToPastSeparators(string value) => value.ToCharArray();
		public static string[] SplitPastLines(string value, char[] separators) => value.Split(separators);
		public static IEnumerable<string> SkipPastLines(IEnumerable<string> lines, int count) => Enumerable.Skip<string>(lines, count);
		public static string[] PastLinesToArray(IEnumerable<string> lines) => Enumerable.ToArray<string>(lines);
		public static bool PastLineDiffers(string first, string second) => first != second;
		public static string JoinPastText(string first, string second, string third) => first + second + third;
		public static void SetPastText(Text text, string value) => text.text = value;
		/// <summary>
		/// Mirrors update entries 25 to 30 but works on NotifiText instead of Testtext.
		/// PastLineDiffers compares lines and JoinPastText rebuilds the text.
		/// </summary>
		private static unsafe void InitClearPastCallTable()
		{
			ClearPastCallTable = new IntPtr[10];
			ClearPastCallTable[0] = (IntPtr)(delegate*<Text>)(&GetPastText);
			ClearPastCallTable[1] = (IntPtr)(delegate*<Text, string>)(&GetPastTextValue);
			ClearPastCallTable[2] = (IntPtr)(delegate*<string>)(&GetPastLineBreak);
			ClearPastCallTable[3] = (IntPtr)(delegate*<string, char[]>)(&ToPastSeparators);
			ClearPastCallTable[4] = (IntPtr)(delegate*<string, char[], string[]>)(&SplitPastLines);
			ClearPastCallTable[5] = (IntPtr)(delegate*<IEnumerable<string>, int, IEnumerable<string>>)(&SkipPastLines);
			ClearPastCallTable[6] = (IntPtr)(delegate*<IEnumerable<string>, string[]>)(&PastLinesToArray);
			ClearPastCallTable[7] = (IntPtr)(delegate*<string, string, bool>)(&PastLineDiffers);
			ClearPastCallTable[8] = (IntPtr)(delegate*<string, string, string, string>)(&JoinPastText);
			ClearPastCallTable[9] = (IntPtr)(delegate*<Text, string, void>)(&SetPastText);
		}

		/// <summary>
		/// Shader.Find returns null when the shader is not found or not included in the build.
		/// </summary>
		public static Shader FindShader(string name) => Shader.Find(name);
		public static Material CreateMaterial(Shader shader) => new Material(shader);
		private static unsafe void InitMaterialCallTable()
		{
			MaterialCallTable = new IntPtr[3];
			MaterialCallTable[0] = (IntPtr)(delegate*<string, Shader>)(&FindShader);
			MaterialCallTable[1] = (IntPtr)(delegate*<Shader, Material>)(&CreateMaterial);
			// This slot's target takes a MonoBehaviour, so the caller must pass one.
			MaterialCallTable[2] = (IntPtr)(delegate*<MonoBehaviour, void>)(&BaseConstructor);
		}

		/// <summary>
		/// These wrappers give the private Init methods parameterless public entry points, so the
		/// startup table can hold all of them under the single delegate*&lt;void&gt; type.
		/// </summary>
		public static void RunInitMaterialCallTable() => InitMaterialCallTable();
		public static void RunInitClearPastCallTable() => InitClearPastCallTable();
		public static void RunInitClearCallTable() => InitClearCallTable();
		public static void RunInitNotifyCallTable() => InitNotifyCallTable();
		public static void RunInitUpdateCallTable() => InitUpdateCallTable();
		/// <summary>
		/// Unlike the other wrappers, this one runs InitInitCallTable, which lies beside the HUD
		/// code rather than among the Init methods above.
		/// </summary>
		public static void RunInitInitCallTable() => InitInitCallTable();
		/// <summary>
		/// Fills six slots with the wrappers in the order material, clear-past, clear, notify,
		/// update, then RunInitInitCallTable. Each table is filled only when its entry is invoked.
		/// </summary>
		private static unsafe void InitStartupCallTable()
		{
			StartupCallTable = new IntPtr[6];
			StartupCallTable[0] = (IntPtr)(delegate*<void>)(&RunInitMaterialCallTable);
			StartupCallTable[1] = (IntPtr)(delegate*<void>)(&RunInitClearPastCallTable);
			StartupCallTable[2] = (IntPtr)(delegate*<void>)(&RunInitClearCallTable);
			StartupCallTable[3] = (IntPtr)(delegate*<void>)(&RunInitNotifyCallTable);
			StartupCallTable[4] = (IntPtr)(delegate*<void>)(&RunInitUpdateCallTable);
			StartupCallTable[5] = (IntPtr)(delegate*<void>)(&RunInitInitCallTable);
		}
	}
}
