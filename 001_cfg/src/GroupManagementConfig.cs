/// <summary>
/// Settings of the party follow chain kept by GroupManager.
/// </summary>
public class GroupManagementConfig
{
}
