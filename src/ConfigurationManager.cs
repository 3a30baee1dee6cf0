/*
 * Holds game settings as a static table of string values with defaults and types, filled on demand
 * from a Config.cfg text file in the working directory. Each typed getter calls LoadConfig first,
 * and LoadConfig reads and parses the file at most once. A failed read marks the file missing, so
 * later getters stop retrying until UpdateConfig resets both flags. Setters change only the
 * in-memory table, and SaveProperties writes it back by rewriting matching rows of the existing
 * file and appending changed values that have no row. Values stay strings and are converted on
 * every read.
 */
using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[ExecuteInEditMode]
public class ConfigurationManager : MonoBehaviour {

    /// <summary>
    /// Together these flags limit LoadConfig to one read per UpdateConfig; fileExists starts true
    /// so that the first getter tries the file.
    /// </summary>
    private static bool fileExists = true;
    private static bool fileLoaded = false;

    /// <summary>
    /// The separator must match exactly, including both spaces, so a row such as 'timeScale=2'
    /// finds no separator and is ignored.
    /// </summary>
    private static string keyValueSeparator = " = ";

    private static string configFile = "Config.cfg";

    /// <summary>
    /// Only the keys listed here are read or written: ParseConfig skips file rows with other names,
    /// and SetProperty rejects them. Each value starts equal to its default, and SaveProperties
    /// relies on that equality to decide whether to append a row.
    /// </summary>
    public static Dictionary<string, ConfigurationValue> properties = new Dictionary<string, ConfigurationValue>() {
        {"loggingEnabled", 
            new ConfigurationValue("true", "true", PropertyType.Bool)},
        {"editorEnabled", 
            new ConfigurationValue("false", "false", PropertyType.Bool)},
        {"levelDirectory", 
            new ConfigurationValue("Levels/", "Levels/", PropertyType.String)},
        {"userCreatedLevelsDirectory", 
            new ConfigurationValue("UserCreatedLevels/", "UserCreatedLevels/", PropertyType.String)},
        {"timeScale", 
            new ConfigurationValue("1.0", "1.0", PropertyType.Float)},
        {"clearPlayerPrefsAtStart", 
            new ConfigurationValue("false", "false", PropertyType.Bool)}
    };

    #region Properties
    public static bool LoggingEnabled {
        get { return GetPropertyBool("loggingEnabled"); }
        set { SetProperty("loggingEnabled", value); }
    }
    public static string LevelDirectory  {
        get { return GetPropertyString("levelDirectory"); }
        set { SetProperty("levelDirectory", value); }
    }
    public static string UserCreatedLevelDirectory  {
        get { return GetPropertyString("userCreatedLevelsDirectory"); }
        set { SetProperty("userCreatedLevelsDirectory", value); }
    }
    public static float TimeScale {
        get { return GetPropertyFloat("timeScale"); }
        set { SetProperty("timeScale", value); }
    }
    public static bool EditorEnabled {
        get { return GetPropertyBool("editorEnabled"); }
        set { SetProperty("editorEnabled", value); }
    }
    public static bool ClearPlayerPrefsAtStart {
        get { return GetPropertyBool("clearPlayerPrefsAtStart"); }
        set { SetProperty("clearPlayerPrefsAtStart", value); }
    }
    #endregion

    /// <summary>
    /// This is a struct, so a dictionary lookup yields a copy; code that changes value has to store
    /// the copy back, as ParseConfig and SetProperty do.
    /// </summary>
    public struct ConfigurationValue {
        public string value;
        public string defaultValue;
        public PropertyType type;

        public ConfigurationValue(string value, string defaultValue, PropertyType type) {
            this.value = value;
            this.defaultValue = defaultValue;
            this.type = type;
        }
    }

    public enum PropertyType {
        String,
        Bool,
        Float,
        Int,
        Array,
        Comment
    }

    public static bool HasConfigFile() {
        return File.Exists(configFile);
    }

