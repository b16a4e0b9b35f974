// The unit's card records, kept in "cards.txt" of its folder: one line a card, the fields of the host's add/modify
// command (card set, format flag, card number, PIN, access type, unique id, eight access groups, antipassback exemption,
// 0, extended access, PIN commands, 0, start, end, escort, elevator in/out groups, 0, PIN exemption) and a deleted flag.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace VertXUnit
{
    internal static class Cards
    {
        private const int FieldCount = 26;
        private static readonly object s_lock = new object();

        private static string FilePath(Unit unit) => Path.Combine(unit.Configuration.Folder, "cards.txt");

        private static Dictionary<string, string[]> Load(Unit unit)
        {
            var path = FilePath(unit);
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(line => line.Split(';')).Where(f => f.Length == FieldCount + 1).ToDictionary(f => f[2])
                : new Dictionary<string, string[]>();
        }

        private static void Store(Unit unit, Dictionary<string, string[]> cards) =>
            File.WriteAllLines(FilePath(unit), cards.Values.Select(f => string.Join(";", f)));

        public static int Save(Unit unit, string[] fields)
        {
            if (fields.Length < FieldCount || string.IsNullOrEmpty(fields[2]))
                return -1;
            lock (s_lock)
            {
                var cards = Load(unit);
                cards[fields[2]] = fields.Take(FieldCount).Concat(new[] { "0" }).ToArray();
                Store(unit, cards);
            }
            return 0;
        }

        /// <summary>"0;card;card set;format flag;PIN;access type;unique id;deleted;groups…" or "-1;" when the unit has no such card.</summary>
        public static string Find(Unit unit, string cardNumber)
        {
            string[] f;
            lock (s_lock)
            {
                if (!Load(unit).TryGetValue(cardNumber, out f))
                    return "-1;";
            }
            var reply = new[] { "0", f[2], f[0], f[1], f[3], f[4], f[5], f[FieldCount] }
                .Concat(f.Skip(6).Take(9))
                .Concat(new[] { "0", f[16], "0", f[17], "0", f[19], f[20], f[21], f[22], f[23], "0", f[25], "" });
            return string.Join(";", reply);
        }

        public static int Delete(Unit unit, string cardNumber)
        {
            lock (s_lock)
            {
                var cards = Load(unit);
                if (!cards.TryGetValue(cardNumber, out var f))
                    return -1;
                f[FieldCount] = "1";
                Store(unit, cards);
            }
            return 0;
        }

        /// <summary>Changing over to the new database drops the records marked deleted.</summary>
        public static int Changeover(Unit unit)
        {
            lock (s_lock)
            {
                var cards = Load(unit);
                foreach (var deleted in cards.Where(c => c.Value[FieldCount] == "1").Select(c => c.Key).ToList())
                    cards.Remove(deleted);
                Store(unit, cards);
            }
            return 0;
        }
    }
}
