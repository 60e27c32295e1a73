// Stands in for the iOS keychain plugin (FSG.iOSKeychain.Keychain): values kept in keychain.txt under
// Application.persistentDataPath, lines `key=value`.
using System.IO;
using UnityEngine;

namespace FSG.iOSKeychain
{
    public static class Keychain
    {
        public static void SetValue(string key, string value)
        {
            string file = Path.Combine(Application.persistentDataPath, "keychain.txt");
            var values = KeyValueFile.Read(file);
            values[key] = value;
            KeyValueFile.Write(file, values);
        }
    }
}
