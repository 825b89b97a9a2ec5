// Stand-in for the Unity engine: vectors, the camera straight above the board, rays and colliders, the mouse,
// the log, the streaming-assets folder and the end screen's text.
namespace UnityEngine
{
    public record struct Vector2(float x, float y)
    {
        public static implicit operator Vector2(Vector2Int v) => new Vector2(v.x, v.y);
    }

    public record struct Vector2Int(int x, int y)
    {
        public override string ToString() => $"({x}, {y})";
    }

    public record struct Vector3(float x, float y, float z);

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Log(message);
        public static void LogError(object message) => Log(message);
    }

    public static class Application
    {
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        // For the host alone: a left click in the next frame.
        public static bool click;

        /// <summary>
        /// Only the left button ever reads as pressed here, while Unity reports the other buttons
        /// too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    // Straight above the board: screen point (x, y) is world point (x, z).
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, 100, position.y));
    }

    // A ray straight down from its origin.
    public record struct Ray(Vector3 origin);

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(ray);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        // The enabled colliders under the ray, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            return Object.FindObjectsOfType<Collider>()
                .Where(c => c.enabled && Math.Abs(ray.origin.x - c.transform.position.x) < c.size.x / 2 && Math.Abs(ray.origin.z - c.transform.position.z) < c.size.z / 2)
                .Select(c => new RaycastHit { collider = c, point = new Vector3(ray.origin.x, c.transform.position.y + c.size.y / 2, ray.origin.z) })
                .OrderByDescending(hit => hit.point.y).ToArray();
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }
}
