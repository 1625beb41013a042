// Typed enum parsing. Exact, case-sensitive name match only: numeric strings and unknown names
// (collider tags such as "Player" or "Untagged") give false.
public static class Enum<T> where T : struct, System.Enum
{
    public static bool TryParse(string name, out T value)
    {
        if (name != null && System.Enum.IsDefined(typeof(T), name))
        {
            value = (T)System.Enum.Parse(typeof(T), name);
            return true;
        }
        value = default(T);
        return false;
    }
}
