// Stand-in for the second copy of the MiniJSON script (GarviTo.Json), written from the game's calls; hands on to IPMiniJSON.Json.
namespace GarviTo
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return IPMiniJSON.Json.Deserialize(json);
        }

        public static string Serialize(object obj)
        {
            return IPMiniJSON.Json.Serialize(obj);
        }
    }
}
