// The game was built against a LitJson variant with JsonData.NewArray(); this adds that one member
// to the LitJson package served here.
using LitJson;

public static class JsonDataNewArray
{
    extension(JsonData)
    {
        public static JsonData NewArray()
        {
            var data = new JsonData();
            data.SetJsonType(JsonType.Array);
            return data;
        }
    }
}
