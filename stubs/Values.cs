// Unity stand-in: the value types that the game's scripts and the example use, with public fields as
// JsonUtility writes them. Quaternion only keeps the Euler angles it was made from: nothing is rotated here.
namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector2Int(int x, int y);

    /// <summary>
    /// Equality here is exact, unlike Unity's approximate ==.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static implicit operator Vector3(Vector2 vector) => new Vector3(vector.x, vector.y, 0);
    }

    public record struct Color(float r, float g, float b, float a);

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }
}
