/*
 * Keeps all saved settings and progress in one in-memory key-value table and mirrors it to a text
 * file in the persistent data folder. Load reads the file once. Set and the typed setters change
 * the table and mark it dirty, Get reads values back, and Save rewrites the whole file. Each entry
 * is a type name, key and value joined by " _|_ ", with a "_|_" line between entries. Objects such
 * as Player are written as JSON and turned back into objects on their first Get.
 */
using System;
using System.Collections;
using System.IO;
using LitJson;
using UnityEngine;

public class GameData : MonoBehaviour
{
    /// <summary>
    /// Values are held boxed: ints in XOR form, and every other type as given or, for types Load
    /// does not parse, as raw text.
    /// </summary>
    private static Hashtable mapGameData = new Hashtable();
    private static readonly string fileName = Application.persistentDataPath + "/GameData.txt";
    /// <summary>
    /// This is set only when Load finds the file, so a later Load tries again if the file was
    /// missing at first.
    /// </summary>
    private static bool isLoaded = false;
    /// <summary>
    /// Every Set and Remove raises this flag; Save skips the write while it is false unless forced.
    /// </summary>
    private static bool hasChanged = false;
    private const string SEPARATOR_ITEM = "\n_|_\n";
    private const string SEPARATOR_KEYVALUE = " _|_ ";

    public static void Load()
    {
        if (!isLoaded && File.Exists(fileName))
        {
            // Lets LitJson read an int JSON number into a long field when Get<T> rebuilds objects.
            JsonMapper.RegisterImporter<int, long>(ImporterFunc);

            isLoaded = true;

            if (Debug.isDebugBuild)
            {
                Debug.Log(fileName);
            }

            string strDat = File.ReadAllText(fileName);

            if (!string.IsNullOrEmpty(strDat))
            {
                mapGameData.Clear();

                // Empty pieces are dropped, so the separator after the last entry leaves no blank
                // item.
                string[] lstDat = strDat.Split(new string[] { SEPARATOR_ITEM }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string item in lstDat)
                {
                    try
                    {
                        // Example: "Boolean _|_ MUSIC _|_ False" splits into three parts and takes
                        // the bool branch, since typeof(bool).Name is "Boolean". A value that
                        // holds the separator splits into more than three parts and is logged and
                        // skipped.
                        string[] itemValue = item.Split(new string[] { SEPARATOR_KEYVALUE }, StringSplitOptions.None);
                        if (itemValue.Length == 3)
                        {
                            if (itemValue[0] == typeof(int).Name)
                            {
                                // The file holds the plain int; XORing here puts it into the table
                                // form that GetInt undoes.
                                mapGameData.Add(itemValue[1], int.Parse(itemValue[2]) ^ 2023406814);
                            }
                            else if (itemValue[0] == typeof(long).Name)
                            {
                                mapGameData.Add(itemValue[1], long.Parse(itemValue[2]));
                            }
                            else if (itemValue[0] == typeof(float).Name)
                            {
                                mapGameData.Add(itemValue[1], float.Parse(itemValue[2]));
                            }
                            else if (itemValue[0] == typeof(double).Name)
                            {
                                mapGameData.Add(itemValue[1], double.Parse(itemValue[2]));
                            }
                            else if (itemValue[0] == typeof(bool).Name)
                            {
                                mapGameData.Add(itemValue[1], bool.Parse(itemValue[2]));
                            }
                            else
                            {
                                // String values and every other type name, such as a saved Player,
                                // stay as raw text until Get<T> parses them.
                                mapGameData.Add(itemValue[1], itemValue[2]);
                            }
                        }
                        else
                        {
                            Debug.LogError("Deserialize() Error: " + item + " has " + itemValue.Length + " element(s).");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A parse failure, or a duplicate key that makes Hashtable.Add throw,
                        // loses only that entry; the first value for a key is kept.
                        Debug.LogError(ex.ToString());
                    }
                }
            }
        }
    }

    static long ImporterFunc(int input)
    {
        return input;
    }

    public static bool HasKey(string key)
    {
        return mapGameData.ContainsKey(key);
    }

    public static void SetInt(string key, int value)
    {
        Set(key, value);
    }

    public static void SetFloat(string key, float value)
    {
        Set(key, value);
    }

    public static void SetBool(string key, bool value)
    {
        Set(key, value);
    }

    public static void SetString(string key, string value)
    {
        Set(key, value);
    }

    public static void Set<T>(string key, T value)
    {
        Type type = typeof(T);
        if (type == typeof(int))
        {
            // Int writes are XORed here, so they must be read back through GetInt.
            if (mapGameData.ContainsKey(key))
                mapGameData[key] = (int)(object)value ^ 2023406814;
            else
                mapGameData.Add(key, (int)(object)value ^ 2023406814);
        }
        else if (mapGameData.ContainsKey(key))
            mapGameData[key] = value;
        else
            mapGameData.Add(key, value);
        hasChanged = true;
    }

    public static int GetInt(string key, int defaultValue = 0)
    {
        // The type check makes a key that holds another type return the default instead of
        // throwing.
        if (mapGameData.ContainsKey(key) && mapGameData[key] is int)
            return (int)mapGameData[key] ^ 2023406814;
        return defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is float)
            return (float)mapGameData[key];
        return defaultValue;
    }

