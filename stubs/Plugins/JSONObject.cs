// Stand-in for JSONObject (Defective Studios' JSON parser): parsing is done by Newtonsoft.Json; only GetField, str and n.
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
	public string str;
	public float n;
	readonly JToken mToken;

	public JSONObject(string json) : this(Parse(json)) { }

	JSONObject(JToken token)
	{
		mToken = token;
		var v = token as JValue;
		if (v == null) return;
		if (v.Type == JTokenType.String) str = (string)v;
		else if (v.Type == JTokenType.Integer || v.Type == JTokenType.Float) n = (float)v;
	}

	// text that is not JSON gives an empty object, as the original does
	static JToken Parse(string json)
	{
		try
		{
			using (var r = new JsonTextReader(new StringReader(json ?? "")) { DateParseHandling = DateParseHandling.None })
				return JToken.ReadFrom(r);
		}
		catch (JsonException) { return null; }
	}

	public JSONObject GetField(string name)
	{
		var o = mToken as JObject;
		JToken t;
		return o != null && o.TryGetValue(name, out t) ? new JSONObject(t) : null;
	}
}
