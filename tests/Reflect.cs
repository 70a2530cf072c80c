using System.Reflection;

namespace HighStakesMonkeyFight.Tests
{
    /// <summary>
    /// Reads and writes the fields of the game's private nested types (Player, Monkey, ...).
    /// </summary>
    static class Reflect
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static T Get<T>(this object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static void Set(this object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }
    }
}