    public static bool GetBool(string key, bool defaultValue = false)
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is bool)
            return (bool)mapGameData[key];
        return defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        if (mapGameData.ContainsKey(key) && mapGameData[key] is string)
            return (string)mapGameData[key];
        return defaultValue;
    }

    /// <summary>
    /// Primitive types go through the typed getters. Any other type is returned as-is if it is
    /// already stored as T; otherwise its text is parsed as JSON into T and the result replaces the
    /// text, so each key is parsed once.
    /// </summary>
    public static T Get<T>(string key, T defaultValue = default(T))
    {
        if (HasKey(key))
        {
            try
            {
                if (typeof(T) == typeof(int))
                {
                    return (T)(object)GetInt(key, (int)(object)defaultValue);
                }
                else if (typeof(T) == typeof(float))
                {
                    return (T)(object)GetFloat(key, (float)(object)defaultValue);
                }
                else if (typeof(T) == typeof(bool))
                {
                    return (T)(object)GetBool(key, (bool)(object)defaultValue);
                }
                else if (typeof(T) == typeof(string))
                {
                    return (T)(object)GetString(key, (string)(object)defaultValue);
                }
                else
                {
                    if (mapGameData[key] is T)
                        return (T)mapGameData[key];
                    else
                    {
                        mapGameData[key] = JsonMapper.ToObject<T>(mapGameData[key].ToString());
                        return (T)mapGameData[key];
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed cast or JSON parse, such as text that does not fit T, is logged and the
                // default is returned.
                Debug.LogError("GetObj Error:" + ex.ToString());
            }
        }
        return defaultValue;
    }

    public static void Remove(string key)
    {
        if (mapGameData.ContainsKey(key))
        {
            mapGameData.Remove(key);
            hasChanged = true;
        }
    }

    public static void Save(bool force = false)
    {
        if (!hasChanged && !force)
            return;
        string txtDat = string.Empty;
        Hashtable cloneGameData = (Hashtable)mapGameData.Clone();
        IDictionaryEnumerator mapItem = cloneGameData.GetEnumerator();
        while (mapItem.MoveNext())
        {
            // Load matches on the type name written first: Int32, Int64, Single, Double and
            // Boolean are parsed back, and anything else is read back as text.
            Type type = mapItem.Value.GetType();

            if (type == typeof(int))
            {
                // XORing the stored form again writes the original int to the file.
                txtDat += type.Name + SEPARATOR_KEYVALUE +
                                     mapItem.Key + SEPARATOR_KEYVALUE +
                                     ((int)mapItem.Value ^ 2023406814).ToString() + SEPARATOR_ITEM;
            }
            else if (type.IsValueType || type == typeof(string))
            {
                txtDat += type.Name + SEPARATOR_KEYVALUE +
                                     mapItem.Key + SEPARATOR_KEYVALUE +
                                     mapItem.Value.ToString() + SEPARATOR_ITEM;
            }
            else
            {
                try
                {
                    // Reference types such as Player are written as JSON; if that throws, the key
                    // is left out of the file.
                    string strValue = JsonMapper.ToJson(mapItem.Value);
                    txtDat += type.Name + SEPARATOR_KEYVALUE +
                                         mapItem.Key + SEPARATOR_KEYVALUE +
                                         strValue + SEPARATOR_ITEM;
                }
                catch (Exception ex)
                {
                    Debug.LogError("Invalid data type for key: " + mapItem.Key + "\r\n" + ex.ToString());
                }
            }
        }

        File.WriteAllText(fileName, txtDat);
    }
}