    /// <summary>
    /// Clearing both flags lets LoadConfig try the file again, even after an earlier failure.
    /// </summary>
    public static void UpdateConfig() {
        fileLoaded = false;
        fileExists = true;
        LoadConfig();
    }

    // This method will be called at whatever time this class is first used
    private static void LoadConfig() {
        if (fileLoaded || !fileExists) {
            return;
        }

        // A read failure of any kind, not only a missing file, reaches the catch and marks the
        // file as absent.
        try {
            string programData = System.IO.File.ReadAllText(configFile);
            ParseConfig(programData);
            fileLoaded = true;
        }
        catch (Exception) {
            fileExists = false;
            Debug.LogWarning("Could not find file " + configFile + " at root. Please add file.");
        }
    }

    private static void ParseConfig(string data) {
        // Rows are split on '\n' only, so Windows line endings leave a trailing '\r' that the Trim
        // on each value removes. Rows shorter than two characters, or whose first two characters
        // contain // or --, are skipped.
        string[] propertyList = data.Split('\n');
        foreach (string row in propertyList) {
            if (row != string.Empty && row != "\n" && row != "\r" && row.Length > 1 && // Filter Empty rows and 1 character rows
                !row.Substring(0, 2).Contains("//") && // C# comments //
                !row.Substring(0, 2).Contains("--")) { // Unity comments --
                // The name is everything before the first ' = ', untrimmed, so a leading space
                // makes it miss the table. For example, 'timeScale = 0.5' gives the name
                // 'timeScale' and the value '0.5'.
                int splitIndex = row.IndexOf(keyValueSeparator);
                if (splitIndex > -1) {
                    string propertyName = row.Substring(0, splitIndex);
                    ConfigurationValue propertyValue;
                    if (properties.TryGetValue(propertyName, out propertyValue)) {
                        // Set on the dictionary
                        propertyValue.value = row.Substring(splitIndex + keyValueSeparator.Length).Trim();
                        properties[propertyName] = propertyValue;
                    }
                }
            }
        }
    }

