/*
 * Subclass of IntMessage<string> that adds no members and gives its messages their own type.
 */
using Hotfix;

public class SettingChangeMessage : IntMessage<string>
{
}
