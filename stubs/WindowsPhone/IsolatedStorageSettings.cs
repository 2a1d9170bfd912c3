// Stand-in for Windows Phone's application settings (System.IO.IsolatedStorage.IsolatedStorageSettings): a
// dictionary that Save() writes, as text, to the app's isolated store under the phone root, and that a new
// process reads back.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.Phone.Shell;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private static IsolatedStorageSettings s_application;
        private readonly string m_file;
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        private IsolatedStorageSettings(string file)
        {
            m_file = file;
            if (File.Exists(file))
            {
                foreach (KeyValuePair<string, string> pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)))
                {
                    m_values[pair.Key] = pair.Value;
                }
            }
        }

        public static IsolatedStorageSettings ApplicationSettings =>
            s_application ??= new IsolatedStorageSettings(Path.Combine(PhoneShell.Root, "Applications", "Data", PhoneShell.ProductId, "Data", "IsolatedStore", "__ApplicationSettings"));

        public int Count => m_values.Count;

        public object this[string key]
        {
            get { return m_values[key]; }
            set { m_values[key] = value; }
        }

        public void Add(string key, object value)
        {
            m_values.Add(key, value);
        }

        public bool Contains(string key)
        {
            return m_values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return m_values.Remove(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            if (m_values.TryGetValue(key, out object stored) && stored is T typed)
            {
                value = typed;
                return true;
            }
            value = default;
            return false;
        }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(m_file));
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            // Each value is saved as its ToString() text, so a new process reads every value back
            // as a string and TryGetValue<int> then returns false. The phone's settings keep each
            // value's type across processes.
            File.WriteAllText(m_file, JsonSerializer.Serialize(m_values.ToDictionary(pair => pair.Key, pair => pair.Value?.ToString()), options));
        }
    }
}
