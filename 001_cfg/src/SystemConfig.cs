/*
 * Loads and saves the settings by reflection over the public fields, so a new public field is read
 * and written with no further code. Reading starts from the field defaults and overwrites only the
 * names it finds. Writing emits every public instance field, with bools as 1 or 0, and the reader
 * accepts that form back.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;

/// <summary>
/// The local system settings (volumes 0-10, brightness, notch offsets, name display, switches),
/// kept as key=value lines in systemconfig.ini under the writable data folder.
/// </summary>
public class SystemConfig
{
    public int SEVolume = 10;
    public int BGMVolume = 10;
    public int brightness = 10;
    public int specialScreenLeft;
    public int specialScreenRight;
    /// <summary>
    /// 0 no names, 1 names, 2 names and titles.
    /// </summary>
    public int displayNameSwitch = 2;
    public bool joystickSwitch = true;
    public bool partySwitch;
    public bool pkSwitch;
    public bool nameCardSwitch;
    public bool tradeSwitch;
    public bool audioSwitch;
    public bool effectSwitch;

    private static string FilePath
    {
        get { return FileUtil.DataPath + "systemconfig.ini"; }
    }

    public static SystemConfig ReadFromINIFile()
    {
        SystemConfig config = new SystemConfig();
        if (!File.Exists(FilePath))
        {
            return config;
        }
        foreach (string line in File.ReadAllLines(FilePath))
        {
            int index = line.IndexOf('=');
            // index > 0 skips lines without '=' or with an empty name, and unknown names find no
            // field; only the first '=' splits the line, so a=b=c yields the value b=c.
            FieldInfo field = index > 0 ? typeof(SystemConfig).GetField(line.Substring(0, index).Trim()) : null;
            if (field == null)
            {
                continue;
            }
            string value = line.Substring(index + 1).Trim();
            if (field.FieldType == typeof(bool))
            {
                // Only 1 or true, in any case, mean true: a line pkSwitch=yes sets false.
                field.SetValue(config, value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase));
            }
            else if (int.TryParse(value, out int number))
            {
                field.SetValue(config, number);
            }
        }
        return config;
    }

    public void WriteInINIFile()
    {
        StringBuilder sb = new StringBuilder();
        foreach (FieldInfo field in typeof(SystemConfig).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            object value = field.GetValue(this);
            sb.Append(field.Name).Append('=').Append(value is bool b ? (b ? "1" : "0") : value.ToString()).Append('\n');
        }
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
        File.WriteAllText(FilePath, sb.ToString());
    }
}
