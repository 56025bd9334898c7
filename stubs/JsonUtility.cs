// Unity stand-in: JsonUtility handed on to System.Text.Json. Public fields are written and read, and objects
// are made without calling their constructors, as Unity's serializer does.
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Unlike Unity, this writes public properties and skips private SerializeField fields.
        /// </summary>
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        if (info.Kind == JsonTypeInfoKind.Object && !info.Type.IsValueType)
                        {
                            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
                        }
                    }
                }
            }
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }
    }
}
