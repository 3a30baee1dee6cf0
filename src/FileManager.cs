/*
 * Saves and loads game data objects with BinaryFormatter. Level and replay saves are forced into
 * the user-created-levels directory with a .bytes extension. Every save goes through WriteFile,
 * which creates the folder if needed and deletes the file when serialization fails. Loads use the
 * file system for paths inside the user directory and Unity Resources for all other paths, and
 * return null when nothing is found.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileManager : MonoBehaviour {

	public static void SaveFile(string path, DataBase data) {
		WriteFile(path, data);
	}

	public static void SaveFile(string path, ReplayData data) {

		// Replay data shold always be a .bytes file, append if required
		if (!path.Contains(".bytes")) {
			path += ".bytes";
		}

		// Always save to the users level directory
		if (!path.Contains(ConfigurationManager.UserCreatedLevelDirectory)) {
			// Prefixes the user directory to the part of the path from its last '/' onward, so any
			// folders in the given path are dropped.
			path = ConfigurationManager.UserCreatedLevelDirectory + path.Substring(path.LastIndexOf("/"));
		}
		WriteFile(path, data);
	}

	public static void SaveFile(string path, LevelData data) {
        
		// Level data shold always be a .bytes file, append if required
		if (!path.Contains(".bytes")) {
			path += ".bytes";
		}
        
		// Always save to the users level directory
		if (!path.Contains(ConfigurationManager.UserCreatedLevelDirectory)) {
			// Same redirection as for replay data: only the name from the last '/' onward is kept
			// under the user directory.
			path = ConfigurationManager.UserCreatedLevelDirectory + path.Substring(path.LastIndexOf("/"));
		}
		
		WriteFile(path, data);
	}
    
	public static void SaveFile(string path, LevelManifestData data) {
		WriteFile(path, data);
	}

    public static DataBase LoadFile(string path) {
        // Load from player level directory or root (application directory i.e. builds)
        if (path.Contains(ConfigurationManager.UserCreatedLevelDirectory)) {
            return LoadFileStream(path);
        }
        return LoadResourceFile(path);
    }

    private static DataBase LoadResourceFile(string path) {
        TextAsset textResourceToLoad = Resources.Load(path) as TextAsset;
        if (textResourceToLoad == null) {
            Debug.Log(path + " could not be loaded, File Not Found in Resources folder");
            return null;
        }
        MemoryStream memoryStream = new MemoryStream(textResourceToLoad.bytes);
        return ReadFile(memoryStream);
    }

    private static DataBase LoadFileStream(string path) {
        if (!File.Exists(path)) {
            Debug.Log(path + " could not be loaded, File Not Found");
            return null;
        }
        FileStream fileStreamToLoad = new FileStream(path, FileMode.Open);
        return ReadFile(fileStreamToLoad);
    }
	
	private static void WriteFile(string path, DataBase data) {
		float timeBefore = Time.realtimeSinceStartup;

        // FileMode.Create replaces any existing file, and GetPath only ensures that the parent
        // folder exists before returning the path unchanged.
        FileStream fileStreamToSave = new FileStream(GetPath(path), FileMode.Create, FileAccess.Write, FileShare.None);

		BinaryFormatter binaryFormatter = new BinaryFormatter();
		try {
			binaryFormatter.Serialize(fileStreamToSave, data);
            Debug.Log("Saved " + path + " successfully in " + (Time.realtimeSinceStartup - timeBefore) + "ms");
        }
        catch (System.Exception exception) {
            Debug.LogError("SaveFile filed: " + exception);
            // The caller learns of the failure, and no part-written file is left behind.
            fileStreamToSave.Close();
            File.Delete(GetPath(path));
            throw;
        }
        fileStreamToSave.Close();
        fileStreamToSave.Dispose();
    }

    private static DataBase ReadFile(Stream stream) {
        BinaryFormatter binaryFormatter = new BinaryFormatter();
        DataBase loadedData;
        try {
            // The 'as' cast gives null when the stream holds some other type, and the finally
            // block closes the stream whether or not Deserialize throws.
            loadedData = binaryFormatter.Deserialize(stream) as DataBase;
        }
        finally {
            stream.Close();
            stream.Dispose();
        }
        return loadedData;
    }

	private static string GetPath(string path) {
		// The folder is everything before the last '/'.
		string folder = path.Substring(0, path.LastIndexOf("/"));
		if(!Directory.Exists(folder)) {
			Directory.CreateDirectory(folder);
		}
		return path;
	}
}
