// Replacement for the JSONObject library (a third-party JSON parser that no registry serves), handed on to
// System.Text.Json: only the members that the scripts use.
using System.Text.Json;

public class JSONObject
{
    readonly JsonElement e;

    public JSONObject(string text)
    {
        try { e = JsonDocument.Parse(text).RootElement; }
        catch (JsonException) { }
    }

    JSONObject(JsonElement e) => this.e = e;

    /// <summary>The field's value, or null when there is no such field.</summary>
    public JSONObject this[string field] => e.ValueKind == JsonValueKind.Object && e.TryGetProperty(field, out var v) ? new JSONObject(v) : null;
    public JSONObject this[int index] => new JSONObject(e[index]);
    public bool HasField(string field) => this[field] != null;
    public int Count => e.GetArrayLength();
    public string str => e.ValueKind == JsonValueKind.String ? e.GetString() : null;
    public long i => e.ValueKind == JsonValueKind.Number ? e.GetInt64() : 0;
    public override string ToString() => e.GetRawText();
}
