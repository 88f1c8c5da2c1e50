/// <summary>
/// Where a technique may be used (Proto_TechData.Field); 0 is unset. Like ItemField, 1 is the map.
/// </summary>
public enum TECH_FIELD
{
    NORMALMAP = 1,
}
