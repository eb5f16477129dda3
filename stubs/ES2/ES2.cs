// Stand-in for Easy Save 2: each key is kept as a file under Application.persistentDataPath.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
    private static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, key + ".es2");
    }

    public static void Save<T>(T data, string key)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), Convert.ToString(data, CultureInfo.InvariantCulture));
    }

    public static T Load<T>(string key)
    {
        // Only Convert.ChangeType types load; Easy Save 2 also loads arrays and lists.
        return (T)Convert.ChangeType(File.ReadAllText(PathOf(key)), typeof(T), CultureInfo.InvariantCulture);
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }
}
