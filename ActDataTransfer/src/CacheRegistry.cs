/*
 * Keeps process-wide static tables for named cache entries, remembered answers keyed by entry
 * name, and localized labels for dialog buttons. GetOrCreate registers a new entry under its name,
 * and Find and RemoveEntry look it up or drop it. The answer methods store at most one string per
 * entry name, and entries without a name never take part. All state is static, so every caller
 * shares the same tables.
 */
using System;
using System.Collections;
using App.Localization;

namespace Act.DataTransfer
{
    public class CacheRegistry
    {
        private static Hashtable _entries = new Hashtable();
        private static Hashtable _rememberedAnswers = new Hashtable();
        private static Hashtable _enumLabels = new Hashtable();

        static CacheRegistry()
        {
            // Labels are keyed by the enum member's ToString text, so GetEnumLabel expects a name
            // such as "Ok" rather than the enum value itself.
            _enumLabels[DialogButtons.Ok.ToString()] = string.Intern(StringDecoder.DecodeString("", 201006));
            _enumLabels[DialogButtons.Cancel.ToString()] = string.Intern(StringDecoder.DecodeString("", 1166723688));
            _enumLabels[DialogButtons.Yes.ToString()] = string.Intern(StringDecoder.DecodeString("", 186261004));
            _enumLabels[DialogButtons.No.ToString()] = string.Intern(StringDecoder.DecodeString("", 102107568));
            _enumLabels[DialogButtons.Abort.ToString()] = string.Intern(StringDecoder.DecodeString("", 1163329500));
            _enumLabels[DialogButtons.Retry.ToString()] = string.Intern(StringDecoder.DecodeString("", 1955140260));
            _enumLabels[DialogButtons.Ignore.ToString()] = string.Intern(StringDecoder.DecodeString("", 605248110));
        }

        /// <summary>
        /// Despite the name, an existing entry is never returned: a second call with the same
        /// non-null name throws ArgumentException.
        /// </summary>
        public static CacheEntry GetOrCreate(string name)
        {
            CacheEntry result;
            
            if (name != null && _entries.ContainsKey(name))
            {
                string message = string.Format(string.Intern(StringDecoder.DecodeString("", 2072830010)), name);
                throw new ArgumentException(message, string.Intern(StringDecoder.DecodeString("", 878290777)));
            }
            
            result = new CacheEntry();
            result.Key = name;
            
            // A null name still yields a usable entry, but it is not registered, so Find cannot
            // see it and it cannot store a remembered answer.
            if (result.Key == null)
            {
                return result;
            }
            _entries[name] = result;
            
            return result;
        }

        /// <summary>
        /// Returns null when no entry is registered under the name.
        /// </summary>
        public static CacheEntry Find(string name)
        {
            if (_entries.Contains(name))
                return _entries[name] as CacheEntry;
            else
                return null;
        }

        public static void RemoveEntry(string name)
        {
            if (name == null)
                return;
            if (_entries.Contains(name))
            {
                CacheEntry entry = _entries[name] as CacheEntry;
                // The entry's Release is called before it leaves the table, so removing a name
                // both releases and unregisters that entry.
                entry.Release();
                _entries.Remove(name);
            }
        }

        public static void RemoveRememberedAnswer(string key)
        {
            if (key == null)
            {
                return;
            }

            if (_rememberedAnswers.ContainsKey(key))
            {
                _rememberedAnswers.Remove(key);
            }
        }

        public static void ClearRememberedAnswers()
        {
            _rememberedAnswers.Clear();
        }

        internal static void SetRememberedAnswer(CacheEntry entry, string answer)
        {
            if (entry.Key == null)
            {
                return;
            }

            // Overwrites any earlier answer for the same name, so only the latest answer is kept.
            _rememberedAnswers[entry.Key] = answer;
        }

        internal static string GetRememberedAnswer(CacheEntry entry)
        {
            string key = entry.Key;
            
            if (key == null)
            {
                return null;
            }

            if (_rememberedAnswers.ContainsKey(entry.Key))
            {
                return (string)_rememberedAnswers[entry.Key];
            }

            // A name with no stored answer gives null, the same result as an unnamed entry.
            return null;
        }

        internal static string GetEnumLabel(string name)
        {
            if (_enumLabels.ContainsKey(name))
                return (string)_enumLabels[name];
            return null;
        }
    }
}
