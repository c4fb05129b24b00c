using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

// This struct stores the information of the player:
// How much health he has, his position and what level
// he needs to play.
[Serializable]
public struct PlayerSave
{
    /// <summary>
    /// Public fields are what XmlSerializer writes, so each field here is one element in the save
    /// file.
    /// </summary>
    public float Health;
    public Vector2 Position;
    public string Level;
}

// This class deals with the management of the saving and loading of a
// character in the game.
public class SaveHelper
{
    /// <summary>
    /// The save file always sits next to the executable, named save.xml.
    /// </summary>
    private static string savePath;

    // Determine the location of the save file.
    static SaveHelper()
    {
        // Find the current path and create the save path with a save file (xml).
        string currentDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        savePath = Path.Combine(currentDir, "save.xml");
    }

    // Save the object to the save file.
    public static void Save(Object o)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(o.GetType()); // Create XmlSerializer to serialize class.
            // FileMode.Create truncates any older save, so only the last saved object is kept.
            using (FileStream stream = File.Open(savePath, FileMode.Create, FileAccess.Write))
            {
                serializer.Serialize(stream, o);
            }
        }
        catch (Exception ex)
        {
            // Report any errors.
            throw new Exception("Error while saving an object of type '" + o.GetType() +
                                "' to the file '" + savePath + "'. The error is: " + ex.ToString(), ex);
        }
    }
    

    // Loading a character that has been saved to a save file. It will load the correct
    // objects based on the type given.
    public static T Load<T>()
    {
        try
        {
            if (!File.Exists(savePath))
            {
                // With no save file the caller gets default(T), which is null for classes and
                // all-zero fields for PlayerSave.
                return default(T);
            }

            XmlSerializer serializer = new XmlSerializer(typeof(T));

            using (FileStream stream = File.Open(savePath, FileMode.Open, FileAccess.Read))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
        catch
        {
            // Every load error, including a bad file or a type mismatch, comes out as this one
            // exception with the cause dropped.
            throw new Exception("FML");
        }
    }

    public static void DestroySave()
    {
        // File.Delete does not throw when the file is not there, so this can run at every start.
        File.Delete(savePath);
    }
}
