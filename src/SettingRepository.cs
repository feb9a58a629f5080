/*
 * Stores general gaze settings in an XML file outside the data folder and creates it with defaults
 * when it is missing. Values are read and written as strings, one child element per enum name
 * under the root element named by Player. Each Save loads and rewrites the whole file.
 */
using System.IO;
using System.Xml.Linq;
public class SettingRepository : UnityEngine.MonoBehaviour {

    public enum GeneralSetting
    {
        None,
        GazeTraceEnable,
        GazeTraceTime,
        GazeTraceWidth,
        GazeTraceColor,
        GazeView,
        GazeViewImageNumber
    }

    /// <summary>
    /// Appended to Application.dataPath, so it resolves to a YOUR_RESOURCES folder beside the data
    /// folder.
    /// </summary>
    private const string SavePath = @"/../YOUR_RESOURCES/Settings/GeneralSetting.xml";
    private const string Player = "General";

    private void Awake()
    {
        Check_ExistFile(UnityEngine.Application.dataPath + SavePath);
    }

    private static void Check_ExistFile(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        if (!File.Exists(path))
        {
            Generation(path);
        }        
    }

    public static void Generation(string full_path)
    {
        // Default values. GazeView is written from a bool, so its text is "false", while the
        // others are numbers.
        new XDocument(
            new XDeclaration("1.0", "utf-8", "true"),
                new XElement(
                    Player,
                        new XElement(GeneralSetting.GazeTraceEnable.ToString(), 0),
                        new XElement(GeneralSetting.GazeTraceTime.ToString(), 3),
                        new XElement(GeneralSetting.GazeTraceWidth.ToString(), 5),
                        new XElement(GeneralSetting.GazeTraceColor.ToString(), 1),
                        new XElement(GeneralSetting.GazeView.ToString(), false),
                        new XElement(GeneralSetting.GazeViewImageNumber.ToString(), 0)
                )
        ).Save(full_path);
    }

    public static void Save(GeneralSetting setting, string to_value)
    {
        string full_path = UnityEngine.Application.dataPath + SavePath;
        XElement setting_element = XElement.Load(full_path);

        // The enum name must match an existing element; None has no element, so Element returns
        // null for it.
        setting_element.Element(setting.ToString()).Value = to_value;

        setting_element.Save(full_path);
    }
    
    public static string Load(GeneralSetting setting)
    {
        string full_path = UnityEngine.Application.dataPath + SavePath;
        Check_ExistFile(full_path);

        // Returns the raw string; callers parse it.
        return XElement.Load(full_path).Element(setting.ToString()).Value;
    }
}
