using System.Collections.Generic;

/// <summary>
/// Login data shared by the login screens: the characters of the signed-in account and the server
/// groups offered by the login service.
/// </summary>
public class DataCenterHotfix : Singleton<DataCenterHotfix>
{
    /// <summary>
    /// Server groups, each with its servers, as the login service lists them.
    /// </summary>
    public static ServerListInfo serverList = new ServerListInfo();

    /// <summary>
    /// The account's characters in slot order.
    /// </summary>
    public List<SignInRole> Account = new List<SignInRole>();
}