    public static void SetProperty(string propertyName, bool value) {
        // Lowercasing stores 'true' or 'false' in the same form as the defaults.
        SetProperty(propertyName, value.ToString().ToLower());
    }
    public static void SetProperty(string propertyName, string[] value) {
        SetProperty(propertyName, value.ToString());
    }
    public static void SetProperty(string propertyName, float value) {
        // Invariant culture keeps a dot as the decimal separator to match the invariant parse in
        // GetPropertyFloat, so 0.5 is stored as '0.5' on any system locale.
        SetProperty(propertyName, value.ToString(CultureInfo.InvariantCulture));
    }
    public static void SetProperty(string propertyName, int value) {
        SetProperty(propertyName, value.ToString());
    }
    public static void SetProperty(string propertyName, string value) {
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            cowPat.value = value;
            properties[propertyName] = cowPat;
            
        }
        else {
            Debug.LogWarning("Property: " + propertyName + " is not a valid property");
        }
    }

    public static void SaveProperties() {
        string dataToWrite = string.Empty;

        // An existing file serves as the template, so its comments and unrelated rows survive the
        // rewrite; otherwise a header of usage comments starts a new file.
        if (HasConfigFile()) {
            dataToWrite = System.IO.File.ReadAllText(configFile);
        }
        else {
            dataToWrite = 
                "// Bools can be either of the following : true, false, 1, 0\n" + 
                "// Floats cannot be written with a comma (,)\n" + 
                "// Comment out any property with //\n" +
                "// Properties must be followed by \" = \" (\"space = space\"). If you use more spaces or tabs, the property won't be parsed correctly\n" + 
                "// Strings should be surounded by \"\", i.e. \"words\"\n";
        }

        Debug.Log("Saving config.cfg...");
        List<string> propertyList = new List<string>();
        List<string> propertiesInFile = new List<string>();
        string[] configData = dataToWrite.Split('\n');
        for (int i = 0; i < configData.Length; ++i) {
            string row = configData[i];
            Debug.Log("Processing: " + row);
            if (row != string.Empty && row != "\n" && row != "\r" && row.Length > 1 && // Filter Empty rows and 1 character rows
                !row.Substring(0, 2).Contains("//") && // C# comments //
                !row.Substring(0, 2).Contains("--")) { // Unity comments --
                int splitIndex = row.IndexOf(keyValueSeparator);
                if (splitIndex > -1) {
                    string propertyName = row.Substring(0, splitIndex);
                    Debug.Log("Found property: " + propertyName);

                    // A row whose name matches a known property is rebuilt from the current
                    // in-memory value; unmatched rows and comment rows pass through unchanged.
                    foreach (KeyValuePair<string, ConfigurationValue> kvp in properties) {
                        if (kvp.Key == propertyName) {
                            Debug.Log("Found property: " + propertyName + ", updating value to: " + kvp.Value.value);
                            row = kvp.Key + keyValueSeparator + kvp.Value.value;
                            propertiesInFile.Add(propertyName);
                        }
                    }
                }
            }

            propertyList.Add(row);
        }

        // Properties without a row of their own are added once, unless they use the default value
        foreach (KeyValuePair<string, ConfigurationValue> kvp in properties) {
            // For example, with no timeScale row and TimeScale set to 2, 'timeScale = 2' is
            // appended; if it stays '1.0', nothing is written.
            if (!propertiesInFile.Contains(kvp.Key) && kvp.Value.value != kvp.Value.defaultValue) {
                Debug.Log("Value of property: " + kvp.Key + ", has changed to: " + kvp.Value.value);
                propertyList.Add(kvp.Key + keyValueSeparator + kvp.Value.value);
            }
        }

        // Write back to file
        Debug.Log("Save config..");

        // File.CreateText overwrites the whole file with the rebuilt rows, each ending in '\n'.
        using (StreamWriter configWriter = File.CreateText(configFile)) {
            foreach (string row in propertyList) {
                configWriter.Write(row + '\n');
            }
        }
    }


    #region Get Properties
    public static PropertyType GetPropertyType(string propertyName) {
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            return cowPat.type;
        }
        return PropertyType.String;
    }

    public static string GetDefaultProperty(string propertyName) {
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            return cowPat.defaultValue;
        }
        return string.Empty;
    }

    /// <summary>
    /// Accepts 'true'/'1' and 'false'/'0' in any case; any other text, or an unknown name, gives
    /// false.
    /// </summary>
    public static bool GetPropertyBool(string propertyName) {
        LoadConfig();
        bool result = false;
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            string value = cowPat.value.ToLower();
            if (value == "true" || value == "1") {
                result = true;
            }
            else if (value == "false" || value == "0") {
                result = false;
            }
        }
        return result;
    }

    // Strings with a " should remove them, for
    // displaying and working with paths
    public static string GetPropertyString(string propertyName) {
        LoadConfig();
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            return cowPat.value.Replace("\"", string.Empty);
        }
        // Unknown names return null, not an empty string.
        return null;
    }

    public static float GetPropertyFloat(string propertyName) {
        LoadConfig();
        // The default of 1 applies when the name is unknown or the text doesn't parse, so 'abc'
        // reads as 1, not 0.
        float result = 1;
        ConfigurationValue cowPat;
        float parsed;
        if (properties.TryGetValue(propertyName, out cowPat) && float.TryParse(cowPat.value, NumberStyles.Any, CultureInfo.InvariantCulture, out parsed)) {
            result = parsed;
        }
        return result;
    }

    public static int GetPropertyInt(string propertyName) {
        LoadConfig();
        int result = 0;
        ConfigurationValue cowPat;
        if (properties.TryGetValue(propertyName, out cowPat)) {
            // A failed TryParse sets result to 0, so unknown names and unparsable text both read
            // as 0.
            int.TryParse(cowPat.value, NumberStyles.Any, CultureInfo.InvariantCulture, out result);
        }
        return result;
    }
    #endregion
}
