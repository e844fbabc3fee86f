// Stand-in for the JSONObject plugin: an ordered object of int and text fields, as the data tables use it.
using System.Collections.Generic;
using System.Text;

public class JSONObject
{
	enum Kind { OBJECT, NUMBER, STRING }
	readonly Kind kind;
	public float n;
	public string str;
	public List<JSONObject> list = new List<JSONObject>();
	readonly List<string> keys = new List<string>();

	public JSONObject() { kind = Kind.OBJECT; }
	public JSONObject(int i) { kind = Kind.NUMBER; n = i; }
	JSONObject(string s) { kind = Kind.STRING; str = s; }

	public JSONObject this[int index] { get { return list[index]; } }

	public void AddField(string name, int i) { AddField(name, new JSONObject(i)); }
	public void AddField(string name, string s) { AddField(name, new JSONObject(s)); }
	public void AddField(string name, JSONObject obj) { keys.Add(name); list.Add(obj); }

	public void SetField(string name, JSONObject obj)
	{
		int i = keys.IndexOf(name);
		if (i < 0) AddField(name, obj); else list[i] = obj;
	}

	public JSONObject GetField(string name)
	{
		int i = keys.IndexOf(name);
		return i < 0 ? null : list[i];
	}

	public override string ToString()
	{
		if (kind == Kind.NUMBER) return ((long)n).ToString();
		// A string node printed alone comes out without quotes, unlike the real plugin; as an
		// object's field below it is quoted.
		if (kind == Kind.STRING) return str;
		StringBuilder sb = new StringBuilder("{");
		for (int i = 0; i < list.Count; i++)
		{
			if (i > 0) sb.Append(',');
			sb.Append('"').Append(keys[i]).Append("\":");
			sb.Append(list[i].kind == Kind.STRING ? "\"" + list[i].str + "\"" : list[i].ToString());
		}
		return sb.Append('}').ToString();
	}
}
