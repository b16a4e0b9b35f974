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

        /// <summary>
        /// A card read at the first reader of the unit's first reader interface board: the unit decides from its database and
        /// logs the event. A card it holds in an access group whose schedule covers the unit's time is granted (card id event
        /// of the access task, 21: valid card) and another denied (29: no time zone), both by the card's unique id; a card it does not hold is denied by
        /// the identification task (card and number event, 22: unknown card), with the card's raw bits and bit length.
        /// </summary>
        public static void Present(Unit unit, string cardNumber, int bitLength)
        {
            var board = unit.Configuration.Boards.FirstOrDefault(w => w[3] == "a");
            var reader = (board?[0] ?? "0") + ";0;";
            string[] f;
            lock (s_lock)
                if (!Load(unit).TryGetValue(cardNumber, out f) || f[FieldCount] == "1")
                    f = null;
            if (f == null)
                unit.RaiseAlarm(2, 20, 1, 22, reader + cardNumber + ";" + bitLength);
            else
                unit.RaiseAlarm(1, 20, 2, AccessSchedules.Allow(unit, f.Skip(6).Take(8).Where(g => g.Length > 0 && g != "0"), unit.Now) ? 21 : 29, reader + f[5]);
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

        /// <summary>
        /// Changing over to the new database drops the records marked deleted; a new database the host sent (NewIdent and
        /// NewAccess) becomes the unit's own (Ident and Access) and its records replace the cards.
        /// </summary>
        public static int Changeover(Unit unit)
        {
            lock (s_lock)
            {
                var cards = LoadNewDatabase(unit) ?? Load(unit);
                foreach (var deleted in cards.Where(c => c.Value[FieldCount] == "1").Select(c => c.Key).ToList())
                    cards.Remove(deleted);
                Store(unit, cards);
            }
            return 0;
        }

        /// <summary>
        /// The records of the new database the host sent, each ident line ("unique id;card;bit length;active;extended
        /// access;antipassback exemption;elevator group") with the access groups its access line ("unique id;groups")
        /// gives; null when none was sent. The files then become the unit's own.
        /// </summary>
        private static Dictionary<string, string[]> LoadNewDatabase(Unit unit)
        {
            string ident = unit.LocalPath(Unit.ConfigFolder + "NewIdent"), access = unit.LocalPath(Unit.ConfigFolder + "NewAccess");
            if (!File.Exists(ident) || !File.Exists(access))
                return null;
            var groups = File.ReadAllLines(access).Select(l => l.Split(';')).Where(f => f.Length > 1).ToDictionary(f => f[0], f => f[1].Split(','));
            var cards = new Dictionary<string, string[]>();
            foreach (var f in File.ReadAllLines(ident).Select(l => l.Split(';')).Where(f => f.Length >= 7))
            {
                var accessGroups = (groups.TryGetValue(f[0], out var g) ? g : new string[0]).Where(x => x.Length > 0).Concat(Enumerable.Repeat("0", 8)).Take(8);
                cards[f[1]] = new[] { "0", "0", f[1], "", f[3], f[0] }.Concat(accessGroups)
                    .Concat(new[] { f[5], "0", f[4], "0", "0", "0", "0", "0", f[6], f[6], "0", "0", "0" }).ToArray();
            }
            File.Copy(ident, unit.LocalPath(Unit.ConfigFolder + "Ident"), true);
            File.Copy(access, unit.LocalPath(Unit.ConfigFolder + "Access"), true);
            File.Delete(ident);
            File.Delete(access);
            return cards;
        }
    }
}
